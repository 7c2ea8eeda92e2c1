/*
 * Serves a picture as a GIF. Pic2.GetPic builds a bitmap from the request, which is encoded into
 * memory, disposed, and written out with a no-cache header and its exact length. Response.End runs
 * in both cases, so a null bitmap yields an empty response.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Solnerel
{
	public partial class Pic : System.Web.UI.Page
	{
        protected void Page_Load(object sender, EventArgs e)
        {
            System.Drawing.Bitmap bmp = Solnerel.Pic2.GetPic(Request);
            if (bmp != null)
            {
                System.IO.MemoryStream stream = new System.IO.MemoryStream();

                bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Gif);

                bmp.Dispose();

                Response.ClearContent();
                Response.CacheControl = "no-cache";
                Response.ContentType = "image/gif";
                Response.Buffer = true;
                Response.AddHeader("content-length", stream.Length.ToString());
                Response.BinaryWrite(stream.ToArray());
                Response.Flush();
            }

            Response.End();
        }
    }
}
