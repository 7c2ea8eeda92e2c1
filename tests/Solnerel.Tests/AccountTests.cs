using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Registration, login, profiles, sub-accounts and the forgotten password, through the running site.</summary>
public class AccountTests
{
    private const string Private = "Частно лице", Agency = "Агенция за недвижими имоти", Sub = "Сътрудник (подакаунт)";
    private static readonly byte[] Gif = Convert.FromBase64String("R0lGODlhAQABAIAAAAAAAP///yH5BAEAAAAALAAAAAABAAEAAAIBRAA7");

    private static string Tag()
    {
        return "u" + Db.Tag();
    }

    /// <summary>Posts back the link with the given text.</summary>
    private static void Click(Browser b, string text)
    {
        var m = Regex.Match(b.Html, "__doPostBack\\((?:&#39;|')([^&']+)(?:&#39;|')[^>]*>" + Regex.Escape(text) + "<");
        Assert.True(m.Success, "no link " + text + " on " + b.Url);
        b.Post(m.Groups[1].Value);
    }

    /// <summary>Picks the account type on NewRegistration (unless type is null: the form is already open)
    /// and posts the registration form with password "pw1".</summary>
    private static Browser Register(Browser b, string type, string user, string repass = "pw1", bool terms = true, bool pic = false)
    {
        if (type != null)
        {
            b.Get("NewRegistration.aspx");
            Click(b, type);
        }
        string c = b.Url.AbsolutePath.EndsWith("AccountCompany.aspx") ? "accountCompany$" : "accountPrivate$";
        var f = new List<string> { b.Name(c + "txtUserName"), user, b.Name(c + "txtPass"), "pw1", b.Name(c + "txtRePass"), repass,
                                   b.Name(c + "txtMail"), user + "@example.com", b.Name(c + "txtName"), "Име " + user };
        if (terms)
            f.AddRange(new[] { b.Name(c + "chbUsloviaReg"), "on" });
        b.Post(b.Target(c + "btnRegister"), pic ? Tuple.Create(b.Name(c + "addPic$txtFile"), "logo.gif", Gif) : null, f.ToArray());
        return b;
    }

    private static Browser LogIn(string user, string pass = "pw1")
    {
        return Browser.LogIn(user, pass);
    }

    private static void ChangePass(Browser b, string old, string pass, string repass)
    {
        b.Post(b.Target("btnChangePass"), b.Name("mainContent$txtOldPass"), old, b.Name("mainContent$txtPass"), pass,
               b.Name("mainContent$txtRePass"), repass);
    }

    [Fact]
    public void PrivateAccount_PasswordsDiffer_ThenRegistersAndLogsIn()
    {
        string u = Tag();
        var b = Register(new Browser(), Private, u, repass: "pw2");
        Assert.Contains("В полетата 'парола' и 'повтори парола' трябва да има въведен еднакъв текст!", b.Html);
        Register(b, null, u);
        Assert.EndsWith("/UserProfilePrivate.aspx", b.Url.AbsolutePath);
        Assert.Contains("value=\"Име " + u + "\"", b.Html);
        LogIn(u);
    }

    [Fact]
    public void CompanyAccount_TermsUnticked_ThenRegistersWithLogoAndLogsIn()
    {
        string u = Tag();
        var b = Register(new Browser(), Agency, u, terms: false, pic: true);
        Assert.Contains("трябва да декларирате, че сте съгласни с условията", b.Html);
        Assert.Contains("Вие сте АГЕНЦИЯ ЗА НЕДВИЖИМИ ИМОТИ", b.Html);
        Register(b, null, u, pic: true);
        Assert.EndsWith("/UserProfile.aspx", b.Url.AbsolutePath);
        Assert.Contains("value=\"Име " + u + "\"", b.Html);
        Assert.Contains("pic.aspx?id=", b.Html);
        LogIn(u);
    }

    [Fact]
    public void Registration_TakenUserName_IsRefused()
    {
        string u = Tag();
        Register(new Browser(), Private, u);
        var b = Register(new Browser(), Private, u);
        Assert.Contains("Има регистриран потребител с това потребителско име!", b.Html);
        Assert.EndsWith("/AccountPrivate.aspx", b.Url.AbsolutePath);
    }

    [Fact]
    public void PrivateProfile_EditAndChangePassword()
    {
        string u = Tag();
        var b = Register(new Browser(), Private, u);
        b.Post(b.Target("btnSave"), b.Name("mainContent$txtName"), "Ново име " + u, b.Name("mainContent$txtPhone"), "0888123456",
               b.Name("mainContent$txtMail"), "sales@Typeset.bg");
        Assert.Contains("Промените са запазени!", b.Html);
        b.Get("UserProfilePrivate.aspx");
        Assert.Contains("value=\"Ново име " + u + "\"", b.Html);
        Assert.Contains("value=\"0888123456\"", b.Html);
        Assert.Contains("value=\"sales@Typeset.bg\"", b.Html);   // a value holding another field's @name is kept

        ChangePass(b, "wrong", "pw2", "pw2");
        Assert.Contains("Грешна парола!", b.Html);
        ChangePass(b, "pw1", "pw2", "pw2");
        Assert.Contains("Паролата е сменена успешно!", b.Html);
        Assert.Contains("Грешно име и/или парола!", Browser.TryLogIn(u, "pw1").Html);
        LogIn(u, "pw2");
    }

