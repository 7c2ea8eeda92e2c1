/*
 * Tests small adverts, the banner exchange, the balance page and the information pages by driving
 * the running site with Browser, posting its forms, then checking both the returned HTML and the
 * stored Advert, Finance and Banners records. NewUser makes a uniquely named user with an optional
 * opening balance, and SoldTo marks a seeded box as bought without charging anyone. Expected
 * balances are worked out from the seeded price of 1.5 a day multiplied by the days bought.
 */
using System;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using Solnerel;
using Xunit;

/// <summary>Small adverts, banner exchange, balance and information pages, through the running site.
/// Seed boxes (schema.sql): 94001-94004 front page / service 150, 94005-94006 София (6701) / 150,
/// 94007-94010 front page / 151, price 1.5 лв. a day for front page / 151.</summary>
public class AdvertsTests
{
    /// <summary>
    /// Every user made by NewUser gets this password, so Browser.LogIn can sign any of them in.
    /// </summary>
    private const string Pass = "pw123";

    public AdvertsTests()
    {
        // xUnit makes a new instance for each test, so the database is opened before every test.
        Db.Open();
    }

    private static UserSite NewUser(double money, int main = 0)
    {
        // Ten hex characters of a new Guid keep user names from clashing between tests and runs.
        // main becomes nID_Main, which MyAccount_ShowsHistory_AndTransfers uses to make
        // sub-accounts.
        var u = new UserSite { szUserName = "adv" + Guid.NewGuid().ToString("N").Substring(0, 10), szPass = Pass, nID_Main = main };
        u.Save();
        u.nStatut = 0; // trusted: the adverts bought need no approval
        u.Save();
        // A balance of zero or less adds no Finance row. The description is looked for later on
        // the account history page.
        if (money > 0)
            new Finance { nID_UserSite = u.nID, nType = 1, nValue = money, szDesc = "Захранване за тест" }.Save();
        return u;
    }

    private static Advert SoldTo(int id, UserSite u, string text, string url)
    {
        // The box ends five days after today's midnight, so paid extensions are measured from that
        // date.
        var a = new Advert(id) { Sold = true, nID_Owner = u.nID, nStatus = 0, nShowText = 1, SZTEXT = text, SZURL = url, DDATEFROM = DateTime.Now, DDATETO = DateTime.Now.Date.AddDays(5) };
        a.Save();
        return a;
    }

    [Fact]
    public void SmallAdvert_ShowsBoxesPerRegionAndService()
    {
        var b = new Browser();
        b.Get("SmallAdvert.aspx");
        // Choosing region 6701 with service 150 must show that region's box 94005 and must hide
        // front page box 94001.
        b.Post(b.Name("ddlRaion"), b.Name("ddlRaion"), "6701", b.Name("ddlUsluga"), "150");
        Assert.Contains("AdvertVisit.aspx?id=94005", b.Html);
        Assert.DoesNotContain("AdvertVisit.aspx?id=94001", b.Html);
        // The region stays 6701 and only the service changes.
        b.Post(b.Name("ddlUsluga"), b.Name("ddlUsluga"), "151");
        Assert.Contains("AdvertVisit.aspx?id=94011", b.Html);
        // Region 0 goes back to the front page boxes for service 151.
        b.Post(b.Name("ddlRaion"), b.Name("ddlRaion"), "0");
        Assert.Contains("AdvertVisit.aspx?id=94010", b.Html);
        // an unsold box leads to the "advertise here" page
        b.Get("AdvertVisit.aspx?id=94006");
        Assert.EndsWith("/Adverts.aspx", b.Url.AbsolutePath);
    }

