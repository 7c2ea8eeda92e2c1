/*
 * Runs visitor journeys over offers through a Browser: searching, paging and sorting, reading one
 * offer, the notebook, mails sent from offer pages, and buildings with their units. Create builds
 * the data once, on first use behind a Lazy, and every test reads it through D. Helpers pull
 * postback targets, listed offer ids and label texts out of raw HTML. Mail polls the SMTP log for
 * the message that carries a given token.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using Solnerel;
using Xunit;

/// <summary>Visitors search, browse and read offers, through the running site.</summary>
public class OffersTests
{
    /// <summary>An owner with 12 garages in Бургас/Славейков (100-1200 кв.м., 10000-21000 лв., the last one VIP,
    /// the 6th a VIP link), 5 offers that miss the search by one criterion each, a building with a free unit.</summary>
    private class Data
    {
        /// <summary>
        /// Ticks make the user name, mail address and texts specific to this run, so the pages can
        /// be searched for them.
        /// </summary>
        public string Stamp = DateTime.Now.Ticks.ToString();
        public UserSite Owner;
        /// <summary>
        /// Hits are the offers the search must find, in creation order, which is also ascending
        /// price and size. Misses must be left out.
        /// </summary>
        public List<int> Hits = new List<int>(), Misses = new List<int>();
        public int Building, Unit, Pic1, Pic2;
    }

    /// <summary>
    /// Lazy runs Create once, on first access, even if tests run in parallel.
    /// </summary>
    private static readonly Lazy<Data> data = new Lazy<Data>(Create);
    private static Data D { get { return data.Value; } }

    public OffersTests()
    {
        // Reading D builds the shared data before the first test body runs. If Create fails, every
        // test fails in its constructor.
        Assert.NotNull(D);
    }

    private static Data Create()
    {
        Db.Open();
        var d = new Data();
        d.Owner = new UserSite { szUserName = "owner" + d.Stamp, szPass = "parola", szName = "Собственик", szPhone = "0888123456", szEmail = "owner" + d.Stamp + "@example.com", szWebSite = "www.owner.example", nType = 1201 };
        d.Owner.Save();
        // Hit i costs 10000 + 1000·i for 100·(i + 1) кв.м.: hit 0 is 10000 for 100, hit 11 is
        // 21000 for 1200.
        for (int i = 0; i < 12; i++)
            d.Hits.Add(NewOffer(d, 150, 207, 6743, 10000 + 1000 * i, 100 * (i + 1), 0));
        // Each miss is a 15000 / 500 offer that differs from the hits in one argument: the first
        // argument, the type, the district, a price of 40000 above the 30000 searched, or a size
        // of 1500 above 1200.
        d.Misses.Add(NewOffer(d, 151, 207, 6743, 15000, 500, 0));
        d.Misses.Add(NewOffer(d, 150, 206, 6743, 15000, 500, 0));
        d.Misses.Add(NewOffer(d, 150, 207, 6742, 15000, 500, 0));
        d.Misses.Add(NewOffer(d, 150, 207, 6743, 40000, 500, 0));
        d.Misses.Add(NewOffer(d, 150, 207, 6743, 15000, 1500, 0));
        using (var sql = new SqlQuery())
        {
            // Hit 11 is the most expensive but, as VIP, is expected first in sorted results. Hit 5
            // gets the VIP-link state.
            PropertyVIP.Save(sql, d.Hits[11], (int)PropertyVIP.StateVIP.VIP, 7);
            PropertyVIP.Save(sql, d.Hits[5], (int)PropertyVIP.StateVIP.VIP_LINK, 7);
        }
        // Two pictures on hit 0, used by the picture test.
        d.Pic1 = NewPic(d.Hits[0]);
        d.Pic2 = NewPic(d.Hits[0]);
        var b = new PropertyBuilding { NTYPEBUILDING = 1701, NPREDNAZN = 1801, NSTRETAP = 302, NSTRSMA = 404, NETAG = 1408, NID_USERSITE = d.Owner.nID, SZDESC = "Нова сграда " + d.Stamp + " <цена по договаряне>", szMap = "maps.example.com/?back=http://solnerel.example", SZSHORTDESC = "Комплекс " + d.Stamp, SZSROK = "2027" };
        b.Raion1.nID_Atribut = 6704;
        b.Raion2.nID_Atribut = 6741;
        b.Save();
        d.Building = b.nID;
        NewPic(b.nID);
        // The unit is the only offer created with this building id; its service and district
        // differ from the hits.
        d.Unit = NewOffer(d, 152, 202, 6741, 90000, 70, b.nID);
        return d;
    }

    private static int NewOffer(Data d, int usl, int type, int raion2, double price, double size, int building)
    {
        // Every offer shares the owner and the fixed codes. SZDESC carries the stamp plus < and >
        // so encoding can be checked.
        var p = new Property { NUSLUGA = usl, NTIPIMOT = type, NTIPSTR = 401, NKOMISION = 601, NSTRETAP = 301, NSYST = 1001, NVAL = 1301, NETAG = 1403, NETAGTOTAL = 1406, NCENA = price, NSIZETOTAL = size, NSIZECLEAR = size, NID_USERSITE = d.Owner.nID, NID_Building = building, SZDESC = "Оферта " + d.Stamp + " <с ток>" };
        p.Raion1.nID_Atribut = 6704;   // Бургас; raion2 is one of its districts
        p.Raion2.nID_Atribut = raion2;
        p.Save();
        return p.nID;
    }

    /// <summary>A picture as an upload gives it to Pic2 (HttpPostedFile has no public constructor: Mono's internal one).</summary>
    private static int NewPic(int owner)
    {
        // A 400 by 300 JPEG is built in memory and handed to Pic2 as an uploaded file named
        // foto.jpg.
        var ms = new MemoryStream();
        using (var bmp = new Bitmap(400, 300))
        {
            using (var g = Graphics.FromImage(bmp)) g.Clear(Color.SteelBlue);
            bmp.Save(ms, ImageFormat.Jpeg);
        }
        var pic = new Pic2 { nID_OWNER = owner, SZDESC = "снимка" };
        pic.FilePic = Db.PostedFile("foto.jpg", ms.ToArray());
        Assert.True(pic.Save());
        return pic.NID;
    }

    // ---- browsing helpers

    /// <summary>Main.aspx (service "Продажби" by default) → city Бургас → Search.aspx, then runs the search.</summary>
    private static Browser Search(string priceFrom, string priceTo, string sort)
    {
        // Each call starts a new Browser, so nothing posted in an earlier search or notebook
        // carries over.
        var b = new Browser();
        b.Get("Main.aspx");
        b.Post(LinkTarget(b.Html, "dlAreas", "Бургас"));
        Assert.Contains("Search.aspx", b.Url.ToString());
        // f collects name, value pairs in sequence, the form Post takes them in.
        var f = new List<string>();
        f.AddRange(Tick(b.Html, "Гараж"));
        f.AddRange(Tick(b.Html, "Славейков"));
        // Size is always 100 to 1200; only the price range and the sort value vary. "0" sorts by
        // price and "1" by price per кв.м., as ResultsArePagedAndSorted uses them.
        f.AddRange(new[] { b.Name("ucSelectPrice$txtFrom"), priceFrom, b.Name("ucSelectPrice$txtTo"), priceTo,
            b.Name("ucSelectSize$txtFrom"), "100", b.Name("ucSelectSize$txtTo"), "1200", b.Name("ucSortBy$lbData"), sort });
        b.Post(b.Target("btnSearch"), f.ToArray());
        Assert.Contains("Offers.aspx", b.Url.ToString());
        return b;
    }

    private static string LinkTarget(string html, string list, string text)
    {
        // The quote may be rendered as &#39; or as ', and both are accepted. The link text must
        // follow the tag directly.
        var m = Regex.Match(html, "__doPostBack\\((?:&#39;|')([^'&]*" + list + "[^'&]*)(?:&#39;|')[^>]*>" + Regex.Escape(text) + "<");
        Assert.True(m.Success, "no link " + text);
        return m.Groups[1].Value;
    }

    /// <summary>The name and value a browser posts for the checkbox with this label.</summary>
    private static string[] Tick(string html, string label)
    {
        // The label's for attribute gives the input id. Without such a label, id is empty, no
        // input matches, and an empty name is returned.
        string id = Regex.Match(html, "<label for=\"([^\"]+)\">" + Regex.Escape(label) + "</label>").Groups[1].Value;
        string tag = Regex.Match(html, "<input id=\"" + id + "\"[^>]*>").Value;
        var value = Regex.Match(tag, "value=\"([^\"]*)\"");
        // A checkbox with no value attribute is posted as "on", as browsers do.
        return new[] { Regex.Match(tag, "name=\"([^\"]+)\"").Groups[1].Value, value.Success ? value.Groups[1].Value : "on" };
    }

    /// <summary>The offer ids listed in the results (dlData), in page order.</summary>
    private static List<int> Listed(string html, string from = "dlData")
    {
        // The text from the list name up to the paging buttons is taken. If btnFirst is missing or
        // comes before the list, the rest of the page is used.
        int start = html.IndexOf(from), end = html.IndexOf("btnFirst");
        if (start < 0) return new List<int>();
        string part = end > start ? html.Substring(start, end - start) : html.Substring(start);
        // Distinct keeps each id once, at its first position.
        return Regex.Matches(part, "Offer\\.aspx\\?id=(\\d+)").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).Distinct().ToList();
    }

    /// <summary>The postback target of a button in the list item of the given offer.</summary>
    private static string ItemTarget(string html, int offer, string button)
    {
        // Searches from dlData for the offer's link and takes the first matching button after it.
        // If the offer is not listed, IndexOf gives -1 and Substring throws.
        int i = html.IndexOf("Offer.aspx?id=" + offer + "'", html.IndexOf("dlData"));
        var m = Regex.Match(html.Substring(i), "__doPostBack\\(&#39;([^&]*" + button + ")&#39;");
        return m.Groups[1].Value;
    }

    private static string Text(string html, string id)
    {
        // The element id must end in _ plus id. The text is HTML-decoded, so &lt; reads back as <.
        return WebUtility.HtmlDecode(Regex.Match(html, "id=\"[^\"]*_" + id + "\"[^>]*>([^<]*)<").Groups[1].Value);
    }

    /// <summary>The mail in the SMTP log that contains token, with base64 / quoted-printable parts decoded.</summary>
    private static string Mail(string token)
    {
        // Polls up to 50 times, 200 ms apart, which gives the mail about ten seconds to reach the
        // log.
        for (int t = 0; t < 50; t++, Thread.Sleep(200))
            foreach (string raw in Regex.Split(Browser.MailLog(), "-{10} MESSAGE FOLLOWS -{10}"))
            {
                // Lines logged in the form b'...' are unwrapped to their content.
                var lines = raw.Split('\n').Select(l => Regex.Replace(l.TrimEnd('\r'), "^b'(.*)'$", "$1")).ToList();
                string text = string.Join("\n", lines), decoded = text;
                // All lines that look like base64 (16 or more alphabet characters, optional =
                // padding) are joined and decoded. If they are not valid base64, the
                // FormatException is ignored and only the raw text is kept.
                try { decoded += Encoding.UTF8.GetString(Convert.FromBase64String(string.Concat(lines.Where(l => Regex.IsMatch(l, "^[A-Za-z0-9+/]{16,}=*$"))))); } catch (FormatException) { }
                // Quoted-printable: soft breaks "=\n" are removed first. Then each =XX becomes one
                // byte, so "=3D" becomes the byte 0x3D, and every other character is added as its
                // UTF-8 bytes.
                string qp = Regex.Replace(text, "=\n", "");
                var bytes = new List<byte>();
                // An = among the last two characters has no room for two hex digits and is kept as
                // text.
                for (int i = 0; i < qp.Length; i++)
                    if (qp[i] == '=' && i + 2 < qp.Length && Uri.IsHexDigit(qp[i + 1]) && Uri.IsHexDigit(qp[i + 2])) { bytes.Add(Convert.ToByte(qp.Substring(i + 1, 2), 16)); i += 2; }
                    else bytes.AddRange(Encoding.UTF8.GetBytes(qp[i].ToString()));
                decoded += Encoding.UTF8.GetString(bytes.ToArray());
                // The raw text and both decodings are searched together, so the token is found
                // whichever encoding the mail used.
                if (decoded.Contains(token)) return decoded;
            }
        // Empty when no message matched, which fails the caller's Contains checks.
        return string.Empty;
    }

    // ---- the jobs

    [Fact]
    public void SearchByServiceTypeRegionPriceAndSizeFindsTheMatchingOffers()
    {
        var b = Search("10000", "30000", "0");
        // 12 hits at 10 per page: the first page reads 1 - 10 of 12.
        Assert.Contains("(оферти:1 - 10 от 12)", b.Html);
        // The listing shows the owner's < and > encoded as &lt; and &gt;.
        Assert.Contains("Оферта " + D.Stamp + " &lt;с ток&gt;", b.Html);   // the owner's text, shown as typed
        // Hit 5, the VIP link, must appear in the part of the page before lblPagingTop.
        Assert.Contains("Offer.aspx?id=" + D.Hits[5] + "'", b.Html.Substring(0, b.Html.IndexOf("lblPagingTop")));   // VIP link strip
        var found = Listed(b.Html);
        b.Post(b.Target("btnNext"));
        found.AddRange(Listed(b.Html));
        // The two pages together must hold every hit exactly once, since a duplicate across pages
        // breaks the equality, and no miss.
        Assert.Equal(D.Hits.OrderBy(x => x), found.OrderBy(x => x));
        Assert.Empty(found.Intersect(D.Misses));
    }

    [Fact]
    public void SearchThatMatchesNothingListsNoOffers()
    {
        var b = Search("1", "2", "0");
        // A price range of 1 to 2 matches nothing, and the count reads 0 - 0 of 0.
        Assert.Contains("(оферти:0 - 0 от 0)", b.Html);
        Assert.Empty(Listed(b.Html));
    }

    [Fact]
    public void ResultsArePagedAndSorted()
    {
        var b = Search("10000", "30000", "0");   // by price: the VIP offer first, then the cheapest
        // By price: VIP hit 11 first, then hits 0 to 8, the nine cheapest, which fill the ten
        // places of page 1.
        Assert.Equal(new[] { D.Hits[11] }.Concat(D.Hits.Take(9)), Listed(b.Html));
        Assert.Contains("ВИП обява", b.Html);
        b.Post(b.Target("btnNext"));
        // Page 2 holds hits 9 and 10; hit 11 is not repeated there.
        Assert.Equal(D.Hits.Skip(9).Take(2), Listed(b.Html));
        Assert.Contains("страница: 2 от 2", b.Html);
        b.Get("Offers.aspx?pagenum=1");
        // pagenum=1 returns to the first page, where hit 0 follows the VIP offer.
        Assert.Equal(D.Hits[0], Listed(b.Html)[1]);
        b = Search("10000", "30000", "1");       // by price per кв.м.: the bigger garages are cheaper per кв.м.
        // Hit i costs 100·(10 + i)/(i + 1) per кв.м.: hit 0 gives 100 and hit 10 about 18.2. The
        // list therefore runs from hit 10 down to hit 2, with VIP hit 11 still first.
        Assert.Equal(new[] { D.Hits[11] }.Concat(D.Hits.Take(11).Reverse().Take(9)), Listed(b.Html));
    }

    [Fact]
    public void OfferShowsItsPriceInAnotherCurrencyAndTheOwnersOtherOffers()
    {
        var b = new Browser();
        b.Get("Offer.aspx?id=" + D.Hits[0]);
        // The price in the offer's own currency is shown with a space as the thousands separator.
        Assert.Equal("10 000", Text(b.Html, "lblPrice"));
        Assert.Equal("Оферта " + D.Stamp + " <с ток>", Text(b.Html, "lblDesc"));
        // Choosing 1302 posts back and changes the unit label to EUR/кв.м. The expected price is
        // 10000 / 1.95583 ≈ 5112.9, which "### ###" rounds and writes as "5 113".
        b.Post(b.Name("ddlValuta"), b.Name("ddlValuta"), "1302");
        Assert.Equal((10000 / 1.95583).ToString("### ###"), Text(b.Html, "lblPrice"));
        Assert.Contains("EUR/кв.м.", b.Html);
        b.Post(b.Target("btnMoreOffers"));
        Assert.EndsWith("Offers.aspx?user=" + D.Owner.nID, b.Url.ToString());
        // The owner has 12 hits, 5 misses and the unit, 18 offers in all.
        Assert.Contains("от 18)", b.Html);
    }

    [Fact]
    public void OfferPicturesAreServedScaled()
    {
        var b = new Browser();
        b.Get("Offer.aspx?id=" + D.Hits[0]);
        // The thumbnail is requested at 80 by 60.
        Assert.Contains("pic.aspx?id=" + D.Pic2 + "&w=80&h=60", b.Html);
        Assert.Contains("ShowPicsInOffer(" + D.Pic2 + ",", b.Html);
        // A plain WebClient fetches the picture directly; with w=100 and h=0 it must come back 100
        // pixels wide.
        using (var c = new WebClient())
        using (var img = Image.FromStream(new MemoryStream(c.DownloadData(new Uri(Browser.Root, "pic.aspx?id=" + D.Pic1 + "&w=100&h=0")))))
            Assert.Equal(100, img.Width);
        b.Get("PicBig.aspx?id=" + D.Hits[0]);
        // The big view lists both pictures at width 250.
        Assert.Contains("pic.aspx?id=" + D.Pic1 + "&h=0&w=250", b.Html);
        Assert.Contains("pic.aspx?id=" + D.Pic2 + "&h=0&w=250", b.Html);
    }

    [Fact]
    public void NotebookKeepsAddedOffersRemovesOneAndIsMailed()
    {
        var b = new Browser();
        b.Get("Offers.aspx?build_id=" + D.Building);
        // The unit is added from the building's list, so the notebook count reads 1.
        b.Post(ItemTarget(b.Html, D.Unit, "btnAddToNote"));
        Assert.Contains("Оферти в бележник: 1", b.Html);
        b.Get("Offer.aspx?id=" + D.Hits[0]);
        b.Post(b.Target("btnAddToNote"));
        Assert.Contains("Добавена в Бележник", b.Html);
        b.Get("SelectedProperties.aspx");
        // The second offer comes from the offer page in the same Browser, so the notebook holds 2.
        Assert.Contains("Добавили сте 2 оферти", b.Html);
        // Removing the unit leaves only hit 0, and the text switches to the singular оферта.
        b.Post(ItemTarget(b.Html, D.Unit, "btnRemove"));
        Assert.Contains("Добавили сте 1 оферта", b.Html);
        Assert.Equal(new[] { D.Hits[0] }, Listed(b.Html));
        // An empty address is refused with an error message.
        b.Post(b.Target("btnSendToMail"), b.Name("txtSendToMail"), "");
        Assert.Contains("Невалиден мейл адрес!", b.Html);
        string token = "notebook" + D.Stamp;
        // The token in the note lets Mail find this message in the shared log.
        b.Post(b.Target("btnSendToMail"), b.Name("txtSendToMail"), "friend@example.com", b.Name("txtNote"), token);
        Assert.Contains("Офертите бяха изпратени успешно!", b.Html);
        string mail = Mail(token);
        // The mail links the offer that is left and not the removed unit.
        Assert.Contains("/Offer.aspx?id=" + D.Hits[0], mail);
        Assert.DoesNotContain("/Offer.aspx?id=" + D.Unit, mail);
    }

    [Fact]
    public void OfferIsSentToAFriend()
    {
        var b = new Browser();
        b.Get("Offer.aspx?id=" + D.Hits[1]);
        // Apostrophes are turned into &#39; first, so the check holds whichever quote the page
        // uses.
        Assert.Contains("SendOfferToFriend(&#39;" + D.Hits[1] + "&#39;)", b.Html.Replace("'", "&#39;"));
        b.Get("SendOfferToFriend.aspx?id=" + D.Hits[1]);
        string token = "friend" + D.Stamp;
        b.Post(b.Target("btnSend"), b.Name("txtMail"), "friend@example.com", b.Name("txtSender"), token);
        Assert.Contains("Съобщението беше изпратено успешно!", b.Html);
        Assert.Contains("/Offer.aspx?id=" + D.Hits[1], Mail(token));
    }

    [Fact]
    public void MessageGoesToTheOwner()
    {
        var b = new Browser();
        b.Get("Offer.aspx?id=" + D.Hits[2]);
        string token = "question" + D.Stamp;
        b.Post(b.Target("SendMessage$btnSend"), b.Name("txtYourName"), "Купувач", b.Name("txtContactTel"), "0899",
            b.Name("txtContactMail"), "buyer@example.com", b.Name("txtNote"), token);
        Assert.Contains("Съобщението беше изпратено успешно!", b.Html);
        string mail = Mail(token);
        // The logged mail must carry both the owner's address and the buyer's.
        Assert.Contains(D.Owner.szEmail, mail);
        Assert.Contains("buyer@example.com", mail);
    }

    [Fact]
    public void BuildingShowsItselfAndItsFreeUnits()
    {
        var b = new Browser();
        b.Get("OffersB.aspx?pagenum=1");                 // a page number link stays on the building list
        // The path must stay OffersB.aspx rather than move to another list.
        Assert.EndsWith("/OffersB.aspx", b.Url.AbsolutePath);
        Assert.Contains("OfferB.aspx?id=" + D.Building + "'", b.Html);
        Assert.Contains("Offers.aspx?build_id=" + D.Building + "'", b.Html);
        b.Get("OfferB.aspx?id=" + D.Building);
        Assert.Contains("Нова сграда " + D.Stamp + " &lt;цена по договаряне&gt;", b.Html);
        Assert.Contains("href=\"http://maps.example.com/?back=http://solnerel.example\"", b.Html);
        Assert.Contains("href='http://www.owner.example'", b.Html);
        b.Get("Offers.aspx?build_id=" + D.Building);
        Assert.Contains("Комплекс " + D.Stamp, b.Html);
        // The building's list holds only its unit.
        Assert.Equal(new[] { D.Unit }, Listed(b.Html));
    }
}
