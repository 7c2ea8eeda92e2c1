/*
 * Serves a stored picture as a JPEG response, found by the id query value and optionally resized
 * by w and h. Page_Load reads the bytes from Pic2, sends them unchanged when no size is asked for
 * or the asked width exceeds the picture's own, and otherwise hands them to WriteImage, which
 * decodes, redraws at the new size and re-encodes as JPEG. PicWidth decodes the same bytes only to
 * read the width. Each helper builds its own memory streams and closes them in a finally block.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Solnerel;
using System.Data;
using System.IO;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.Drawing.Imaging;

public class Site_pic : System.Web.UI.Page
{
    protected System.Web.UI.HtmlControls.HtmlForm formPic;

    protected void Page_Load(object sender, EventArgs e)
    {
        string id = Request["id"];
        string h = Request["h"];
        string w = Request["w"];

        // A missing or empty id becomes "0".
        if (id == "" || id == null)
        {
            id = "0";
        }

        int hh = Nomekl.GetInteger(0, h);
        int ww = Nomekl.GetInteger(0, w);

        System.Int64 nID = Convert.ToInt64(id);

        SqlQuery q = new SqlQuery();
        // The id goes in as a query parameter, not as part of the SQL text.
        q.AddParameter("@ID", Nomekl.GetInteger(0, id));

        string strSQL = "select bPic from Pic2 where NID = @ID";

        SqlDataSet ds = q.ExecDs(strSQL);

        // When no row matches, nothing is written and no content type is set, so the response is
        // empty.
        if (ds.Tables[0].Rows.Count > 0)
        {
            DataRow row = ds.Tables[0].Rows[0];

            byte[] ImageData = (byte[])row["bPic"];

            Response.ContentType = "image/jpeg";

            // && binds tighter than ||, so the stored bytes go out when both sizes are 0 or the
            // asked width is larger than the picture. Example: a 400-pixel-wide picture with w=600
            // is sent as stored; with w=200 it is resized.
            if (hh == 0 && ww == 0 || ww > this.PicWidth(ref ImageData))
            {
                Response.BinaryWrite(ImageData);
            }
            else
            {
                Response.BinaryWrite(this.WriteImage(ref ImageData, hh, ww));
            }
        }
    }

    /// <summary>
    /// Returns the decoded width in pixels; the bytes must be in a format System.Drawing can read,
    /// or FromStream throws.
    /// </summary>
    private int PicWidth(ref byte[] ImageData)
    {
        System.Drawing.Image photo = null;
        MemoryStream m = new MemoryStream();
        MemoryStream newStream = new MemoryStream();
        int r = 0;

        try
        {
            m.Write(ImageData, 0, ImageData.Length);
            photo = System.Drawing.Image.FromStream(m);
            r = photo.Width;
        }
        finally
        {
            newStream.Close();
            m.Close();

            if (photo != null)
                photo.Dispose();
        }

        return r;
    }

    /// <summary>
    /// Works out the target size, then draws the whole source scaled into a new bitmap of that size
    /// with high-quality bicubic settings and returns it as JPEG bytes.
    /// </summary>
    private byte[] WriteImage(ref byte[] ImageData, int imgHeight, int imgWidth)
    {
        byte[] ret = null;

        System.Drawing.Image photo = null;

        MemoryStream m = new MemoryStream();

        MemoryStream newStream = new MemoryStream();

        try
        {
            m.Write(ImageData, 0, ImageData.Length);
            photo = System.Drawing.Image.FromStream(m);

            int origWidth = photo.Width;
            int origHeight = photo.Height;

            int percWidth = 0;
            int percHeight = 0;

            // Picture smaller than the request in either dimension: the requested sizes are used,
            // and a zero one is derived from the other at the same ratio.
            if (origHeight < imgHeight || origWidth < imgWidth)
            {
                percHeight = imgHeight;
                percWidth = imgWidth;

                double perc = 0.0;

                if (percHeight == 0)
                {
                    perc = (double)percWidth / (double)origWidth;
                    percHeight = (int)(origHeight * perc);
                }

                if (percWidth == 0)
                {
                    perc = (double)percHeight / (double)origHeight;
                    percWidth = (int)(origWidth * perc);
                }
            }
            else
            {
                // Picture at least as large as the request: with both sizes given it is drawn into
                // exactly that box, so the aspect ratio can change; with one size 0 that one is
                // derived. Example: 800x600 with w=200, h=0 gives perc 0.25 and height 150, so
                // 200x150.
                percHeight = imgHeight;
                percWidth = imgWidth;

                if (imgWidth == 0 || imgHeight == 0)
                {
                    double perc = 0.0;
                    if (imgWidth > 0)
                    {
                        percWidth = imgWidth;
                        perc = (double)percWidth / (double)origWidth;
                        percHeight = (int)(origHeight * perc);
                    }
                    else
                    {
                        percHeight = imgHeight;
                        perc = (double)percHeight / (double)origHeight;
                        percWidth = (int)(origWidth * perc);
                    }
                }
            }

            // Bitmap needs width and height above 0; a derived size that truncates to 0 makes the
            // constructor throw.
            using (Bitmap bmPhoto = new Bitmap(percWidth, percHeight))
            using (Graphics grPhoto = Graphics.FromImage(bmPhoto))
            {
                grPhoto.SmoothingMode = SmoothingMode.HighQuality;
                grPhoto.InterpolationMode = InterpolationMode.HighQualityBicubic;
                grPhoto.PixelOffsetMode = PixelOffsetMode.HighQuality;

                Rectangle to = new System.Drawing.Rectangle(0, 0, percWidth, percHeight);

                grPhoto.DrawImage(photo, to, 0, 0, photo.Width, photo.Height, GraphicsUnit.Pixel);

                bmPhoto.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
               
                bmPhoto.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
               
                // Saved while bmPhoto is still open inside the using block, so the bytes are taken
                // before disposal.
                bmPhoto.Save(newStream, System.Drawing.Imaging.ImageFormat.Jpeg);

                ret = newStream.ToArray();
            }
        }
        finally
        {
            newStream.Close();
            m.Close();

            photo.Dispose();
        }

        return ret;
    }

    private byte[] WriteImageProportional(ref byte[] ImageData, int imgHeight, int imgWidth)
    {
        byte[] ret = null;

        System.Drawing.Image photo = null;

        MemoryStream m = new MemoryStream();

        MemoryStream newStream = new MemoryStream();

        try
        {
            m.Write(ImageData, 0, ImageData.Length);
            photo = System.Drawing.Image.FromStream(m);

            int origWidth = photo.Width;
            int origHeight = photo.Height;

            bool flagHeight = false;

            if (origHeight > 0 && origWidth > 0)
            {
                flagHeight = origHeight / origWidth > 0;
            }

            int percWidth = 0, percHeight = 0;
            double perc = 0.0;

            if (flagHeight && imgHeight > 0)
            {
                percHeight = imgHeight;
                perc = (double)percHeight / (double)origHeight;
                percWidth = (int)(origWidth * perc);
            }
            else
            {
                percWidth = imgWidth;
                perc = (double)percWidth / (double)origWidth;
                percHeight = (int)(origHeight * perc);
            }

            if (imgHeight > 0 && imgHeight < percHeight)
            {
                perc = (double)imgHeight / (double)percHeight;
                percHeight = imgHeight;
                percWidth = (int)(percWidth * perc);
            }

            if (imgWidth > 0 && imgWidth < percWidth)
            {
                perc = (double)imgWidth / (double)percWidth;
                percWidth = imgWidth;
                percHeight = (int)(percHeight * perc);
            }

            using (Bitmap bmPhoto = new Bitmap(percWidth, percHeight))
            using (Graphics grPhoto = Graphics.FromImage(bmPhoto))
            {
                grPhoto.SmoothingMode = SmoothingMode.HighQuality;
                grPhoto.InterpolationMode = InterpolationMode.HighQualityBicubic;
                grPhoto.PixelOffsetMode = PixelOffsetMode.HighQuality;

                Rectangle to = new System.Drawing.Rectangle(0, 0, percWidth, percHeight);

                grPhoto.DrawImage(photo, to, 0, 0, photo.Width, photo.Height, GraphicsUnit.Pixel);

                bmPhoto.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
                bmPhoto.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);
                bmPhoto.Save(newStream, System.Drawing.Imaging.ImageFormat.Jpeg);

                ret = newStream.ToArray();
            }
        }
        finally
        {
            newStream.Close();
            m.Close();

            photo.Dispose();
        }

        return ret;
    }
}