    [Fact]
    public void AdvertsBuy_BuysFromBalance_AndRefusesWithoutEnough()
    {
        var rich = NewUser(100);
        // The offer lets the test check that the prefilled "my offers" link really lists this
        // user's offers.
        var offer = MainTests.NewOffer(rich, 150, 6703, 99000);
        var b = Browser.LogIn(rich.szUserName, Pass);
        b.Get("AdvertsBuy.aspx?id=94007");
        string mine = "http://" + Browser.Root.Authority + "/Offers.aspx?user=" + rich.nID;   // "Връзка към моите обяви"
        Assert.Contains("value=\"" + mine + "\"", b.Html);
        Assert.Contains("Offer.aspx?id=" + offer.nID + "'", new Browser().Get(mine));
        b.MoveAndDeletePictures(94007);
        // Show-text is switched on in its own postback before buying, as the form expects.
        b.Post(b.Name("ddlShowTextPic"), b.Name("ddlShowTextPic"), "1");
        b.Post(b.Target("btnBuyIt"), b.Name("txtText"), "Тест каре", b.Name("txtTextDesc1"), "ред 1", b.Name("ddlCountDays"), "10");
        Assert.EndsWith("/Adverts.aspx", b.Url.AbsolutePath);
        var a = new Advert(94007);
        Assert.True(a.Sold);
        Assert.Equal(rich.nID, a.nID_Owner);
        Assert.Equal("Тест каре", a.SZTEXT);
        // Ten days at 1.5 cost 15, so 100 falls to 85, compared to three decimal places.
        Assert.Equal(100 - 10 * 1.5, Finance.UserFinance(rich.nID), 3);

        int adverts = AdminData.Count("ADVERT", "1 = 1");
        b.Get("AdvertsBuy.aspx");                        // no box chosen: the control saves a new advert
        b.Post(b.Name("ddlShowTextPic"), b.Name("ddlShowTextPic"), "0");
        b.Post(b.Name("ddlShowTextPic"), b.Name("ddlShowTextPic"), "1");
        // Both ddlShowTextPic postbacks together must add exactly one row, not one row each.
        Assert.Equal(adverts + 1, AdminData.Count("ADVERT", "1 = 1"));

        var poor = NewUser(5);
        b = Browser.LogIn(poor.szUserName, Pass);
        b.Get("AdvertsBuy.aspx?id=94008");
        // Ten days cost 15 but the user holds only 5, so the purchase is refused. The box stays
        // unsold and the balance stays at 5.
        b.Post(b.Target("btnBuyIt"), b.Name("ddlCountDays"), "10");
        Assert.Contains("Не можете да си закупите каре", b.Html);
        Assert.False(new Advert(94008).Sold);
        Assert.Equal(5, Finance.UserFinance(poor.nID), 3);
    }

    [Fact]
    public void MyAdverts_EditsAndExtends()
    {
        var u = NewUser(100);
        SoldTo(94009, u, "Старо", "http://127.0.0.1/");
        var b = Browser.LogIn(u.szUserName, Pass);
        b.Get("MyAdverts.aspx");
        Assert.Contains("Старо", b.Html);
        b.Post(b.Target("btnEditAdvert"));
        Assert.Contains("value=\"http://" + Browser.Root.Authority + "/Offers.aspx?user=" + u.nID + "\"", b.Html);
        // The box already runs to five days from today, so going to eight days charges only the 3
        // extra days: 3 × 1.5 = 4.5.
        b.Post(b.Target("btnEdit"), b.Name("txtText"), "Ново", b.Name("ddlCountDays"), "8");
        Assert.Contains("Ново", b.Html);
        var a = new Advert(94009);
        Assert.Equal("Ново", a.SZTEXT);
        Assert.Equal(DateTime.Now.Date.AddDays(8), a.DDATETO.Date);
        Assert.Equal(100 - 3 * 1.5, Finance.UserFinance(u.nID), 3);

        a.DDATETO = DateTime.Now.Date.AddDays(-3);       // ended: 4 days more are 4 days from today
        a.Save();
        b.Get("MyAdverts.aspx");
        b.Post(b.Target("btnEditAdvert"));
        // No negative day counts are offered for an advert that has already ended.
        Assert.DoesNotContain("<option value=\"-", b.Html);
        b.Post(b.Target("btnEdit"), b.Name("ddlCountDays"), "4");
        Assert.Equal(DateTime.Now.Date.AddDays(4), new Advert(94009).DDATETO.Date);
        // Four more days cost 6, on top of the earlier 4.5.
        Assert.Equal(100 - 3 * 1.5 - 4 * 1.5, Finance.UserFinance(u.nID), 3);
    }