    [Fact]
    public void CompanyProfile_EditLogoAndChangePassword()
    {
        string u = Tag();
        var b = Register(new Browser(), Agency, u);
        Assert.DoesNotContain("pic.aspx?id=", b.Html);
        b.Post(b.Target("btnSaveLogo"), Tuple.Create(b.Name("addPic$txtFile"), "logo.gif", Gif));
        Assert.Contains("pic.aspx?id=", b.Html);
        b.Post(b.Target("btnSave"), b.Name("mainContent$txtBulstat"), "123456789", b.Name("mainContent$txtMol"), "Иван Иванов");
        Assert.Contains("Промените са запазени!", b.Html);

        b = LogIn(u);
        b.Get("UserProfile.aspx");
        Assert.Contains("value=\"123456789\"", b.Html);
        Assert.Contains("value=\"Иван Иванов\"", b.Html);
        b.Post(b.Target("btnRemoveLogo"));
        Assert.DoesNotContain("pic.aspx?id=", b.Html);
        ChangePass(b, "pw1", "pw3", "pw4");
        Assert.Contains("трябва да има въведен еднакъв текст", b.Html);
        ChangePass(b, "pw1", "pw3", "pw3");
        Assert.Contains("Паролата е сменена успешно!", b.Html);
        LogIn(u, "pw3");
    }

    [Fact]
    public void SubAccount_CreatedThroughCompanyLogin_BlockedAndActivated()
    {
        string c = Tag(), s = Tag();
        var company = Register(new Browser(), Agency, c);

        var b = new Browser();
        b.Get("NewRegistration.aspx");
        Click(b, Sub);
        b.Post(b.Target("LogIn$btnLogIn"), b.Name("LogIn$txtUserName"), c, b.Name("LogIn$txtPass"), "pw1");
        Assert.Contains("Главен акаунт: Име " + c, b.Html);
        Register(b, null, s);
        Assert.Contains("Акаунт, подакаунт на: " + c, b.Html);

        company.Get("UserProfile.aspx");
        Assert.Contains(">" + s + "<", company.Html);
        Click(company, "Блокирай");
        Assert.Contains(">Блокиран", company.Html);
        Assert.Contains("Блокиран акаунт!", Browser.TryLogIn(s, "pw1").Html);
        Click(company, "Активирай");
        Assert.Contains(">Активен", company.Html);
        LogIn(s);

        company.Post(company.Target("btnCreateSubAccount"));
        Assert.Contains("Главен акаунт: Име " + c, company.Html);
    }

    [Fact]
    public void ForgotPass_NewPasswordArrivesByMail()
    {
        string u = Tag();
        Register(new Browser(), Private, u);
        var b = new Browser();
        b.Get("ForgotPass.aspx");
        b.Post(b.Target("btnSend"), b.Name("mainContent$txtUserName"), u, b.Name("mainContent$txtMail"), "x" + u + "@example.com");
        Assert.Contains("не съответсва на посочения", b.Html);
        b.Post(b.Target("btnSend"), b.Name("mainContent$txtUserName"), u, b.Name("mainContent$txtMail"), u + "@example.com");
        Assert.Contains("Вашата нова парола беше изпратена успешно!", b.Html);

        string mail = MailTo(u + "@example.com");
        Assert.Contains("Subject: syobshtenie ot portal.example", mail);
        var m = Regex.Match(mail, "Вашата нова парола е: (\\d+)");
        Assert.True(m.Success, "no new password in the mail");
        LogIn(u, m.Groups[1].Value);
    }

    [Fact]
    public void LockedPage_SendsAnonymousVisitorToRegistration()
    {
        var b = new Browser();
        b.Get("UserProfile.aspx");
        Assert.EndsWith("/NewRegistration.aspx", b.Url.AbsolutePath);
        Assert.Contains("Това е услуга за регистрирани потребители!", b.Html);
        Assert.Contains(Private, b.Html);
    }

    /// <summary>The headers and the decoded body of the last mail to the address in the SMTP log (aiosmtpd prints each message
    /// between "MESSAGE FOLLOWS" and "END MESSAGE").</summary>
    private static string MailTo(string address)
    {
        var mail = Regex.Matches(Browser.MailLog(), "MESSAGE FOLLOWS -+\\r?\\n(.*?)\\r?\\n\\r?\\n(.*?)\\r?\\n-+ END MESSAGE", RegexOptions.Singleline)
            .Cast<Match>().LastOrDefault(m => Regex.IsMatch(m.Groups[1].Value, "^To: .*" + Regex.Escape(address), RegexOptions.Multiline));
        Assert.True(mail != null, "no mail to " + address);
        string head = mail.Groups[1].Value, body = mail.Groups[2].Value;
        if (head.Contains("Content-Transfer-Encoding: base64"))
            body = Encoding.UTF8.GetString(Convert.FromBase64String(Regex.Replace(body, "\\s", "")));
        else if (head.Contains("Content-Transfer-Encoding: quoted-printable"))
        {
            var bytes = new List<byte>();
            body = Regex.Replace(body, "=\\r?\\n", "");
            for (int i = 0; i < body.Length; i++)
                if (body[i] == '=' && i + 2 < body.Length) { bytes.Add(Convert.ToByte(body.Substring(i + 1, 2), 16)); i += 2; }
                else bytes.AddRange(Encoding.UTF8.GetBytes(body[i].ToString()));
            body = Encoding.UTF8.GetString(bytes.ToArray());
        }
        return head + "\n\n" + body;
    }
}
