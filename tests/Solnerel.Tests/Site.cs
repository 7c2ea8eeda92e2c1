using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using Solnerel;

// The tests share one running site and its database (e.g. "the latest offers"): run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The running site (started by test.sh) seen as a browser: cookies, GET, and WebForms postbacks
/// that send back every field of the last page the way a browser would.
/// </summary>
public class Browser
{
    public static readonly Uri Root = new Uri(Environment.GetEnvironmentVariable("SOLNEREL_URL") ?? "http://127.0.0.1:8091/");

    private readonly HttpClient client = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { Timeout = TimeSpan.FromMinutes(3) };
    public string Html = string.Empty;
    public Uri Url = Root;

    public string Get(string path)
    {
        return Read(client.GetAsync(new Uri(Url, path)).Result);
    }

    /// <summary>An image or other binary answer, in this browser's session.</summary>
    public byte[] GetBytes(string path)
    {
        return client.GetByteArrayAsync(new Uri(Url, path)).Result;
    }

    /// <summary>A new browser that has posted the login box (ucLogIn) of the home page.</summary>
    public static Browser TryLogIn(string user, string pass)
    {
        var b = new Browser();
        b.Get("Main.aspx");
        b.Post(b.Target("btnLogIn"), b.Name("txtUserName"), user, b.Name("txtPass"), pass);
        return b;
    }

    /// <summary>As TryLogIn, and the login box greets the user.</summary>
    public static Browser LogIn(string user, string pass)
    {
        var b = TryLogIn(user, pass);
        Xunit.Assert.Contains("Здравей, " + user, b.Html);
        return b;
    }

    /// <summary>Posts the form of the last page: target is the __EVENTTARGET (a LinkButton's id, "" for none);
    /// fields override or add name=value pairs (a submit button is given as its name with its value).</summary>
    public string Post(string target, params string[] fields)
    {
        return Post(target, null, fields);
    }

    public string Post(string target, Tuple<string, string, byte[]> file, params string[] fields)
    {
        var values = FormFields(Html);
        values["__EVENTTARGET"] = target;
        for (int i = 0; i + 1 < fields.Length; i += 2)
            values[fields[i]] = fields[i + 1];
        string action = WebUtility.HtmlDecode(Regex.Match(Html, "<form[^>]*action=\"([^\"]*)\"").Groups[1].Value);
        HttpContent content;
        if (file == null)
            content = new FormUrlEncodedContent(values);
        else
        {
            var multi = new MultipartFormDataContent();
            foreach (var kv in values)
                multi.Add(new StringContent(kv.Value), kv.Key);
            multi.Add(new ByteArrayContent(file.Item3), file.Item1, file.Item2);
            content = multi;
        }
        return Read(client.PostAsync(new Uri(Url, action), content).Result);
    }

    /// <summary>The control names on the page whose id ends with the given id (WebForms prefixes them).</summary>
    public string Name(string id)
    {
        var m = Regex.Matches(Html, "name=\"([^\"]*\\$" + Regex.Escape(id) + ")\"");
        if (m.Count == 0)
            m = Regex.Matches(Html, "name=\"(" + Regex.Escape(id) + ")\"");
        if (m.Count == 0)
            throw new InvalidOperationException("no control " + id + " on " + Url);
        return m[0].Groups[1].Value;
    }

    /// <summary>The __doPostBack target of the link or button whose id ends with the given id.</summary>
    public string Target(string id)
    {
        var m = Regex.Match(Html, "__doPostBack\\(&#39;([^&]*" + Regex.Escape(id) + ")&#39;");
        if (!m.Success)
            m = Regex.Match(Html, "__doPostBack\\('([^']*" + Regex.Escape(id) + ")'");
        if (!m.Success)
            throw new InvalidOperationException("no postback link " + id + " on " + Url);
        return m.Groups[1].Value;
    }

    private string Read(HttpResponseMessage response)
    {
        Url = response.RequestMessage.RequestUri;
        Html = response.Content.ReadAsStringAsync().Result;
        if (!response.IsSuccessStatusCode)
            throw new HttpRequestException((int)response.StatusCode + " " + Url + "\n" + Html);
        return Html;
    }

