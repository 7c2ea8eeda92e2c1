/*
 * Loads the example page that hosts user controls no other page uses, and checks the HTML each
 * control renders. Tests that need data create rows through the model classes, open the page with
 * a query string that points a control at those rows, and match the returned HTML with Contains or
 * regular expressions. Several of them delete their rows at the end. Options pulls the option
 * texts of a drop-down out of the raw HTML and serves the search and date tests.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Solnerel;
using Xunit;

/// <summary>The user controls no page of the site hosts, each seen on the example page ControlsExample.aspx.</summary>
public class ControlsExampleTests
{
    private const string Page = "ControlsExample.aspx";

    /// <summary>
    /// xUnit builds a new instance for every test, so Db.Open runs before each one.
    /// </summary>
    public ControlsExampleTests() { Db.Open(); }

    /// <summary>The options of the drop-down whose name ends with id.</summary>
    private static MatchCollection Options(Browser b, string id)
    {
        // The name is matched only by the part after a '$', so the naming-container prefix in
        // front of it does not matter. Singleline lets .*? cross line breaks, and because it is
        // lazy it stops at the first closing select, so a later drop-down is not swallowed.
        var select = Regex.Match(b.Html, "<select name=\"[^\"]*\\$" + Regex.Escape(id) + "\".*?</select>", RegexOptions.Singleline);
        Assert.True(select.Success, "no select " + id);
        // Group 1 is the option text, which may hold no markup; an empty select gives an empty
        // collection rather than a failure.
        return Regex.Matches(select.Value, "<option[^>]*>([^<]*)</option>");
    }

    [Fact]
    public void Landscape_ShowsTheGroupsPicturesWithTheirPopupLinks()
    {
        int g = AdminData.Rnd();
        var l = new Landscape { nID_Group = g, SZDESC = "изглед" };
        l.Save();
        int p = AdminData.Pic(l.nID, 1);
        var b = new Browser();
        b.Get(Page + "?group=" + g);
        // The expected markup is literal: the group id is quoted inside the DisplayPic call, and
        // the image URL uses a bare & with a 120 by 90 size.
        Assert.Contains("<a href=\"javascript:DisplayPic('" + g + "'," + p + ")\"><img src=\"../pic.aspx?id=" + p + "&w=120&h=90\" alt=\"снимка\"", b.Html);
        Landscape.Delete(l.nID);
    }

    [Fact]
    public void StaffShow_ListsStaffWithPicture()
    {
        string t = AdminData.Tag();
        var s = new Staff { SZNAME = t, SZSHORTDESC = "агент " + t };
        s.Save();
        int p = AdminData.Pic(s.nID, 1);
        var b = new Browser();
        b.Get(Page);
        // Here the image URL is expected with &amp;, unlike the Landscape link. \s* allows line
        // breaks between the image, the bold name and the short description.
        Assert.Matches("<img[^>]*src=\"[^\"]*pic\\.aspx\\?id=" + p + "&amp;w=100\"[^>]*/>\\s*<b>" + t + "</b><br />\\s*агент " + t, b.Html);
        Staff.Delete(s.nID);
        // The pictures are owned by the staff id, so they are removed separately after the staff
        // row.
        Pic2.DeletePics(s.nID);
    }

    [Fact]
    public void PropListPics_MovesAndDeletesPictures()
    {
        // A fresh id from Nomekl.Get_Next_ID owns two pictures: p1 created with 1 and p2 with 2.
        int owner = Nomekl.Get_Next_ID(), p1 = AdminData.Pic(owner, 1), p2 = AdminData.Pic(owner, 2);
        // at gives the index of a picture's link in the current HTML, or -1 when it is absent. The
        // trailing &amp; keeps id 12 from matching inside id 123.
        Func<Browser, int, int> at = (br, p) => br.Html.IndexOf("pic.aspx?id=" + p + "&amp;", StringComparison.Ordinal);
        var b = new Browser();
        b.Get(Page + "?owner=" + owner);
        // InRange(x, 0, y) asserts that p1 is on the page (index at least 0) and no later than p2.
        Assert.InRange(at(b, p1), 0, at(b, p2));
        // ctl01 is the second list item, p2, and its Up button moves it above p1.
        b.Post(b.Target("dlPic$ctl01$btnUp"));
        Assert.InRange(at(b, p2), 0, at(b, p1));
        // The stored order must be 1 for p2 and 2 for p1, so the move is checked in the database
        // as well as on the page.
        Assert.Equal(new[] { 1, 2 }, new[] { AdminData.Order("PIC2", p2), AdminData.Order("PIC2", p1) });
        // After the swap, ctl00 is p2. Its Delete must remove p2 from the page and from PIC2 while
        // p1 stays.
        b.Post(b.Target("dlPic$ctl00$btnDel"));
        Assert.Equal(-1, at(b, p2));
        Assert.True(at(b, p1) > 0);
        Assert.Equal(0, AdminData.Count("PIC2", "NID = " + p2));
        Pic2.DeletePics(owner);
    }

    [Fact]
    public void SearchEM_FillsItsListsAndTheDistrictsOfTheChosenCity()
    {
        var b = new Browser();
        b.Get(Page);
        Assert.Contains(">Продажби</label>", b.Html);
        Assert.Contains(">Частно лице</label>", b.Html);
        // Option 0 is skipped, and the first option after it must contain София.
        Assert.Contains("София", Options(b, "ddlArea1")[1].Groups[1].Value);
        // The district list stays empty until a city is chosen.
        Assert.Equal(0, Options(b, "ddlArea2").Count);
        string area = b.Name("searchEM$ddlArea1");
        // The city drop-down is posted as its own event target with value 6701, and the postback
        // refills the districts.
        b.Post(area, area, "6701");
        // A catch-all entry comes first, then the two districts in this order.
        Assert.Equal(new[] { "--- всички ---", "Център", "Лозенец" }, new[] { 0, 1, 2 }.Select(i => Options(b, "ddlArea2")[i].Groups[1].Value));
    }

    [Fact]
    public void Prod_Renders()
    {
        // Only an empty placeholder div is expected for this control.
        Assert.Contains("<div id=\"ucProd\"></div>", new Browser().Get(Page));
    }

    [Fact]
    public void SelectDate_StartsTodayAndChangesItsDaysWithMonthAndYear()
    {
        var b = new Browser();
        b.Get(Page);
        // The day list has as many options as the current month has days, and exactly one of them,
        // today, is selected.
        Assert.Equal(DateTime.DaysInMonth(DateTime.Today.Year, DateTime.Today.Month), Options(b, "ddlDay").Count);
        Assert.Equal(DateTime.Today.Day.ToString(), Options(b, "ddlDay").Cast<Match>().Single(m => m.Value.Contains("selected")).Groups[1].Value);
        string year = b.Name("selectDate$ddlYear"), month = b.Name("selectDate$ddlMonth");
        // Year 2024 and month 2 give 29 days. The next post changes only the year to 2023, and the
        // test expects 28, so month 2 must carry over from the form.
        b.Post(month, year, "2024", month, "2");
        Assert.Equal(29, Options(b, "ddlDay").Count);
        b.Post(year, year, "2023");
        Assert.Equal(28, Options(b, "ddlDay").Count);
    }

    [Fact]
    public void MenuHyperLinkAndPanel_RenderTheirImagesAroundTheCaption()
    {
        string html = new Browser().Get(Page);
        // In each case the caption must sit in a middle cell between the left and the right image,
        // in that order.
        Assert.Matches("<img src=\"siteimgs/menu/left.jpg\" /></td><td[^>]*><a id=\"[^\"]*menuHyperLink\" href=\"Main.aspx\"[^>]*>Начало</a></td><td><img src=\"siteimgs/menu/right.jpg\"", html);
        Assert.Matches("<img src=\"siteimgs/panel/left1.gif\" /></td><td[^>]*><span id=\"[^\"]*panel\"[^>]*>Панел с надпис</span></td><td><img src=\"siteimgs/panel/right1.gif\"", html);
    }

    [Fact]
    public void NotatTaxCalc_Renders()
    {
        Assert.Contains("<div id=\"notatTaxCalc\"></div>", new Browser().Get(Page));
    }
}
