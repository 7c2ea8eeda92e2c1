/*
 * Checks the master page and the home page through a Browser, against rows the tests create.
 * NewUser and NewOffer build an account and an offer that belongs to it. The tests then log in,
 * read labels out of the HTML with Span or Checked, and compare them with the data they made. The
 * last test requests a bad picture id and a missing file to see which error page each one lands
 * on.
 */
using System;
using System.Text.RegularExpressions;
using Solnerel;
using Xunit;

/// <summary>The master page and the home page: regions and latest offers, login with the account widgets, the service menu.</summary>
public class MainTests
{
    /// <summary>
    /// The user name ends in ten hex characters of a new Guid, so each call makes a separate
    /// account. area goes into nOblast and is 0 unless given. Db.Open is called here because this
    /// class has no constructor that calls it.
    /// </summary>
    private static UserSite NewUser(string pass, int area = 0)
    {
        Db.Open();
        var user = new UserSite
        {
            szUserName = "main" + Guid.NewGuid().ToString("N").Substring(0, 10),
            szPass = pass,
            szName = "Иван Петров",
            szEmail = "ivan@example.com",
            nType = 1201,
            nOblast = area
        };
        user.Save();
        return user;
    }

    /// <summary>
    /// The attribute codes are fixed; only the service, the district in Raion1 and the price vary.
    /// It is internal so other test classes in the assembly can reuse it.
    /// </summary>
    internal static Property NewOffer(UserSite owner, int usluga, int raion, double price)
    {
        var p = new Property
        {
            NUSLUGA = usluga, NTIPIMOT = 202, NTIPSTR = 401, NKOMISION = 601, NSTRETAP = 301, NSYST = 1001,
            NVAL = 1301, NETAG = 1403, NETAGTOTAL = 1405, NCENA = price, NSIZETOTAL = 65, NSIZECLEAR = 55,
            SZDESC = "Светъл двустаен апартамент", NID_USERSITE = owner.nID, nDays = 14
        };
        p.Raion1.nID_Atribut = raion;
        p.Save();
        return p;
    }

    /// <summary>The text of the span whose id ends with the given id.</summary>
    private static string Span(string html, string id)
    {
        // id goes into the pattern unescaped, so it must contain no regex characters. The result
        // is null when no such span exists, which the tests use to check that a widget is not
        // rendered.
        var m = Regex.Match(html, "<span id=\"[^\"]*" + id + "\"[^>]*>([^<]*)</span>");
        return m.Success ? m.Groups[1].Value : null;
    }

    [Fact]
    public void HomePageShowsRegionsAndLatestOffers()
    {
        // Offers of one day tie in "newest first", so the lists are narrowed to an area of this test
        // alone: the area of the logged-in user.
        var owner = NewUser("secret1", 6733);
        var sale = NewOffer(owner, 150, 6733, 85000);
        var rent = NewOffer(owner, 151, 6733, 450);

        // Browser.LogIn hands back a browser that is already logged in; its Html is the page shown
        // after login.
        string html = Browser.LogIn(owner.szUserName, "secret1").Html;

        foreach (var region in new[] { "София", "Пловдив", "Варна", "Бургас" })
            Assert.Matches(">" + region + "</a>", html);
        // sells runs from the sales title up to the rents title, and rents runs from there to the
        // end. Substring throws if the rents title comes first, so this order is part of what is
        // checked.
        string sells = html.Substring(html.IndexOf("lblTitleSells"), html.IndexOf("lblTitleRents") - html.IndexOf("lblTitleSells"));
        string rents = html.Substring(html.IndexOf("lblTitleRents"));
        Assert.Contains("Offer.aspx?id=" + sale.nID + "'", sells);
        // 85000 must be shown with a space as the thousands separator and the лв. suffix.
        Assert.Contains("85 000 лв.", sells);
        Assert.Contains("Offer.aspx?id=" + rent.nID + "'", rents);
        // The rent offer must appear only in the rents block.
        Assert.DoesNotContain("Offer.aspx?id=" + rent.nID + "'", sells);
    }