    [Fact]
    public void RTF_WritesTheOwnPageOfAnAdvertBoughtWithoutLink()
    {
        var u = NewUser(100);
        var box = new Advert { nID_Raion = 6703, NID_USLUGA = 150, SZTEXT = "Свободно" };
        box.Save();
        var b = Browser.LogIn(u.szUserName, Pass);
        b.Get("AdvertsBuy.aspx?id=" + box.nID);
        b.Post(b.Name("ddlShowTextPic"), b.Name("ddlShowTextPic"), "1");
        // No URL is posted, so the advert gets its own text page, written through RTF.aspx.
        b.Post(b.Target("btnBuyIt"), b.Name("txtText"), "Без връзка");
        b.Get("MyAdverts.aspx");
        b.Post(b.Target("btnEditAdvert"));
        // The RTF link is taken from the edit form rather than built, so the test checks that the
        // form really offers it.
        b.Get(Regex.Match(b.Html, "href=\"([^\"]*RTF\\.aspx\\?id=" + box.nID + ")\"").Groups[1].Value);
        // The CRLF line break must come out as "<br>\n" both on the client page and through the
        // visit redirect.
        b.Post(b.Target("btnSave"), b.Name("txtText"), "Първи ред\r\nВтори ред");
        Assert.Contains("Текстът е записан.", b.Html);
        Assert.Contains("Първи ред<br>\nВтори ред", new Browser().Get("ShowClientAdvert.aspx?id=" + box.nID));
        Assert.Contains("Първи ред<br>\nВтори ред", new Browser().Get("AdvertVisit.aspx?id=" + box.nID));

        b.Get("RTF.aspx?id=2");                         // a text of the site, not an advert of this user
        b.Post(b.Target("btnSave"), b.Name("txtText"), "Чужд текст");
        Assert.Contains("Можете да пишете само текста на свое каре!", b.Html);
        // After the refused save, site text 2 still holds its original content.
        Assert.Contains("Solnerel е портал", cRTF.GetRTF(2));
    }