    private static Dictionary<string, string> FormFields(string html)
    {
        var values = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(html, "<input[^>]*>", RegexOptions.IgnoreCase))
        {
            string tag = m.Value;
            string name = Attr(tag, "name"), type = (Attr(tag, "type") ?? "text").ToLower();
            if (name == null || type == "submit" || type == "image" || type == "file" || type == "button")
                continue;
            if ((type == "checkbox" || type == "radio") && !tag.Contains("checked"))
                continue;
            values[name] = Attr(tag, "value") ?? (type == "checkbox" ? "on" : string.Empty);
        }
        foreach (Match m in Regex.Matches(html, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
        {
            var options = Regex.Matches(m.Groups[2].Value, "<option([^>]*)>", RegexOptions.IgnoreCase).Cast<Match>().ToList();
            var chosen = options.FirstOrDefault(o => o.Groups[1].Value.Contains("selected")) ?? options.FirstOrDefault();
            if (chosen != null)
                values[WebUtility.HtmlDecode(m.Groups[1].Value)] = Attr(chosen.Value, "value") ?? string.Empty;
        }
        foreach (Match m in Regex.Matches(html, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            values[WebUtility.HtmlDecode(m.Groups[1].Value)] = WebUtility.HtmlDecode(m.Groups[2].Value.TrimStart('\r', '\n'));
        return values;
    }

    private static string Attr(string tag, string name)
    {
        var m = Regex.Match(tag, "\\s" + name + "=\"([^\"]*)\"", RegexOptions.IgnoreCase);
        return m.Success ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;
    }

    /// <summary>On an open form with the owner's picture list (ucListPic with its buttons): uploads two pictures,
    /// moves the second up and deletes the first, so that the second is left alone.</summary>
    public void MoveAndDeletePictures(int owner)
    {
        var button = Regex.Match(Html, "type=\"submit\" name=\"([^\"]*btnSavePic)\" value=\"([^\"]*)\"");
        for (int i = 0; i < 2; i++)
            if (button.Success)
                Post("", Tuple.Create(Name("txtFile"), "foto.jpg", Db.Jpeg()), button.Groups[1].Value, button.Groups[2].Value);
            else
                Post(Target("btnSavePic"), Tuple.Create(Name("txtFile"), "foto.jpg", Db.Jpeg()));
        var pics = Pic2.PicList(owner).Tables[0].Rows;
        int first = (int)pics[0]["NID"], second = (int)pics[1]["NID"];
        Post(Target("ListPic$dlPic$ctl01$btnUp"));
        Xunit.Assert.InRange(Html.IndexOf("pic.aspx?id=" + second + "&amp;w=200"), 0, Html.IndexOf("pic.aspx?id=" + first + "&amp;w=200"));
        Post(Target("ListPic$dlPic$ctl01$btnDel"));
        Xunit.Assert.Equal(new object[] { second }, Pic2.PicList(owner).Tables[0].Rows.Cast<DataRow>().Select(r => r["NID"]));
        Xunit.Assert.DoesNotContain("pic.aspx?id=" + first + "&", Html);
    }

    /// <summary>What the SMTP server started by test.sh has received so far.</summary>
    public static string MailLog()
    {
        string path = Environment.GetEnvironmentVariable("SOLNEREL_SMTP_LOG");
        using (var s = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            return new StreamReader(s).ReadToEnd();
    }
}

/// <summary>The site's database, opened through the site's own SqlBag, for model-class tests and test data.</summary>
public static class Db
{
    /// <summary>An uploaded file as Pic2 and the other model classes take it (HttpPostedFile has only Mono's internal constructor).</summary>
    public static System.Web.HttpPostedFile PostedFile(string name, byte[] data)
    {
        return (System.Web.HttpPostedFile)Activator.CreateInstance(typeof(System.Web.HttpPostedFile),
            System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null,
            new object[] { name, "image/jpeg", new MemoryStream(data), 0L, (long)data.Length }, null);
    }

    public static byte[] Jpeg()
    {
        var ms = new MemoryStream();
        using (var bmp = new Bitmap(200, 150))
        {
            using (var g = Graphics.FromImage(bmp)) g.Clear(Color.Olive);
            bmp.Save(ms, ImageFormat.Jpeg);
        }
        return ms.ToArray();
    }

    private static bool opened;

    /// <summary>A new unique word for names in test data.</summary>
    public static string Tag()
    {
        return Guid.NewGuid().ToString("N").Substring(0, 8);
    }

    public static void Open()
    {
        lock (typeof(Db))
        {
            if (!opened)
                SqlBag.Init(Environment.GetEnvironmentVariable("SOLNEREL_DB"));
            opened = true;
        }
    }
}
