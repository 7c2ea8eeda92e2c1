/*
 * Lists saved searches in a DataList. With ?id= it shows that one search; otherwise it shows the
 * session user's searches. The row colours come from entry 6 of the main-page colour list, which
 * is cached in session. A "Del" row command deletes the search and rebinds the list.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Solnerel
{
    public partial class MySearch : System.Web.UI.Page
    {
        private int Id_Search
        {
            get { return Nomekl.GetInteger(0, Request["id"]); }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                LoadData();
            }
            // Attached on every request, postbacks included, because the row command is raised on
            // a postback after Load has run.
            dlData.ItemCommand += new DataListCommandEventHandler(dlData_ItemCommand);
        }

        
        void dlData_ItemCommand(object source, DataListCommandEventArgs e)
        {
            // DataKeys holds the bound record ids in item order, so the clicked row's index gives
            // its search id.
            int id = (int)dlData.DataKeys[e.Item.ItemIndex];
            if (e.CommandName == "Del")
            {
                // A search opened by its number (?id=) may be another user's: only its owner deletes it.
                if (new SearchBN(id).nID_UserSite == UserSite.SessionUser(Session).nID)
                    SearchBN.Delete(id);
                LoadData();
            }
        }

        private void LoadData()
        {
          // The colour list is read once per session and then reused; index 6 requires at least
          // seven entries.
          if (Session[MainPageColor.SessionName] == null)
          {
              List<MainPageColor> colors = MainPageColor.MainPageColorList();
              Session.Add(MainPageColor.SessionName, colors);
          }
          List<MainPageColor> _colors = (List<MainPageColor>)Session[MainPageColor.SessionName];
          string for_background = _colors[6].ColorBackGr;
          string for_font = _colors[6].ColorFont;
             
             if (Id_Search > 0)
            {
                dlData.DataSource = SearchBN.Search(Id_Search, for_background, for_font);
                dlData.DataBind();
            }
            else
            {
                UserSite US = UserSite.SessionUser(Session);
                dlData.DataSource = SearchBN.UserSearch(0, US.nID, for_background, for_font);
                dlData.DataBind();
            }
        }

        public System.Drawing.Color GetBackGrColor(object color)
        {
          // Color.FromName does not fail on an unknown name; it returns a colour whose ARGB value
          // is zero.
          return System.Drawing.Color.FromName(color.ToString());
        }

        public System.Drawing.Color GetFontColor(object color)
        {
            return System.Drawing.Color.FromName(color.ToString());
        }
    }
}