    [Fact]
    public void LogInShowsAccountWidgetsAndLogOutHidesThem()
    {
        var user = NewUser("secret2");
        // One offer, one advert that ends in seven days and one message give the counts of 1
        // checked after login.
        NewOffer(user, 150, 6703, 120000);
        new Advert { nID_Raion = 6703, NID_USLUGA = 150, SZTEXT = "Моята реклама", nID_Owner = user.nID, DDATETO = DateTime.Now.Date.AddDays(7) }.Save();
        EMessagesReceive.InsertMessage("Добре дошли!", user.nID);

        var b = new Browser();
        b.Get("Main.aspx");
        // Before login the bill widget is not rendered at all, so Span returns null.
        Assert.Null(Span(b.Html, "lblBillInfo"));
        // A wrong password keeps the visitor logged out and puts the error into lblInfo.
        b.Post(b.Target("btnLogIn"), b.Name("txtUserName"), user.szUserName, b.Name("txtPass"), "wrong");
        Assert.Equal("Грешно име и/или парола!", Span(b.Html, "lblInfo"));

        b.Post(b.Target("btnLogIn"), b.Name("txtUserName"), user.szUserName, b.Name("txtPass"), "secret2");
        Assert.EndsWith("/Main.aspx", b.Url.AbsolutePath);
        Assert.Equal("Здравей, " + user.szUserName, Span(b.Html, "lblInfo"));
        // The balance reads 0 until a Finance row of 25.5 is saved; after reloading, it reads
        // 25.5.
        Assert.Equal("0", Span(b.Html, "lblBillInfo"));
        Assert.Equal("1", Span(b.Html, "lblActiveOffersCount"));
        Assert.Equal("0", Span(b.Html, "lblInActiveOfferCount"));
        Assert.Equal("1", Span(b.Html, "lblAdvertInfo"));
        Assert.Equal("1", Span(b.Html, "lblEMessagesInfo"));
        new Finance { nID_UserSite = user.nID, nValue = 25.5, nType = 1, szDesc = "Зареждане" }.Save();
        b.Get("Main.aspx");
        Assert.Equal("25.5", Span(b.Html, "lblBillInfo"));

        // After logout the account widgets vanish again, so Span returns null for them.
        b.Post(b.Target("btnLogOut"));
        Assert.Equal("Въведете име и парола", Span(b.Html, "lblInfo"));
        Assert.Null(Span(b.Html, "lblBillInfo"));
        Assert.Null(Span(b.Html, "lblEMessagesInfo"));
    }

    [Fact]
    public void LeftMenuSwitchesTheService()
    {
        var b = new Browser();
        b.Get("Main.aspx");
        Assert.Equal("Продажби", Checked(b.Html));
        Assert.Contains("AdvertVisit.aspx?id=94001", b.Html);

        // The Наеми link in dlUsl is found by its text, and its postback target is taken out. The
        // HTML writes the quotes as &#39;.
        string rents = Regex.Match(b.Html, "__doPostBack\\(&#39;([^&]*dlUsl[^&]*)&#39;,&#39;&#39;\\)\">Наеми</a>").Groups[1].Value;
        b.Post(rents);
        Assert.EndsWith("/Main.aspx", b.Url.AbsolutePath);
        Assert.Equal("Наеми", Checked(b.Html));
        // Each service shows its own advert link: 94001 under the default service and 94007 under
        // Наеми.
        Assert.Contains("AdvertVisit.aspx?id=94007", b.Html);
        Assert.DoesNotContain("AdvertVisit.aspx?id=94001", b.Html);
    }

    [Fact]
    public void UnhandledErrorIsLoggedAndShowsErrorPage()
    {
        var b = new Browser();
        // A non-numeric id makes pic.aspx fail, and the browser follows the redirect to the error
        // page.
        b.Get("pic.aspx?id=abc");
        Assert.EndsWith("/ErrorPage.aspx", b.Url.AbsolutePath);
        // The query must be exactly id= followed by a positive number without leading zeros.
        Assert.Matches("^\\?id=[1-9][0-9]*$", b.Url.Query);
        Assert.Contains("Възникна неочаквана грешка", b.Html);
        b.Get("siteimgs/none.png");                     // a missing file in a folder: the error page of the root
        // Equal rather than EndsWith: the path must be the error page at the root, not a page
        // under siteimgs.
        Assert.Equal("/ErrorPage.aspx", b.Url.AbsolutePath);
    }

    /// <summary>The service whose left-menu box is ticked.</summary>
    private static string Checked(string html)
    {
        // A ticked service is drawn as a Left1.png image just before its link. Single fails if no
        // service or several services are ticked.
        var m = Regex.Matches(html, "Left1\\.png'[^>]*>\\s*<a[^>]*>([^<]*)</a>");
        Assert.Single(m);
        return m[0].Groups[1].Value;
    }
}
