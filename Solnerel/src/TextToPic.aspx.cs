/*
 * Draws a five-digit numeric code into a small GIF and keeps the same code in session under
 * SecCode, so a later form can compare what the user typed with TextToPicCode.Get. Every request
 * to the page makes a new code and replaces the earlier one.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Security.Cryptography;

namespace Solnerel
{
    public class TextToPicCode
    {
        /// <summary>
        /// Returns the code last stored for this session, or an empty string when no image has been
        /// requested yet; needs a current request with session state.
        /// </summary>
        public static string Get()
        {
            string txt = (string)HttpContext.Current.Session[TextToPic.SessionName];
            if (txt != null)
            {
                return txt;
            }
            return string.Empty;
        }
    }

    public class TextToPic : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        public static string SessionName = "SecCode";
        protected void Page_Load(object sender, EventArgs e)
        {
            //
            // Declare bitmap and graphic objects.
            //
            using (Bitmap objBmp = new Bitmap(60, 25))
            using (Graphics objGraphics = Graphics.FromImage(objBmp))
            {
                //
                // Create the image background
                //
                objGraphics.Clear(Color.Navy);

                objGraphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

                //
                // Draw a line across the middle of the image.
                //
                using (Pen linePen = new Pen(Color.White))
                    objGraphics.DrawLine(linePen, 5, objBmp.Height / 2, objBmp.Width - 5, objBmp.Height / 2);

                using (Font objFont = new Font("Arial", 12, FontStyle.Bold))
                {
                    string randomStr = "";
                    int[] myIntArray = new int[5];

                    //
                    // Build a random numeric code.
                    //
                    using (RandomNumberGenerator autoRand = RandomNumberGenerator.Create())
                    {
                        byte[] buffer = new byte[1];
                        int x;
                        for (x = 0; x < 5; x++)
                        {
                            do
                            {
                                autoRand.GetBytes(buffer);
                            }
                            while (buffer[0] >= 252);

                            myIntArray[x] = buffer[0] % 9;
                            randomStr += (myIntArray[x].ToString());
                        }
                    }

                    // Session.Add replaces any earlier code, so only the most recently served
                    // image matches.
                    Session.Add(TextToPic.SessionName, randomStr);

                    //
                    // Draw the text onto the image.
                    //
                    objGraphics.DrawString(randomStr, objFont, Brushes.White, 3, 3);

                    //
                    // Send the image to the browser.
                    //
                    Response.ContentType = "image/GIF";
                    // Written while the bitmap is still open inside its using block.
                    objBmp.Save(Response.OutputStream, ImageFormat.Gif);
                }
            }
        }
    }
}
