/*
 * Shows the offers a visitor has noted, lets them remove one, and e-mails links to the noted
 * offers. Execute adds a filter to Property's base query: a logged-in user's notes come from
 * USERSITE_NOTEOFFERS, a guest's from the ids kept in the session. Get_Data binds the result and
 * sets the count message. The public helpers are called from the list's item template to format
 * pictures, prices and colors.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Drawing;

namespace Solnerel
{
    public class SelectedProperties : System.Web.UI.Page
    {
        protected Label lblInfo;
        protected DataList dlData;
        protected Label lblSendToMail;
        protected Label lblNoted;
        protected TextBox txtNote;
        protected Label lblMail;
        protected TextBox txtSendToMail;
        protected LinkButton btnSendToMail;
        protected Label lblRes;

        /// <summary>
        /// Data is bound only on the first request. The ItemCommand handler is attached on every
        /// request because a handler added in code does not persist between requests; without it,
        /// Remove clicks on a postback would not reach dlData_ItemCommand.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                Get_Data();
            }
            dlData.ItemCommand += new DataListCommandEventHandler(dlData_ItemCommand);
        }

        /// <summary>
        /// Links are built from the session note list and joined with &lt;br&gt;. The note text is
        /// HTML-encoded because the body is sent as HTML, and Send(true) also appends a
        /// transliterated copy.
        /// </summary>
        protected void btnSendToMail_Click(object sender, EventArgs e)
        {
            lblRes.Text = string.Empty;
            if (SendMail.ValidMail(txtSendToMail.Text))
            {
                string links = string.Empty;
                List<string> list = Nomekl.AddToNote.List(Session);
                foreach (string s in list)
                {
                    if (links != string.Empty)
                    {
                        links = links + "<br>" + Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.DefaultSite) + "/Offer.aspx?id=" + s;
                    }
                    else
                    {
                        links = Nomekl.GetSetting.Get(Nomekl.GetSetting.Settings.DefaultSite) + "/Offer.aspx?id=" + s;
                    }
                }

                SendMail m = new SendMail();
                m.SendTo(txtSendToMail.Text);
                m.Message = HttpUtility.HtmlEncode(txtNote.Text) + "<br><br>" + links;

                if (m.Send(true))
                {
                    lblRes.Text = "Офертите бяха изпратени успешно!";
                }
                else
                {
                    lblRes.Text = "Грешка при изпращане!";
                }
            }
            else
            {
                lblRes.Text = "Невалиден мейл адрес!";
            }
        }

        /// <summary>
        /// The row's data key is the offer id; after removal the list is rebound so the count
        /// message updates.
        /// </summary>
        private void dlData_ItemCommand(object source, DataListCommandEventArgs e)
        {
            int index = e.Item.ItemIndex;
            int id = (int)dlData.DataKeys[index];

            if (e.CommandName == "Remove")
            {
                Nomekl.AddToNote.Remove(id, Session);
                Get_Data();
            }
        }

        /// <summary>
        /// Page colors are loaded once per session and cached there. Entries 6 and 14 supply the
        /// colors passed into the base query, so the list needs at least 15 entries.
        /// </summary>
        private SqlDataSet Execute()
        {
            if (Session[MainPageColor.SessionName] == null)
            {
                List<MainPageColor> list = MainPageColor.MainPageColorList();
                Session.Add(MainPageColor.SessionName, list);
            }
            List<MainPageColor> colors = (List<MainPageColor>)Session[MainPageColor.SessionName];
            string bgr = colors[6].ColorBackGr;
            string font = colors[6].ColorFont;
            string bgr2 = colors[14].ColorBackGr;

            SqlQuery q = new SqlQuery();
            string sql = Property.SQL_Base(bgr, font, bgr2, Property.PropertyStatus.Active);

            UserSite us = UserSite.SessionUser(Session);
            if (us.nID > 0)
            {
                sql = sql + " and P.nID in (select nID_Offer from USERSITE_NOTEOFFERS where nID_UserSite = " + us.nID.ToString() + ")";
            }
            else
            {
                // Non-numeric session entries are skipped, so only integers reach the SQL text.
                List<string> note_ids = new List<string>();
                foreach (string s in Nomekl.AddToNote.List(Session))
                {
                    int note_id;
                    if (int.TryParse(s, out note_id))
                    {
                        note_ids.Add(note_id.ToString());
                    }
                }
                string ids = Nomekl.ConvertListToString(note_ids);
                if (ids != string.Empty)
                {
                    sql = sql + " and P.nID in (" + ids + ")";
                }
                else
                {
                    // With no noted ids the filter becomes "in (0)", which keeps the query valid
                    // while matching only an offer id of 0.
                    sql = sql + " and P.nID in (0)";
                }
            }

            return q.ExecDs(sql);
        }

        private void Get_Data()
        {
            SqlDataSet ds = Execute();
            dlData.DataSource = ds;
            dlData.DataBind();

            // Picks singular, empty or plural wording by record count.
            switch (ds.RecordsCount)
            {
                case 1:
                    lblInfo.Text = "Добавили сте 1 оферта във вашия бележник!";
                    break;

                case 0:
                    lblInfo.Text = "Нямате добавени оферти в бележника си!";
                    break;

                default:
                    lblInfo.Text = "Добавили сте " + ds.RecordsCount.ToString() + " оферти във вашия бележник!";
                    break;
            }
        }

        #region public methods

        public string FormatURL(object id, object w)
        {
            return "../pic.aspx?id=" + id.ToString() + "&w=" + w.ToString();
        }

        public string GetTextWithPrefix(object prefix, object text)
        {
            if (text.ToString() != string.Empty)
            {
                return prefix.ToString() + text.ToString();
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Values that do not parse become 0. The space in the pattern is a literal separator, so
        /// 125000 gives "125 000.00".
        /// </summary>
        public string FormatPrice(object value)
        {
            return Nomekl.GetDouble(0, value.ToString()).ToString("### ###.00");
        }


        /// <summary>
        /// Builds one 30x33 thumbnail tag per picture id, separated by &amp;nbsp;; a null value
        /// gives an empty string.
        /// </summary>
        public string CreatePics(object pics)
        {
            string result = string.Empty;

            if (pics != null)
            {
                ListItemCollection list = Nomekl.ConvertStringToList(pics.ToString());
                foreach (ListItem li in list)
                {
                    if (result == string.Empty)
                    {
                        result = result + @"<img src=""../pic.aspx?id=" + li.Value + @"&w=30&h=33"" border=""1"" />";
                    }
                    else
                    {
                        result = result + @"&nbsp;<img src=""../pic.aspx?id=" + li.Value + @"&w=30&h=33"" border=""1"" />";
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Turns a color name from the data into a Color through Color.FromName; GetFontColor does
        /// the same.
        /// </summary>
        public Color GetBackGrColor(object color)
        {
            return Color.FromName(color.ToString());
        }

        public Color GetFontColor(object color)
        {
            return Color.FromName(color.ToString());
        }

        public string JSDisplayOffer(object id)
        {
            return "Offer.aspx?id=" + id.ToString();
        }
        #endregion
    }
}
