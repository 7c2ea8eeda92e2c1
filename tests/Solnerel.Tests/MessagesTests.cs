/*
 * Runs received messages, the contact form, the forum and the mycontact__.aspx text interface
 * against the site through a Browser. Each test creates its own rows, with texts that append
 * Db.Tag(). It then drives the pages with Get and Post and checks both the HTML and the stored
 * rows. The contact-form test reads the captcha with ReadCaptcha. For each candidate digit,
 * ReadCaptcha has Glyphs draw a reference image and compares it with the served GIF pixel by
 * pixel.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Solnerel;
using Xunit;

/// <summary>Received messages, the contact form with its captcha, the forum and the text interface
/// mycontact__.aspx, through the running site.</summary>
public class MessagesTests
{
    private const string Pass = "pw123";

    public MessagesTests()
    {
        Db.Open();
    }

    /// <summary>The unread count the master page shows (ucAccountEMessages).</summary>
    private static int Unread(Browser b)
    {
        // The count is read from the label's digits. If the label is missing, the test fails with
        // the page URL in the message.
        var m = Regex.Match(b.Html, "lblEMessagesInfo\"[^>]*>(\\d+)<");
        Assert.True(m.Success, "no unread count on " + b.Url);
        return int.Parse(m.Groups[1].Value);
    }

    [Fact]
    public void Emessages_ReadOneDeleteAnother_UnreadCountFollows()
    {
        var u = new UserSite { szUserName = "msg" + Db.Tag(), szPass = Pass };
        u.Save();
        string a = "Първо съобщение " + Db.Tag(), c = "Второ съобщение " + Db.Tag();
        EMessagesReceive.InsertMessage(a, u.nID);
        EMessagesReceive.InsertMessage(c, u.nID);

        var b = Browser.LogIn(u.szUserName, Pass);
        b.Get("Emessages.aspx");
        Assert.Equal(2, Unread(b));
        // Both new messages are listed as unread.
        Assert.Equal(2, Regex.Matches(b.Html, ">непрочетено<").Count);

        // Reading item 0 shows one message's text. Which of the two it is depends on the list
        // order, so read and other are worked out from the page.
        b.Post(b.Target("dlReceiveMessages$ctl00$btnRead"));
        string read = b.Html.Contains(a) ? a : c, other = read == a ? c : a;
        Assert.Contains(read, b.Html);
        Assert.DoesNotContain(other, b.Html);

        b.Get("Emessages.aspx");
        // After one read, the unread count drops from 2 to 1.
        Assert.Equal(1, Unread(b));
        // unread messages come first: item 0 is the one not read yet
        b.Post(b.Target("dlReceiveMessages$ctl00$btnDel"));
        b.Get("Emessages.aspx");
        Assert.Equal(0, Unread(b));
        // \s* allows whitespace after прочетено; exactly one read message must remain.
        Assert.Single(Regex.Matches(b.Html, ">прочетено\\s*<").Cast<Match>());
        Assert.DoesNotContain(">непрочетено<", b.Html);
        // The database must agree: one row is left, and it is the message that was read.
        var left = EMessagesReceive.UserMessages(u.nID).Tables[0].Rows;
        Assert.Equal(1, left.Count);
        Assert.Equal(read, (string)left[0]["SZTEXT"]);
    }

    /// <summary>Reads the digits off the captcha image: each position is matched, left to right, against
    /// the digits drawn white on navy in a bold 12-point sans face (a small template OCR).</summary>
    private static string ReadCaptcha(byte[] gif)
    {
        // The captcha is taken to be five digits. The first pass appends the digit whose render
        // best matches the image, and the next pass tries each digit after it.
        using (var img = new Bitmap(new MemoryStream(gif)))
        {
            string code = string.Empty;
            for (int pos = 0; pos < 5; pos++)
            {
                int best = 0;
                long bestDiff = long.MaxValue;
                for (int d = 0; d <= 9; d++)
                {
                    // The template is the prefix found so far plus candidate d, so its bright
                    // pixels end where d's glyph ends.
                    using (var t = Glyphs(code + d))
                    {
                        // right becomes the last column that holds a bright pixel. Row t.Height/2
                        // is skipped because Glyphs draws a line there from x = 5 to Width - 5,
                        // which would always push right to the end of that line.
                        int right = 0;
                        for (int x = 0; x < t.Width; x++)
                            for (int y = 0; y < t.Height; y++)
                                if (y != t.Height / 2 && t.GetPixel(x, y).R > 128)
                                    right = x;
                        // diff sums the absolute red differences over columns 0 to right and every
                        // row. The captcha must be at least as large as the template (60 by 25),
                        // or GetPixel throws.
                        long diff = 0;
                        for (int x = 0; x <= right; x++)
                            for (int y = 0; y < t.Height; y++)
                                diff += Math.Abs(t.GetPixel(x, y).R - img.GetPixel(x, y).R);
                        // Strict < keeps the lower digit when two candidates tie.
                        if (diff < bestDiff)
                        {
                            bestDiff = diff;
                            best = d;
                        }
                    }
                }
                code += best;
            }
            return code;
        }
    }

    /// <summary>
    /// Draws text in white on navy at (3, 3) in the same layout as the captcha, then passes it
    /// through GIF encoding so it is compared after the same format as the served image. ms is not
    /// disposed because the returned Bitmap reads from it; the caller disposes the Bitmap.
    /// </summary>
    private static Bitmap Glyphs(string text)
    {
        using (var bmp = new Bitmap(60, 25))
        using (var g = Graphics.FromImage(bmp))
        using (var font = new Font("Arial", 12, FontStyle.Bold))
        {
            g.Clear(Color.Navy);
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            // This line across the middle is why ReadCaptcha ignores that row when it looks for
            // the right edge.
            g.DrawLine(Pens.White, 5, bmp.Height / 2, bmp.Width - 5, bmp.Height / 2);
            g.DrawString(text, font, Brushes.White, 3, 3);
            var ms = new MemoryStream();
            bmp.Save(ms, ImageFormat.Gif);
            ms.Position = 0;
            return new Bitmap(ms);
        }
    }

    [Fact]
    public void ConnectWithUs_RightCaptchaSends_WrongIsRefused()
    {
        var b = new Browser();
        b.Get("ConnectWithUs.aspx");
        Assert.Contains("TextToPic.aspx", b.Html);
        string code = ReadCaptcha(b.GetBytes("TextToPic.aspx"));
        // The code must be five digits from 0 to 8, so the 99999 posted below can never be
        // correct.
        Assert.Matches("^[0-8]{5}$", code);

        string wrongText = "Грешен код " + Db.Tag(), rightText = "Здравейте, екип " + Db.Tag();
        b.Post(b.Target("btnSend"), b.Name("txtMessages"), wrongText, b.Name("txtCode"), "99999");
        Assert.Contains("Грешен код за сигурност! Съобщението не беше изпратено!", b.Html);
        b.Post(b.Target("btnSend"), b.Name("txtMessages"), rightText, b.Name("txtCode"), code);
        Assert.Contains("Съобщението беше изпратено успешно!", b.Html);

        // The sent text must be among the messages stored for id 0, and the refused text must not.
        var texts = EMessagesReceive.UserMessages(0).Tables[0].Rows.Cast<System.Data.DataRow>().Select(r => (string)r["SZTEXT"]).ToList();
        Assert.Contains(rightText, texts);
        Assert.DoesNotContain(wrongText, texts);
    }

    [Fact]
    public void Forum_ReadThemeAndAddComment_RefusedWithoutTheme()
    {
        // A fresh id from Nomekl.Get_Next_ID serves as the group of this test's theme.
        int group = Nomekl.Get_Next_ID();
        string tag = Db.Tag();
        var f = new Forum { nID_Group = group, SZNAME = "Тема " + tag, SZTEXT = "Въпрос за данъка\nвтори ред" };
        Assert.True(f.Save());
        Assert.True(new ForumVisitor { nID_Forum = f.nID, SZVISITORNAME = "Иван", SZTEXT = "Първи отговор " + tag }.Save());

        var b = new Browser();
        b.Get("ForumGroup.aspx?id=" + group);
        Assert.Contains("Тема " + tag, b.Html);
        b.Post(b.Target("btnShow"));
        Assert.EndsWith("/ForumTheme.aspx?id=" + f.nID, b.Url.PathAndQuery);
        // The line break in the stored text is rendered as <BR>.
        Assert.Contains("Въпрос за данъка<BR>втори ред", b.Html);
        Assert.Contains("Първи отговор " + tag, b.Html);

        b.Post(b.Target("btnAddComment"), b.Name("txtVisitorName"), "Петър", b.Name("txtComment"), "Втори отговор " + tag);
        // One visitor comment already existed, so the new comment is numbered 2, and the database
        // then holds two rows.
        Assert.Contains("Вашият коментар беше добавен успешно под номер: 2", b.Html);
        Assert.Contains("Втори отговор " + tag, b.Html);
        Assert.Equal(2, ForumVisitor.ForumVisitors(f.nID).Tables[0].Rows.Count);

        b.Post(b.Target("btnBackToThemes"));
        Assert.EndsWith("/ForumGroup.aspx?id=" + group, b.Url.PathAndQuery);
        // The group page shows the theme's new comment count of 2.
        Assert.Contains("коментари: 2", b.Html);
        b.Get("ForumTheme.aspx?id=" + f.nID);
        b.Post(b.Target("btnBackToGroups"));
        Assert.EndsWith("/ForumGroups.aspx", b.Url.AbsolutePath);
        Assert.Contains("ForumGroup.aspx?id=", b.Html);

        // the only field the code checks is the theme id: without it the comment is refused
        b.Get("ForumTheme.aspx");
        // With no id in the query the comment must be refused. ForumVisitors(0) is searched for
        // its text to confirm nothing was stored.
        b.Post(b.Target("btnAddComment"), b.Name("txtVisitorName"), "Петър", b.Name("txtComment"), "Без тема " + tag);
        Assert.Contains("Несъществуваща тема, моля, презаредете страницата!", b.Html);
        Assert.DoesNotContain("Без тема " + tag, string.Concat(ForumVisitor.ForumVisitors(0).Tables[0].Rows.Cast<System.Data.DataRow>().Select(r => r["SZTEXT"])));
    }

    [Fact]
    public void MyContact_LoginCheck_Nomenclature_Contacts()
    {
        string name = "ext" + Db.Tag();
        var q = new SqlQuery();
        q.AddParameter("@nID", Nomekl.Get_Next_ID());
        q.AddParameter("@szName", name);
        q.AddParameter("@szPass", "secret1");
        // A login for the text interface is written straight into Users, with password secret1.
        q.ExecBinary("insert into Users (nID, szName, szPass) values (?, ?, ?)");
        var c = new Contact { SZNAME = "Контакт " + Db.Tag(), SZMAIL = "kontakt@example.com" };
        // The contact gets 1602 in Deinost, and get_data is later asked for nom=1602.
        c.Deinost.Add(1602);
        c.Save();

        var b = new Browser();
        // Only the right name with the right password gives PASS OK. A wrong password, an unknown
        // user and an empty password each give PASS NOT OK.
        b.Get("mycontact__.aspx?act=login&user=" + name + "&pass=secret1");
        Assert.Contains(">PASS OK<", b.Html);
        b.Get("mycontact__.aspx?act=login&user=" + name + "&pass=wrong");
        Assert.Contains(">PASS NOT OK<", b.Html);
        b.Get("mycontact__.aspx?act=login&user=nobody" + Db.Tag() + "&pass=secret1");
        Assert.Contains(">PASS NOT OK<", b.Html);
        b.Get("mycontact__.aspx?act=login&user=nobody" + Db.Tag() + "&pass=");
        Assert.Contains(">PASS NOT OK<", b.Html);
        // A new Browser has never logged in, so get_data must not return the contact.
        Assert.DoesNotContain(c.SZNAME, new Browser().Get("mycontact__.aspx?act=get_data&nom=1602"));   // not logged in

        b.Get("mycontact__.aspx?act=get_nom");
        // get_nom returns name#value pairs separated by ';'.
        Assert.Contains(">Без указана дейност#0;Агенция за недвижими имоти#1601;Строителство#1602", b.Html);

        b.Get("mycontact__.aspx?act=get_data&nom=1602");
        // get_data returns a header of field names, then one entry per contact, with fields joined
        // by # and entries by ~.
        Assert.Contains(">NID#SZNAME#SZMAIL~", b.Html);
        Assert.Contains("~" + c.nID + "#" + c.SZNAME + "#kontakt@example.com~", b.Html);
    }
}
