/*
 * Wraps a MailMessage with an HTML body and collects recipients, text and attachments before Send
 * delivers it over SMTP. Send reads the server, port, SSL flag, credentials and sender address
 * from the site settings and fills a subject when none is set. On failure Send logs the error and
 * returns false. The UploadFile overloads attach either a posted file, first copied to a local
 * folder, or a file already on disk.
 */
using System;
using System.Text;
using System.Net.Mail;
using System.Web.UI.WebControls;

namespace Solnerel
{
    public class SendMail
    {
        #region Constructors


        MailMessage m_mail = new MailMessage();

        public SendMail()
        {
            m_mail.IsBodyHtml = true;
        }

        #endregion

        #region public


        /// <summary>
        /// The string is split by Nomekl.ConvertStringToList, and each item's text becomes one
        /// recipient; a malformed address throws from MailAddress.
        /// </summary>
        public void SendTo(string send_to)
        {
            ListItemCollection col = Nomekl.ConvertStringToList(send_to);

            foreach (ListItem li in col)
            {
                m_mail.To.Add(new MailAddress(li.Text));
            }
        }

        public void SendFrom(string send_from)
        {
            m_mail.From = new MailAddress(send_from);
        }

        public void CopyTo(string copy_to)
        {
            m_mail.CC.Add(copy_to);
        }

        public string Message
        {
            get
            {
                return m_mail.Body;
            }

            set
            {
                m_mail.Body = value;
            }
        }

        public string Subject
        {
            get
            {
                return m_mail.Subject;
            }

            set
            {
                m_mail.Subject = value;
            }
        }

        /// <summary>
        /// With TranslateToLat, the Latin transliteration of the current body is appended after it.
        /// The sender is always the configured smtp_mail address, and the body goes out as code
        /// page 65001 (UTF-8), the last encoding set.
        /// </summary>
        public bool Send(bool TranslateToLat)
        {
            if (TranslateToLat)
            {
                m_mail.Body = m_mail.Body + "<br><br> syshtia text na latinica: <br>" + CyrToLat.Translate_CyrToLat(m_mail.Body);
            }
            m_mail.BodyEncoding = System.Text.Encoding.GetEncoding(21866);

            MailAddress map = new MailAddress(Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.smtp_mail),Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.smtp_mail));
            m_mail.From = map;

            SmtpClient sc = new SmtpClient(Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.smtp));
            // SSL is turned on only when the setting is exactly "true".
            if (Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.smtp_use_SSL) == "true")
            {
                sc.EnableSsl = true;
            }

            m_mail.BodyEncoding = System.Text.Encoding.GetEncoding(65001);
            // Falls back to port 25 when the setting is not an integer.
            sc.Port = Nomekl.GetInteger(25, Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.smtp_port));

            sc.Credentials = new System.Net.NetworkCredential(Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.smtp_user), Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.smtp_pass));
            // The timeout is in milliseconds, so this is 500 seconds.
            sc.Timeout = 500000;

            if (string.IsNullOrEmpty(m_mail.Subject))  //защита за спам
            {
                m_mail.Subject = "syobshtenie ot portal.example";
            }

            bool result = false;
            try
            {
                sc.Send(m_mail);
                result = true;
            }
            catch (Exception e)
            {
                result = false;
                Logs.LogInfo("грешка при изпращане на email:" + e.Message);
            }
            // The attached files are released once the message has gone.
            m_mail.Attachments.Dispose();
            return result;
        }

        public string UploadFile(System.Web.UI.HtmlControls.HtmlInputFile file)
        {
            string error = string.Empty;
            return UploadFile(ref error, file);
        }

        /// <summary>
        /// Saves the posted file under its own name in c:\temp, attaches it and returns that path.
        /// Returns an empty string when no file was posted, and puts any exception message in
        /// error.
        /// </summary>
        public string UploadFile(ref string error, System.Web.UI.HtmlControls.HtmlInputFile file)
        {
            string filename = file.PostedFile.FileName;
            string shortname = System.IO.Path.GetFileName(filename);
            string dest_filename = string.Empty;
            if (shortname != string.Empty)
            {

                dest_filename = @"c:\temp\" + shortname;
                try
                {
                    file.PostedFile.SaveAs(dest_filename);

                    Attachment a = new Attachment(dest_filename);
                    m_mail.Attachments.Add(a);
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
            }
            return dest_filename;
        }

        /// <summary>
        /// Attaches a file already on disk; failures are ignored, and the name is returned either
        /// way.
        /// </summary>
        public string UploadFile(string filename)
        {
            try
            {
                Attachment a = new Attachment(filename);
                m_mail.Attachments.Add(a);
            }
            catch (Exception)
            {

            }
            return filename;
        }



        /// <summary>
        /// The local part is either dot-separated runs without spaces or special characters, or a
        /// quoted string. The domain is a bracketed four-number literal or dot-separated labels
        /// ending in at least two letters, so a domain without a dot fails.
        /// </summary>
        public static bool ValidMail(string mail)
        {
            string pattern = @"^(([^<>()[\]\\.,;:\s@\""]+(\.[^<>()[\]\\.,;:\s@\""]+)*)|(\"".+\""))@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\])|(([a-zA-Z\-0-9]+\.)+[a-zA-Z]{2,}))$";
            System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(pattern);
            
            return re.IsMatch(mail);
        }

        #endregion
    }
}
