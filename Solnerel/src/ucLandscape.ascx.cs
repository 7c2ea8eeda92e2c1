/*
 * Shows a group's landscape pictures: setting ID_Group binds the DataList to
 * Landscape.LandscapeList with "BG" and 6.
 */
using System;
using System.Data.SqlClient;

namespace Solnerel
{
   public partial class ucLandscape : System.Web.UI.UserControl
   {
       protected void Page_Load(object sender, EventArgs e)
       {

       }

       public string FormatURL(object id, object w, object h)
       {
           return "../pic.aspx?id=" + id.ToString() + "&w=" + w.ToString() + "&h=" + h.ToString();
       }
       
       public string FormatURL2(object pic, object group)
       {
           // Builds a javascript: link that calls DisplayPic with the group and the picture id.
           return "javascript:DisplayPic('" + group.ToString() + "'," + pic.ToString() + ")";
       }

       public int ID_Group
       {
           set
           {
               dlData.DataSource = Landscape.LandscapeList(value, "BG", 6);
               dlData.DataBind();
           }
       }
   }
}
