/*
 * Wraps a file upload as a picture attached to an owner id. The owning page calls Save after
 * storing its own record, and only a posted file with a name is stored.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Solnerel;

public partial class user_controls_ucAddPic : System.Web.UI.UserControl
{
    public int MaxPicCount
    {
        get { return m_max_count; }
        set { m_max_count = value; }
    }
    private int m_max_count = 999;
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Returns false when no file was posted or its name is empty. Otherwise it returns Pic2.Save's
    /// result, with the file linked to id_owner and an empty description.
    /// </summary>
    public bool Save(int id_owner)
    {
        bool ret = false;
        if (txtFile.PostedFile != null)
            if (txtFile.PostedFile.FileName != string.Empty)
            {
                Pic2 pic = new Pic2();
                pic.nID_OWNER = id_owner;
                pic.FilePic = txtFile.PostedFile;
                pic.SZDESC = string.Empty;
                ret = pic.Save();
            }
        return ret;
    }
}
