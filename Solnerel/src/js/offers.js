// Client-side functions called by name from the offer pages' code-behind.

// Offer.aspx / OfferB.aspx: btnSendToFriend.OnClientClick = "javascript:SendOfferToFriend('id')"
function SendOfferToFriend(id) {
    window.open('SendOfferToFriend.aspx?id=' + id, 'SendOfferToFriend', 'width=520,height=420');
}

// Offer.aspx, OfferB.aspx, PicBig.aspx: js_ShowBigPic(id, h, w) = "javascript:ShowPicsInOffer(id,h,w)"
function ShowPicsInOffer(id, h, w) {
    window.open('pic.aspx?id=' + id + '&h=' + h + '&w=' + w, 'ShowPicsInOffer');
}