    [Fact]
    public void AdvertVisit_FromHomePage_IsCounted()
    {
        var u = NewUser(0);
        // The URL points at the advert's own page on the site, so the visit below stays on this
        // site.
        SoldTo(94004, u, "Посети ме", "ShowClientAdvert.aspx?id=94004");
        new cRTF(94004) { SZTEXT = "Страницата на рекламодателя" }.Save();
        var b = new Browser();
        b.Get("Main.aspx");
        Assert.Contains("AdvertVisit.aspx?id=94004", b.Html);
        b.Get("AdvertVisit.aspx?id=94004");
        Assert.Contains("Страницата на рекламодателя", b.Html);
        // The list is filtered by owner u.nID, and this user owns only box 94004, so row 0 is that
        // box, with one visit counted.
        DataRow row = Advert.AdvertList(0, 0, 1, 1, u.nID).Tables[0].Rows[0];
        Assert.Equal(1L, Convert.ToInt64(row["CountVisit"]));

        var box = new Advert { nID_Raion = 6703, NID_USLUGA = 150 };
        box.Save();
        SoldTo(box.nID, u, "Сигурен сайт", "https://partner.example/");
        // Redirects are turned off so the Location header can be read directly: a visit to an
        // outside URL must send the browser straight there.
        using (var http = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler { AllowAutoRedirect = false }))
            Assert.Equal("https://partner.example/", http.GetAsync(new Uri(Browser.Root, "AdvertVisit.aspx?id=" + box.nID)).Result.Headers.Location.ToString());
    }

    [Fact]
    public void PictureAdvert_ListsShowItsFirstPicture()
    {
        var u = NewUser(0);
        // r serves as the box's region and as the region filter in two of the list calls.
        int r = AdminData.Rnd();
        var box = new Advert { nID_Raion = r, NID_USLUGA = 150 };
        box.Save();
        var a = SoldTo(box.nID, u, "Снимки", "http://example.com/");
        // nShowText 0 turns this into a picture advert, whose SZLINK should begin with an img tag.
        a.nShowText = 0;
        a.Save();
        // Picture 2 is added before picture 1, so "first" means position 1, not the first one
        // inserted.
        AdminData.Pic(box.nID, 2);
        string first = "<img src='pic.aspx?id=" + AdminData.Pic(box.nID, 1) + "'";
        Func<SqlDataSet, string> link = ds => (string)AdminData.Row(ds, box.nID)["SZLINK"];
        // Each of the four AdvertList overloads must build the same picture link.
        Assert.StartsWith(first, link(Advert.AdvertList(r, 150, 10, 10, (System.Web.HttpApplicationState)null)));   // home page and region boxes
        Assert.StartsWith(first, link(Advert.AdvertList(10, 10, "0")));                                            // by status
        Assert.StartsWith(first, link(Advert.AdvertList(r, 150, 10, 10, 0)));                                      // search page
        Assert.StartsWith(first, link(Advert.AdvertList(0, 0, 10, 10, u.nID)));                                    // own adverts
        // The box and its pictures are removed so later list queries do not see them.
        Advert.Delete(box.nID);
        Pic2.DeletePics(box.nID);
    }

    [Fact]
    public void BannersExchange_SubmitsBanner_ListedAfterVisit()
    {
        // A local banner is saved so the exchange page has something to select.
        new BannersLocal { SZTEXT = "<b>Solnerel</b>", SZDESC = "Текстов банер", NTYPE = 1 }.Save();
        var b = new Browser();
        b.Get("BannersExchange.aspx");
        b.Post(b.Target("btnSelect"));
        // The new partner id is read from the Main.aspx?source= code shown to the user.
        int id = int.Parse(Regex.Match(b.Html, @"Main\.aspx\?source=(\d+)").Groups[1].Value);
        string text = "Партньор " + id;
        b.Post(b.Target("btnSave"), b.Name("txtRed1"), text, b.Name("txtRed2"), "имоти", b.Name("txtURL"), "http://partner.example/");
        Assert.Equal(text, new Banners(id).SZTEXT1);
        b.Get("Main.aspx?source=" + id);
        // Arriving through the partner's source link shows that partner's banner text.
        Assert.Contains(text, b.Html);
    }

    [Fact]
    public void MainSource_CountsPartnerVisit()
    {
        var banner = new Banners { SZTEXT1 = "Брояч", SZTEXT2 = "тест", SZURL = "http://counter.example/" };
        banner.Save();
        var b = new Browser();
        b.Get("Main.aspx?source=" + banner.nID);
        Assert.EndsWith("/Main.aspx", b.Url.AbsolutePath);
        // The visit is recorded and then redirected to the plain Main.aspx with no query left.
        Assert.Equal("", b.Url.Query);
        // The row is found by its unique URL, and its first column holds the count of visits made.
        var row = Banners.BannersList(0, 103, 38, 3).Tables[0].Rows.Cast<DataRow>().Single(r => r["SZURL"].ToString() == banner.SZURL);
        Assert.Equal(1L, Convert.ToInt64(row[0]));
    }

    [Fact]
    public void MyAccount_ShowsHistory_AndTransfers()
    {
        var u = NewUser(100);
        var sub = NewUser(0, u.nID);
        var b = Browser.LogIn(u.szUserName, Pass);
        b.Get("MyAccount.aspx");
        Assert.Contains("Наличност към момента: 100 лв.", b.Html);
        Assert.Contains("Захранване за тест", b.Html);
        string group = b.Name("TipPrihod");
        // The radio button's postback target is made from the group name, and switching to
        // expenses hides the opening deposit.
        b.Post(group.Replace("TipPrihod", "rbRazhod"), group, "rbRazhod");
        Assert.DoesNotContain("Захранване за тест", b.Html);

        b.Post(b.Target("btnTransferMoney"));
        // The main account is offered only its single sub-account.
        Assert.Equal(new[] { sub.szUserName }, Accounts(b));
        // Moving 30 to the sub-account leaves 100 − 30 = 70.
        b.Post(b.Target("btnTransfer"), b.Name("ddlAccount"), sub.nID.ToString(), b.Name("txtMoney"), "30", b.Name("txtPass"), Pass);
        Assert.Contains("Наличност към момента: 70 лв.", b.Html);
        Assert.Equal(30, Finance.UserFinance(sub.nID), 3);

        // 1000 is more than 70, so the transfer is refused and the balance stays the same.
        b.Post(b.Target("btnTransfer"), b.Name("txtMoney"), "1000", b.Name("txtPass"), Pass);
        Assert.Contains("Нямате достатъчна наличност!", b.Html);
        Assert.Equal(70, Finance.UserFinance(u.nID), 3);

        var sibling = NewUser(0, u.nID);               // a sub-account is offered its main account and its siblings
        b = Browser.LogIn(sub.szUserName, Pass);
        b.Get("MyAccount.aspx");
        b.Post(b.Target("btnTransferMoney"));
        // Both sides are sorted, so the order of the options does not matter.
        Assert.Equal(new[] { u.szUserName, sibling.szUserName }.OrderBy(n => n), Accounts(b));
    }

    /// <summary>The user names ucTransferMoney offers "към моя подсметка", sorted.</summary>
    private static string[] Accounts(Browser b)
    {
        // Singleline lets .*? cross line breaks, and the lazy match stops at the first </select>
        // after ddlAccount.
        string list = Regex.Match(b.Html, "ddlAccount\".*?</select>", RegexOptions.Singleline).Value;
        return Regex.Matches(list, "<option[^>]*>([^<]*)</option>").Cast<Match>().Select(m => m.Groups[1].Value).OrderBy(n => n).ToArray();
    }

    [Fact]
    public void Info_ShowsSiteDescription()
    {
        var b = new Browser();
        // Site text 2 is the same description RTF_WritesTheOwnPageOfAnAdvertBoughtWithoutLink
        // checks through cRTF.GetRTF.
        b.Get("Info.aspx?id=2");
        Assert.Contains("Solnerel е портал", b.Html);
    }
}
