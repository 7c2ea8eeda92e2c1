/*
 * End-to-end tests of a user's own offers, buildings, paid VIP placement and saved searches, run
 * against the live site through Browser. Users, offers, money and searches are mostly created
 * directly with the model classes and then driven through page posts. Results are checked both in
 * the returned HTML and by reading the database again. The constructor runs before each test and
 * opens the database, so every helper can use it.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Solnerel;
using Xunit;

/// <summary>Own offers, buildings, VIP and matching searches, through the running site.</summary>
public class OwnOffersTests
{
    /// <summary>
    /// Every user made by NewUser gets this password, so Browser.LogIn can sign in as any of them.
    /// </summary>
    private const string Pass = "pw7";

    /// <summary>
    /// xUnit builds a new instance for each test, but Db.Open initialises SqlBag only once, guarded
    /// by its opened flag.
    /// </summary>
    public OwnOffersTests()
    {
        Db.Open();
    }

    /// <summary>A trusted private user (offers need no editor), with money on the account if given.</summary>
    private static UserSite NewUser(string name, double money = 0)
    {
        // An 8-character Tag suffix keeps user names unique between runs on the same database,
        // e.g. "add" becomes "add" plus eight hex characters.
        name += Db.Tag();
        var u = new UserSite { szUserName = name, szPass = Pass, szName = "Потребител " + name, szPhone = "0888", szEmail = name + "@example.com", nType = 1201 };
        u.Save();
        // nStatut is set only after the first Save and is stored by a second Save.
        u.nStatut = 0;
        u.Save();
        // The money is credited as a PRIHOD Finance record, and Finance.UserFinance reads the
        // balance from these records later; the VIP test starts from 20.
        if (money > 0)
            new Finance { nID_UserSite = u.nID, nValue = money, nType = (int)Finance.StateOperation.PRIHOD, szDesc = "зареждане" }.Save();
        return u;
    }

    /// <summary>An office for sale in Пловдив/Тракия.</summary>
    private static Property NewOffer(UserSite u, double price)
    {
        // Tests choose a price that falls inside a narrow search range, so only this offer
        // matches.
        var p = new Property { NUSLUGA = 150, NTIPIMOT = 205, NTIPSTR = 401, NKOMISION = 601, NSTRETAP = 301, NSYST = 1001, NVAL = 1301, NETAG = 1403, NETAGTOTAL = 1406, NCENA = price, NSIZETOTAL = 60, NSIZECLEAR = 60, NID_USERSITE = u.nID };
        p.Raion1.nID_Atribut = 6702;
        p.Raion2.nID_Atribut = 6722;
        p.Save();
        return p;
    }

    /// <summary>
    /// Only the value is bound as a parameter; table and column come from the test code. Callers
    /// look up values made with Db.Tag, so at most one row is expected.
    /// </summary>
    private static int IdOf(string table, string column, string value)
    {
        using (var q = new SqlQuery())
        {
            q.AddParameterString("@V", value);
            return (int)q.ExecDs("select nID from " + table + " where " + column + " = @V")["nID"];
        }
    }

    /// <summary>The postback target of a button in the list item that links to the offer.</summary>
    private static string ItemTarget(Browser b, int offer, string button)
    {
        // If the offer's link is not on the page, i is -1 and Substring throws
        // ArgumentOutOfRangeException.
        int i = b.Html.IndexOf("Offer.aspx?id=" + offer + "'");
        // The match starts at the link, so it finds the first button with this name after it,
        // which is the one in the same list item; &#39; is the HTML-encoded quote in WebForms
        // postback links.
        return Regex.Match(b.Html.Substring(i), "__doPostBack\\(&#39;([^&]*" + button + ")&#39;").Groups[1].Value;
    }

    /// <summary>Fills the open ucAccountProperty form (region Варна/Чайка, an office) and saves it.</summary>
    private static void SaveOfferForm(Browser b, string price, string clientNum)
    {
        // Posting the region dropdown as its own event target has the server handle the change
        // first, so the second post can pick 6732 for Raion2.
        b.Post(b.Name("AccProp$ddlRaion1"), b.Name("AccProp$ddlRaion1"), "6703");
        // clientNum is unique, so IdOf can later find the saved row by SZPROP_ID_CLIENT.
        b.Post(b.Target("btnSave"), b.Name("AccProp$ddlRaion2"), "6732", b.Name("AccProp$ddlTipImot"), "205", b.Name("AccProp$txtCena"), price,
            b.Name("AccProp$txtPlosht"), "55", b.Name("AccProp$txtClientNum"), clientNum, b.Name("AccProp$txtDesc"), "Офис " + clientNum);
    }

    /// <summary>Main.aspx → the city's areas → Search.aspx; the fields that tick the type and the district and give a price range.</summary>
    private static string[] OpenSearch(Browser b, string city, string type, string district, string priceFrom, string priceTo)
    {
        b.Get("Main.aspx");
        // Picks the dlAreas postback link whose text is exactly the city name.
        b.Post(Regex.Match(b.Html, "__doPostBack\\(&#39;([^&]*dlAreas[^&]*)&#39;[^>]*>" + city + "<").Groups[1].Value);
        Assert.Contains("Search.aspx", b.Url.ToString());
        // The result is a flat list of name/value pairs, ready to be passed as Post's params
        // fields.
        return Tick(b.Html, type).Concat(Tick(b.Html, district)).Concat(new[] { b.Name("ucSelectPrice$txtFrom"), priceFrom, b.Name("ucSelectPrice$txtTo"), priceTo }).ToArray();
    }

    /// <summary>The name and value a browser posts for the checkbox labelled text.</summary>
    private static string[] Tick(string html, string text)
    {
        // The label's for attribute gives the checkbox id, and the id leads to the input's posted
        // name.
        string id = Regex.Match(html, "<label for=\"([^\"]+)\">" + text + "</label>").Groups[1].Value;
        var m = Regex.Match(html, "<input id=\"" + id + "\"[^>]*name=\"([^\"]+)\"( value=\"([^\"]*)\")?");
        // An input without a value attribute is posted as "on", as a browser posts a ticked
        // checkbox.
        return new[] { m.Groups[1].Value, m.Groups[3].Success ? m.Groups[3].Value : "on" };
    }

    /// <summary>Ticks the user in a SearchSendTo / OfferSendTo list and sends.</summary>
    private static void SendTo(Browser b, UserSite to)
    {
        // The checkbox must come right before the user's display name, so only that user is
        // ticked.
        var m = Regex.Match(b.Html, "name=\"([^\"]+chbSend)\"[^>]*/>\\s*" + to.szName);
        Assert.True(m.Success, "not listed: " + to.szName);
        b.Post(b.Target("btnSend"), m.Groups[1].Value, "on");
        Assert.Contains(" 1 ", b.Html);
    }

    private static string Messages(UserSite u)
    {
        // All received texts are joined, so a test can look for a fragment in any of the messages.
        string all = string.Empty;
        foreach (System.Data.DataRow r in EMessagesReceive.UserMessages(u.nID).Tables[0].Rows)
            all += r["SZTEXT"];
        return all;
    }

    [Fact]
    public void AddTwoOffersWithPictures_FoundInSearchAndInMyOffers()
    {
        var u = NewUser("add");
        var b = Browser.LogIn(u.szUserName, Pass);
        b.Post(b.Target("btnAddProp"));                 // main menu → AccountProperty.aspx with a new form
        Assert.Contains("AccountProperty.aspx", b.Url.ToString());
        var ids = new int[2];
        for (int i = 0; i < 2; i++)
        {
            string num = Db.Tag();
            // From the second offer on, btnAdd opens a blank form; the first form comes from
            // btnAddProp.
            if (i > 0)
                b.Post(b.Target("btnAdd"));
            // Prices 77770 and 77771 both fall inside the 77770–77779 range searched below.
            SaveOfferForm(b, "7777" + i, num);
            ids[i] = IdOf("PROPERTY", "SZPROP_ID_CLIENT", num);
            // After MoveAndDeletePictures, exactly one picture remains, as the next line asserts.
            b.MoveAndDeletePictures(ids[i]);
            Assert.Equal(1, Pic2.PicList(ids[i]).RecordsCount);
            Assert.Contains("pic.aspx?id=" + (int)Pic2.PicList(ids[i])["NID"], b.Html);
        }
        b.Get("AccountProperty.aspx");
        // A separate browser that has not logged in searches as an anonymous visitor.
        var s = new Browser();
        var f = OpenSearch(s, "Варна", "Офис", "Чайка", "77770", "77779");
        s.Post(s.Target("btnSearch"), f);
        foreach (int id in ids)
        {
            Assert.Contains("Offer.aspx?id=" + id + "'", b.Html);
            Assert.Contains("Offer.aspx?id=" + id + "'", s.Html);
        }
    }

    [Fact]
    public void EditOffer_DeactivateAndReactivate()
    {
        var u = NewUser("edit");
        var p = NewOffer(u, 50000);
        var b = Browser.LogIn(u.szUserName, Pass);
        b.Get("AccountProperty.aspx");
        b.Post(ItemTarget(b, p.nID, "btnEdit"));
        Assert.Contains("value=\"50000\"", b.Html);
        // Only the price is changed; the check below shows that the district and the active status
        // (0) are kept.
        b.Post(b.Target("btnSave"), b.Name("AccProp$txtCena"), "48000");
        var saved = new Property(p.nID);
        Assert.Equal(new object[] { 48000.0, 6722, 0 }, new object[] { saved.NCENA, saved.Raion2.nID_Atribut, saved.nStatus });
        // Deactivating sets nStatus to 1, and the item then offers the link to make it current
        // again.
        b.Post(ItemTarget(b, p.nID, "btnDeActive"));
        Assert.Equal(1, new Property(p.nID).nStatus);
        Assert.Contains("Направи актуална", b.Html);
        b.Post(ItemTarget(b, p.nID, "btnActive"));
        Assert.Equal(0, new Property(p.nID).nStatus);
    }

    [Fact]
    public void AddBuildingAndAUnitInIt()
    {
        var u = NewUser("build");
        var b = Browser.LogIn(u.szUserName, Pass);
        b.Post(b.Target("btnAddBuild"));                // main menu → AccountPropertyB.aspx with a new form
        string name = "Комплекс " + Db.Tag(), num = Db.Tag();
        b.Post(b.Target("btnSave"), b.Name("AccProp$txtShortDesc"), name, b.Name("AccProp$ddlTypeProp"), "1701", b.Name("AccProp$ddlPrednazn"), "1801", b.Name("AccProp$ddlStrSma"), "404");
        // The building name carries a Tag, so the lookup finds this building alone.
        int building = IdOf("PROPERTY_BUILDING", "SZSHORTDESC", name);
        b.Post(b.Target("mainContent$btnAddProp"));     // → AccountProperty.aspx, the building chosen
        Assert.Contains("selected=\"selected\" value=\"" + building + "\"", b.Html);
        SaveOfferForm(b, "123000", num);
        int unit = IdOf("PROPERTY", "SZPROP_ID_CLIENT", num);
        Assert.Equal(building, new Property(unit).NID_Building);
        b.Get("AccountPropertyB.aspx");
        // ctl00 is the first item in dlData; the new user has only this building.
        b.Post(b.Target("dlData$ctl00$btnEdit"));
        b.Post(b.Target("mainContent$btnSave"));         // the edited building keeps its construction
        Assert.Equal(404, new PropertyBuilding(building).NSTRSMA);
        b.MoveAndDeletePictures(building);
        b.Post(b.Target("btnShowProperty"));
        Assert.Contains("Offer.aspx?id=" + unit + "'", b.Html);
        Assert.Contains("MakeVIP.aspx?id=" + unit + "&type=0", b.Html);
    }

    [Fact]
    public void BuyVip_PaidFromBalance_RefusedWithoutEnoughMoney()
    {
        // The account starts with 20, enough for the 10 option but not for the 30 one after it.
        var u = NewUser("vip", 20);
        var p = NewOffer(u, 60000);
        var b = Browser.LogIn(u.szUserName, Pass);
        b.Get("MakeVIP.aspx?id=" + p.nID + "&type=0");
        b.Post(b.Target("gvData"), "__EVENTARGUMENT", "MakeIt$0");       // 7 days for 10 лв.
        Assert.Contains("Изпълнено!", b.Html);
        // 20 − 10 leaves a balance of 10.
        Assert.Equal(10, Finance.UserFinance(u.nID));
        using (var q = new SqlQuery())
        {
            q.AddParameter("@P", p.nID);
            Assert.Equal(1, q.ExecDs("select nID from PROPERTY_VIP where nType = 0 and nID_Prop = @P").RecordsCount);
        }
        b.Post(b.Target("gvData"), "__EVENTARGUMENT", "MakeIt$1");       // 30 days for 30 лв.
        Assert.Contains("Не можете да си закупите услуга на стойност", b.Html);
        // The refused 30 purchase must leave the balance at 10.
        Assert.Equal(10, Finance.UserFinance(u.nID));
    }

    [Fact]
    public void SaveSearch_ListIt_DeleteIt()
    {
        var u = NewUser("search");
        var b = Browser.LogIn(u.szUserName, Pass);
        var f = OpenSearch(b, "Пловдив", "Къща", "Кършияка", "1", "2");
        b.Post(b.Target("btnSaveSearch"), f);
        Assert.Contains("Вашето търсене беше записано!", b.Html);
        b.Post(b.Target("btnMySearch"));                // main menu → MySearch.aspx
        Assert.Contains("Къща", b.Html);
        Assert.Contains("Кършияка", b.Html);
        // The user has just one saved search, so the current row is that search.
        int id = (int)SearchBN.UserSearch(0, u.nID, "", "").CurrentRow["NID"];
        var other = Browser.LogIn(NewUser("other").szUserName, Pass);
        other.Get("MySearch.aspx?id=" + id);            // the link sent with a matching offer shows the search
        Assert.Contains("Кършияка", other.Html);
        // Deleting from another user's session must leave the owner's search in place, so the
        // count stays 1.
        other.Post(other.Target("btnDel"));
        Assert.Equal(1, SearchBN.UserSearch(0, u.nID, "", "").RecordsCount);
        b.Post(b.Target("btnDel"));
        Assert.DoesNotContain("Търсене №", b.Html);
        Assert.Equal(0, SearchBN.UserSearch(0, u.nID, "", "").RecordsCount);
    }

    [Fact]
    public void SendSearchToOwnersOfMatchingOffers()
    {
        var owner = NewUser("owner");
        var p = NewOffer(owner, 55555);
        var buyer = NewUser("buyer");
        var b = Browser.LogIn(buyer.szUserName, Pass);
        // The range 55550–55559 contains the offer's price of 55555.
        var f = OpenSearch(b, "Пловдив", "Офис", "Тракия", "55550", "55559");
        b.Post(b.Target("btnSendTo"), f);
        Assert.Contains("SearchSendTo.aspx?id=", b.Url.ToString());
        SendTo(b, owner);
        Assert.Contains("купувач</b>) съвпадащо с вашата обява!<br><a target=_blank href=Offer.aspx?id=" + p.nID + ">", Messages(owner));
    }

    [Fact]
    public void SendOfferToUsersWithMatchingSearches()
    {
        var buyer = NewUser("buyer");
        // The search matches NewOffer's values: NUSLUGA 150, currency 1301, district 6722, and a
        // 44000–45000 range that contains the price of 44444.
        var s = new SearchBN { nID_UserSite = buyer.nID, NUSLUGA = 150, nPriceFrom = 44000, nPriceTo = 45000, NVALUTA = 1301 };
        s.AddAtribut(6722, 0);
        s.Save();
        var owner = NewUser("seller");
        var p = NewOffer(owner, 44444);
        var b = Browser.LogIn(owner.szUserName, Pass);
        b.Get("AccountProperty.aspx");
        // The OfferSendTo link is taken from the offer list, so the test checks that the page
        // shows it.
        b.Get(Regex.Match(b.Html, "OfferSendTo.aspx\\?id=" + p.nID).Value);
        SendTo(b, buyer);
        Assert.Contains("съвпадаща с вашето търсене!<br><a target=_blank href=Offer.aspx?id=" + p.nID + ">виж обявата</a>&nbsp;&nbsp;&nbsp;<a target=_blank href=MySearch.aspx?id=" + s.nID + ">", Messages(buyer));
    }
}
