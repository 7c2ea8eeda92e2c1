/*
 * Gathers static helpers for the web pages. They convert between comma-separated strings and
 * lists, select items in CheckBoxList and DropDownList controls, parse numbers with fallbacks,
 * resize images to JPEG and read app settings. They also run small database tasks such as logging
 * visits, deleting pictures and drawing generator ids. Login runs through the session:
 * SetSessionAccount stores name, password and role, and CheckSessionAccount reads them back and
 * checks them against Users through CheckPass on each call. AddToNote keeps a comma-separated list
 * of offer ids in the session under NOTE and, for a signed-in site user, also updates the
 * database.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Globalization;
using System.Web.UI.WebControls;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Configuration;
using System.Web;
using System.Text.RegularExpressions;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Web.SessionState;
namespace Solnerel {
public class Nomekl {
  public const string DefaultDDL_text = @"--изберете--";

  /// <summary>
  /// Scans the whole array even after a match. An empty array gives false.
  /// </summary>
  public static bool ExistValueInArray(int[] a, int value)
  {
  bool return_result = false;
    for (int i = 0; i < a.Length; i++) {
       if (a[i] == value) return_result = true;
    }
    return return_result;
  }

  public static DataRow ExportDataRowIntoNewRow(DataRow s, ref DataTable dt)
{
  return ExportDataRowIntoNewRow(s, ref dt, true);
}

  /// <summary>
  /// Copies the source row's columns into dt only while dt has no rows. Columns are matched by
  /// name, and missing ones are added with the source type. Data is then copied by position, so
  /// dt's columns must be in the same order as the source. The returned row is not added to dt; the
  /// caller must add it.
  /// </summary>
  public static DataRow ExportDataRowIntoNewRow(DataRow s, ref DataTable dt, bool with_data)
  {
    DataRow r = dt.NewRow();
    // копъра на структурата
    if (dt.Rows.Count == 0)
    {
      for (int i = 0; i < s.Table.Columns.Count; i++)
      {
        if (dt.Columns.IndexOf(s.Table.Columns[i].ColumnName) == -1)
        {
          dt.Columns.Add(s.Table.Columns[i].ColumnName, s.Table.Columns[i].DataType);
        }
      }
    }
    // копиране на данните
    if (with_data)
    {
      for (int i = 0; i < s.Table.Columns.Count; i++)
        r[i] = s[i];
    }
    return r;
  }

  /// <summary>
  /// Enum.GetNames lists members in value order. Keeping only values above Transparent drops the
  /// system colors declared before it and Transparent itself. Both text and value are the color
  /// name.
  /// </summary>
  public static ListItemCollection GetColors()
  {
    ListItemCollection result = new ListItemCollection();
    string[] l = Enum.GetNames(typeof(KnownColor));
    foreach (string s in l)
    {
      KnownColor cl = (KnownColor)Enum.Parse(typeof(KnownColor), s);
      if (cl > KnownColor.Transparent)
        result.Add(new ListItem(s, s));
    }
    return result;
  }

#region GetBannerUrl
  public static string GetBannerUrl(string url)
  {
    return GetBannerUrl(url, true);
  }

  public static string GetBannerUrl(string url, bool convert)
  {
    return GetBannerUrl(url, convert, String.Empty);
  }

  /// <summary>
  /// Wraps url in a link to the banner_goto_site setting, which opens in a new window. A non-empty
  /// id_source adds /Main.aspx?source=id_source. For example, setting S and id_source "5" give href
  /// 'S/Main.aspx?source=5'. With convert, &lt;, &gt; and ' become &amp;lt;, &amp;gt; and
  /// &amp;quot;, so the markup displays as text instead of rendering.
  /// </summary>
  public static string GetBannerUrl(string url, bool convert, string id_source)
  {
    string goto_site = GetSetting.Get(GetSetting.Settings.banner_goto_site);
    if (id_source != String.Empty)
    {
      goto_site = goto_site + @"/Main.aspx?source=" + id_source;
    }
    string anchor = @"<a href='" + goto_site + @"' target='_blank'>" + url + @"</a>";
    if (convert)
      anchor = anchor.Replace("<", "&lt;").Replace(">", "&gt;").Replace("'", "&quot;");
    return anchor;
  }
#endregion

#region DefaultSite
  /// <summary>
  /// Read from the configuration on every access; nothing is cached.
  /// </summary>
  public static string DefaultSite
  {
    get
    {
      return GetSetting.Get(GetSetting.Settings.DefaultSite);
    }
  }
#endregion

#region -- CheckBoxList --
  /// <summary>
  /// Joins the values of checked items with commas, in list order. For example, checked values 2
  /// and 5 give "2,5". Nothing checked gives an empty string.
  /// </summary>
  public static string GetSelectedCheckBoxList(CheckBoxList cbl)
  {
    string result = string.Empty;
    for (short i = 0; i < cbl.Items.Count; i++)
    {
      if (cbl.Items[i].Selected)
      {
        if (result == string.Empty)
        {
          result = cbl.Items[i].Value;
        }
        else
        {
          result = result + "," + cbl.Items[i].Value;
        }
      }
    }
    return result;
  }

  /// <summary>
  /// A value that is not a valid integer is added as 0, not skipped.
  /// </summary>
  public static List<int> GetSelectedCheckBoxListIds(CheckBoxList cbl)
  {
    List<int> result = new List<int>();
    for (short i = 0; i < cbl.Items.Count; i++)
    {
      if (cbl.Items[i].Selected)
      {
        result.Add(GetInteger(0, cbl.Items[i].Value));
      }
    }
    return result;
  }

  /// <summary>
  /// Only checks items; items whose value is not in val keep their current state. A null val does
  /// nothing.
  /// </summary>
  public static void SetCheckListBox(CheckBoxList lst, ListItemCollection val)
  {
    if (val != null)
    {
      for (int i = 0; i < val.Count; i++)
      {
        SetCheckListBox(lst, val[i].Value);
      }
    }
  }

  /// <summary>
  /// Every item with a matching value is checked, not just the first.
  /// </summary>
  public static void SetCheckListBox(CheckBoxList lst, string val)
  {
    if (val != null)
    {
      for (int i = 0; i < lst.Items.Count; i++)
      {
        if (lst.Items[i].Value == val)
        {
          lst.Items[i].Selected = true;
        }
      }
    }
  }

  public static void SetCheckListBox(CheckBoxList lst, bool set_checked)
  {
    for (int i = 0; i < lst.Items.Count; i++)
    {
      lst.Items[i].Selected = set_checked;
    }
  }
#endregion

  /// <summary>
  /// Установява избрания индекс в падащият списък
  /// </summary>
  /// <param name="lst">DropDownList</param>
  /// <param name="val">Избрана стойност</param>
  public static void SetDropDownList(DropDownList lst, string val)
  {
    // Stops at the first item with a matching value. If none matches, the current selection is
    // left unchanged.
    for (int i = 0; i < lst.Items.Count; i++)
    {
      if (lst.Items[i].Value == val)
      {
        lst.SelectedIndex = i;
        return;
      }
    }
  }

  /// <summary>
  /// Връща индекс по стойност
  /// </summary>
  /// <param name="lst">ListItemCollection listitem = new ListItemCollection(); listitem.Add(new ListItem(@"text",@"value"));</param>
  public static int GetIndex(ListItemCollection lst, string val)
  {
    // Returns the first matching position, or -1 when no item has that value.
    for (int i = 0; i < lst.Count; i++)
    {
      if (lst[i].Value == val)
      {
        return i;
      }
    }
    return -1;
  }


  /// <summary>
  /// Scales the image while keeping its aspect ratio and always returns JPEG bytes. A positive
  /// imgHeight takes priority; otherwise imgWidth sets the size. For example, 1000x500 with
  /// imgHeight 250 gives scale 0.25 and width 250. With imgHeight 0 and imgWidth 850 the height
  /// becomes 425. Sizes are truncated, not rounded.
  /// </summary>
  public static byte[] ResizeImage(ref byte[] ImageData, int imgHeight, int imgWidth)
  {
    byte[] ResizedImageData = null;
    System.Drawing.Image Original = null;
    MemoryStream Out = new MemoryStream(), Orig = new MemoryStream();
    try
    {
      Orig.Write(ImageData, 0, ImageData.Length);
      Original = System.Drawing.Image.FromStream(Orig);

      int currentWidth = Original.Width;
      int currentHeight = Original.Height;

      int newHeight = 0;
      int newWidth = 0;
      double scale = 0;

      if (imgHeight > 0)
      {
        newHeight = imgHeight;
        scale = (double)newHeight / currentHeight;
        newWidth = (int)(currentWidth * scale);
      }
      else
      {
        newWidth = imgWidth;
        scale = (double)newWidth / currentWidth;
        newHeight = (int)(currentHeight * scale);
      }

      Bitmap img = new Bitmap(newWidth, newHeight);
      Graphics gfx = Graphics.FromImage(img);

      try
      {
        gfx.SmoothingMode = SmoothingMode.HighQuality;
        gfx.InterpolationMode = InterpolationMode.HighQualityBicubic;
        gfx.PixelOffsetMode = PixelOffsetMode.HighQuality;

        Rectangle rect = new Rectangle(0, 0, newWidth, newHeight);
        // The whole source image is drawn into the new size, so the scaling happens here.
        gfx.DrawImage(Original, rect, 0, 0, Original.Width, Original.Height, GraphicsUnit.Pixel);

        img.RotateFlip(RotateFlipType.Rotate180FlipNone);
        img.RotateFlip(RotateFlipType.Rotate180FlipNone);
        img.Save(Out, ImageFormat.Jpeg);

        ResizedImageData = Out.ToArray();
      }
      finally
      {
        // The Graphics object is disposed before the bitmap it draws on.
        gfx.Dispose();
        img.Dispose();
      }
    }
    finally
    {
      Out.Close();
      Orig.Close();
      if (Original != null)
        Original.Dispose();
    }

    return ResizedImageData;

  }

  /// <summary>
  /// An empty user name returns false without querying, and role is left untouched. A missing or
  /// unreadable row is caught, which leaves real_pass empty. Success needs exactly one matching row
  /// and a stored password equal to pass character for character. role is written whenever the read
  /// succeeds, even if the password then does not match.
  /// </summary>
  public static bool CheckPass(string user, string pass, ref int role)
  {
    bool return_result = false;

    if (user != "")
    {
      SqlQuery q = new SqlQuery();
      q.AddParameterString("@NAME", user);

      string sql = "select SZPASS, nID_ROLE from Users where szName = @NAME";

      SqlDataSet ds = q.ExecDs(sql);
      string real_pass = string.Empty;
      try
      {
        real_pass = (string)ds["SZPASS"];
        role = (int)ds["nID_ROLE"];
      }
      catch 
      {}

      
      return_result = (ds.RecordsCount == 1 && real_pass == pass);
  }

    return return_result;
  }

  /// <summary>
  /// The role is stored as text; AccountRole parses it back and gives 0 when it is missing or not a
  /// number.
  /// </summary>
  public static void SetSessionAccount(string username, string pass, int role, HttpSessionState session)
  {
    SessionManager.SetValueByName(SessionManager.ValueName.USERNAME, username, session);
    SessionManager.SetValueByName(SessionManager.ValueName.PASS, pass, session);

    SessionManager.SetValueByName(SessionManager.ValueName.ROLE, role.ToString(), session);
  }

  /// <summary>
  /// Checks the stored name and password against the database on every call, so a changed password
  /// in Users takes effect immediately.
  /// </summary>
  public static bool CheckSessionAccount(HttpSessionState session, ref int role)
  {
    string username = SessionManager.Value(SessionManager.ValueName.USERNAME, session);
    string pass = SessionManager.Value(SessionManager.ValueName.PASS, session);

    return CheckPass(username, pass, ref role);
  }

  public static int AccountRole(HttpSessionState session)
  {
    return GetInteger(0, SessionManager.Value(SessionManager.ValueName.ROLE, session));
  }

  /// <summary>
  /// The session copy of the note is a comma-separated string of offer ids. For a signed-in site
  /// user (nID above 0), each change is also applied to that user's stored note offers.
  /// </summary>
  public static class AddToNote
  {
    public static int Add(int id, HttpSessionState pSession)
    {
      // An id already present is not added again. The return value is the size of the session
      // list, so a repeated add returns the same count.
      List<string> l = List(pSession);
      if (l.IndexOf(id.ToString()) == -1) // комбинацията не е добавена досега
      {
        l.Add(id.ToString());
        SessionManager.SetValueByName(SessionManager.ValueName.NOTE, Nomekl.ConvertListToString(l), pSession);
      }

      // за регистрирани потребители
      UserSite u = UserSite.SessionUser(pSession);
      if (u.nID > 0)
      {
        UserSite.AddOfferToNote(u.nID, id);
      }
      
      return l.Count;
    }

    /// <summary>
    /// The session list is rewritten only when the id was in it. The database delete still runs for
    /// a signed-in user in either case.
    /// </summary>
    public static void Remove(int id, HttpSessionState pSession)
    {
      List<string> l = List(pSession);
      if (l.IndexOf(id.ToString()) > -1) // комбинацията е добавена досега
      {
        l.Remove(id.ToString());
        SessionManager.SetValueByName(SessionManager.ValueName.NOTE, Nomekl.ConvertListToString(l), pSession);
      }

      // за регистрирани потребители
      UserSite u = UserSite.SessionUser(pSession);
      if (u.nID > 0)
      {
        using (SqlQuery q = new SqlQuery())
        {
          // Both ids are integers, so they are written into the SQL text directly.
          q.Exec("delete from USERSITE_NOTEOFFERS where nID_UserSite = " + u.nID.ToString() + " and nID_Offer = " + id.ToString());
        }
      }
    }

    public static List<string> List(HttpSessionState pSession)
    {
      string s = SessionManager.Value(SessionManager.ValueName.NOTE, pSession);
      return Nomekl.ConvertStringToStringList(s);
    }

    public static void Clear(HttpSessionState pSession)
    {
      SessionManager.Value(SessionManager.ValueName.NOTE, pSession, true);
    }
  }

  /// <summary>
  /// Each constant is the int value of a Nomenklatura.Group member, so these constants can be used
  /// where a compile-time value is needed.
  /// </summary>
  public static class Nomencl
  {
    public const int AdministrativenRaion = (int)Nomenklatura.Group.Uslugi;
    public const int ObiavaOT = (int)Nomenklatura.Group.PredlojenaOt;
    public const int Komision = (int)Nomenklatura.Group.Komision;
  }

  public static class GetSetting
  {
    /// <summary>
    /// The configuration key is the enum member's name, not its number, so renaming a member
    /// changes which key is read. A missing key gives null.
    /// </summary>
    public static string Get(Settings key)
    {
      return ConfigurationSettings.AppSettings[key.ToString()];
    }

    public enum Settings
    {
      DB = 0,
      DefaultSite = 1,
      DefaultMail = 2,
      smtp_user = 3,
      smtp_pass = 4,
      smtp = 5,
      smtp_mail = 6,
      smtp_port = 7,
      smtp_use_SSL = 8,
      banner_dir = 9,
      banner_site_url = 10,
      banner_goto_site = 11,
      uslSells = 12,
      uslRents = 13,
      banner_dir_advert = 14,
      banner_site_advert_url = 15,
      chastno_lice = 16,
      subaccount = 17,
      usluga_sgradi = 18
    }
  }

  /// <summary>
  /// Carries three integers together. The constructor sets all three, and the properties read and
  /// replace them one by one.
  /// </summary>
  public class Int32_Int32_Int32
  {
    private int m_int32_value1 = 0;
    private int m_int32_value2 = 0;
    private int m_int32_value3 = 0;

    public int nInt32Value1
    {
      get { return m_int32_value1; }
      set { m_int32_value1 = value; }
    }
    public int nInt32Value2
    {
      get { return m_int32_value2; }
      set { m_int32_value2 = value; }
    }
    public int nInt32Value3
    {
      get { return m_int32_value3; }
      set { m_int32_value3 = value; }
    }

    public Int32_Int32_Int32(int id1, int id2, int id3)
    {
      m_int32_value1 = id1;
      m_int32_value2 = id2;
      m_int32_value3 = id3;
    }
  }


  /// <summary>
  /// Empty pieces are dropped, so "1,,2," gives ["1","2"]. Spaces are kept, and a null string
  /// throws on Split.
  /// </summary>
  public static List<string> ConvertStringToStringList(string data)
  {
    string[] lista1 = data.Split(','); // разделените в масив
    List<string> return_result = new List<string>(); // тук ще се пазят резултатите
    foreach (string l in lista1)
    {
      if (l != string.Empty)
      {
        return_result.Add(l);
      }
    }
    return return_result;
  }

  /// <summary>
  /// Same splitting as ConvertStringToStringList; each piece becomes an item whose text and value
  /// are the same string.
  /// </summary>
  public static ListItemCollection ConvertStringToList(string data)
  {
    string[] lista1 = data.Split(','); // разделените в масив
    ListItemCollection return_result = new ListItemCollection(); // тук ще се пазят резултатите
    foreach (string l in lista1)
    {
      if (l != string.Empty)
      {
        return_result.Add(l);
      }
    }
    return return_result;
  }

  /// <summary>
  /// The separator is added only once the result is non-empty, so leading empty values vanish. For
  /// example, values "", "3" give "3", while "3", "" give "3,". A null collection gives an empty
  /// string.
  /// </summary>
  public static string ConvertListToString(ListItemCollection data)
  {
    string return_result = string.Empty;

    if (data != null)
    {
      for (short j = 0; j < data.Count; j++)
      {
        if (return_result != string.Empty)
        {
          return_result = return_result + @"," + data[j].Value;
        }
        else
        {
          return_result = data[j].Value;
        }
      }
    }

    return return_result;
  }

  /// <summary>
  /// Same joining rule as the ListItemCollection overload. ConvertStringToStringList reverses it,
  /// apart from the empty values it drops.
  /// </summary>
  public static string ConvertListToString(List<string> data)
  {
    string return_result = string.Empty;

    if (data != null)
    {
      for (short j = 0; j < data.Count; j++)
      {
        if (return_result != string.Empty)
        {
          return_result = return_result + @"," + data[j];
        }
        else
        {
          return_result = data[j];
        }
      }
    }

    return return_result;
  }

  /// <summary>
  /// An empty filename falls back to a fixed local path. An existing file is overwritten, and the
  /// text is written followed by a line break.
  /// </summary>
  public static void SaveToFile(string filename, string text)
  {
    string path = filename;
    if (path == string.Empty)
    {
      path = @"D:\Sample_Data\SITES\sample\res.txt";
    }
    StreamWriter sw = new StreamWriter(path);
    sw.WriteLine(text);
    sw.Close();
  }

  /// <summary>
  /// Only carriage returns are replaced, so "a\r\nb" becomes "a&lt;br&gt;\nb"; the single Replace
  /// already removes every \r.
  /// </summary>
  public static string NewLine(string text)
  {
    string return_result = text;
    while (return_result.Contains("\r"))
    {
      return_result = return_result.Replace("\r", "<br>");
    }
    return return_result;
  }


  // Опит за определяне на ip
  public static string GetIP_Visitor(HttpRequest req, HttpSessionState session)
  {
    // A "client" value stored in the session takes priority over the request's host name.
    string intern = (string)session["client"];
    if (intern == null)
    {
      intern = req.UserHostName;
    }
    return intern;
  }

  public static string CalculateMD5Hash(string strInput)
  {
    // The input is encoded as ASCII, so non-ASCII characters are hashed as '?'. The result is 32
    // lowercase hex characters.
    MD5 md5 = MD5.Create();
    byte[] inputBytes = Encoding.ASCII.GetBytes(strInput);
    byte[] hash = md5.ComputeHash(inputBytes);
    StringBuilder sb = new StringBuilder();
    for (int i = 0; i < hash.Length; i++)
    {
      sb.Append(hash[i].ToString("x2"));
    }
    return sb.ToString();
  }

  /// <summary>
  /// Integer-format
  /// </summary>
  public static int GetInteger(int defValue, string value)
  {
    // Null, empty, non-numeric or out-of-range text returns defValue. For example, GetInteger(0,
    // "12a") gives 0.
    int result;
    if (!int.TryParse(value, out result))
      result = defValue;
    return result;
  }

  /// <summary>
  /// Short-format
  /// </summary>
  public static short GetInteger16(short defValue, string value)
  {
    // Text outside the short range, such as "40000", returns defValue.
    short result;
    if (!short.TryParse(value, out result))
      result = defValue;
    return result;
  }

  /// <summary>
  /// Double-format
  /// </summary>
  public static double GetDouble(double defValue, string value)
  {
    // Before parsing, every comma and dot is turned into the current culture's currency decimal
    // separator. In a culture that uses a comma, "3.5" becomes "3,5" and parses to 3.5. In a
    // culture that uses a dot, "1,234.5" becomes "1.234.5", fails to parse and returns defValue.
    double result = defValue;
    if (string.IsNullOrEmpty(value))
      return result;

    NumberFormatInfo info = CultureInfo.CurrentCulture.NumberFormat;
    if (info.CurrencyDecimalSeparator == ".")
    {
      value = value.Replace(',', '.');
    }
    else
    {
      value = value.Replace('.', ',');
    }
    int groupSize = info.CurrencyGroupSizes.Length > 1 ? info.CurrencyGroupSizes[1] : info.CurrencyGroupSizes[0];
    string pattern =
      @"^\-?[0-9]{{1,{4}}}(\{0}[0-9]{{{2}}})*(\{0}[0-9]{{{3}}})*(\{1}[0-9]+)*$";
    Regex regex =
      new Regex(
        string.Format(pattern,
          (info.CurrencyGroupSeparator == " " ? "s" : info.CurrencyGroupSeparator),
          info.CurrencyDecimalSeparator, groupSize, info.CurrencyGroupSizes[0], 100),
        RegexOptions.Compiled | RegexOptions.CultureInvariant);

    if (!double.TryParse(value, NumberStyles.Any, CultureInfo.CurrentCulture, out result))
      result = defValue;
    return result;
  }

  #region ENUM AtributType
  public enum AtributType
  {
    Raion1 = 0,
    Raion2 = 1,
    Raion3 = 2,
    Extra = 3,
    Otoplenie = 4
  }
  #endregion

  #region ENUM WebVisits

  /// <summary>
  /// The member's number is what WebVisit stores in nType.
  /// </summary>
  public enum WebVisits
  {
    // Страница
    site = 0,
    // Обект
    offer = 1,
    // Търсене
    search = 2,
    topoffer = 3,
    statistika_ceni = 4,
    printpreview=5,
    book=6
  }
  #endregion


  /// <summary>
  /// Inserts one visit row. The id comes from the GenID generator, the date from the server's
  /// timestamp, and the time parts from this machine's clock. Any failure is rolled back and
  /// swallowed, so logging never interrupts the page.
  /// </summary>
  public static void WebVisit(string note, WebVisits type, string ip)
  {
    int hour = System.DateTime.Now.Hour;
    int minute = System.DateTime.Now.Minute;
    int sec = System.DateTime.Now.Second;

    SqlBag.Ctx.BeginTran(IsolationLevel.Unspecified);
    try
    {
      SqlQuery q = new SqlQuery();
      q.AddParameterString("@NOTE", note);
      q.AddParameterString("@IP", ip);
      string sql = @"insert into WebVisit " +
        @" (nID, dDateTime, nHour,  nMinute, nSec, nType,  szNote, SZIP ) " +
        @" values " +
        @" (Gen_ID(GenID,1), Current_TimeStamp, " + hour.ToString() + ", " + minute.ToString() + ", " + sec.ToString() + ", " + Convert.ToInt32(type).ToString() + ",  @NOTE,  @IP ) ";
      q.Exec(sql);
      SqlBag.Ctx.CommitTran();
    }
    catch
    {
      SqlBag.Ctx.RollbackTran();
    }
  }

  /// <summary>
  /// Builds a per-language column name: a language other than BG is appended to the base name. For
  /// example, "szName" with "EN" gives "szNameEN", while an empty lang or BG gives "szName".
  /// </summary>
  public static string GetField(string name, string lang)
  {
    string field = name;
    if (lang != string.Empty && lang != Lang.BG)
    {
      field = field + lang;
    }
    return field;
  }

  /// <summary>
  /// Returns a comma-separated list of the ids of Pic2 rows whose owning Landscape is in the group,
  /// ordered by Landscape.nOrder. Returns an empty string when there are none.
  /// </summary>
  public static string GetPics(int id_group)
  {
    SqlQuery q = new SqlQuery();
    string sql = "select p.nID from Pic2 p, Landscape L where P.nID_Owner = L.nID and L.nID_Group = " + id_group.ToString() + " order by L.nOrder";
    SqlDataSet ds = q.ExecDs(sql);
    string result = string.Empty;
    foreach (DataRow r in ds)
    {
      string id_pic = ((int)r["nID"]).ToString();
      
      if (result != string.Empty)
      {
        result = result + @"," + id_pic;
      }
      else
      {
        result = id_pic;
      }
    }
    return result;
  }

  public static class SessionVariable
  {
    public enum Variable
    {
      user
    }
  }

  public class PicSize
  {
    public const int Width = 850;
  }

  public static SqlDataSet GetPic(int id)
  {
    SqlQuery q = new SqlQuery();
    q.AddParameter("@id", id);
    string sql = "select nID from Pic2 where nID = @id";
    return q.ExecDs(sql);
  }

  /// <summary>
  /// Deletes from Pic by szUID. Returns true whenever the delete runs, even if no row matched; on
  /// an error it rolls back and returns false.
  /// </summary>
  public static bool DeletePic(string uid)
  {
    SqlBag.Ctx.BeginTran(IsolationLevel.Unspecified);
    bool return_result = false;
    try
    {
      SqlQuery q = new SqlQuery();
      q.AddParameterString("@UID", uid);
      q.Exec(@"delete from Pic where szUID = @UID");

      SqlBag.Ctx.CommitTran();
      return_result = true;
    }
    catch
    {
      SqlBag.Ctx.RollbackTran();
      return_result = false;
    }

    return return_result;
  }

  public static int Get_Next_ID()
  {
    return Get_Next_ID("GenID");
  }

  /// <summary>
  /// Advances the named generator by one and returns the new value. The generator yields a 64-bit
  /// value, so it is unboxed as long and then narrowed to int.
  /// </summary>
  public static int Get_Next_ID(string generator_name)
  {
    SqlQuery q = new SqlQuery();
    string sql = @"select Gen_ID(" + generator_name + ",1) as nID from rdb$database";
    SqlDataSet ds = q.ExecDs(sql);
    return (int)(long)ds["nID"];
  }

  /// <summary>
  /// The column name in field is written into the SQL text, while the id and raion type are bound
  /// as parameters. Returns 0 when no row matches.
  /// </summary>
  public static int GetID_for_Field_Raion(string field, int id, int TypeRaion)
  {
    int return_result = 0;

    SqlQuery q = new SqlQuery();
    q.AddParameter("@ID", id);
    q.AddParameter("@TYPERAION", TypeRaion);
    string sql = "select nID from Raion where " + field + " = @ID and nTypeRaion = @TYPERAION";
    SqlDataSet ds = q.ExecDs(sql);
    if (ds.RecordsCount > 0)
    {
      return_result = (int)ds["nID"];
    }
    else
    {
      return_result = 0;
    }

    return return_result;
  }
} // Nomekl
}
