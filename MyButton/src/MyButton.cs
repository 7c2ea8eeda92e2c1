/*
 * Each of the five controls wraps its base control's own output in a one-row table with zero
 * padding and spacing. The row holds a left end-cap image cell, then a middle cell tiled with a
 * body background image that holds the base output, then a right end-cap image cell. Each class's
 * MakeImgPath builds the image URLs from a fixed relative folder and a file name, and some names
 * change with a Type or TypePanel setting. The menu and panel classes take a WidthTotal string,
 * strip "px", store it minus their end-cap widths in Width, and Render writes that value back as
 * the middle cell's width. Attributes queued on HtmlTextWriter attach to the next tag that is
 * opened, so each group of AddAttribute and AddStyleAttribute calls must come directly before the
 * RenderBeginTag it belongs to.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace MyButton
{
    public class BasicLinkButton : LinkButton
    {
        /// <summary>
        /// Relative folder, with its trailing slash, that MakeImgPath puts in front of every image
        /// name in this class, including the Glyph value.
        /// </summary>
        private const string ImgRoot = "siteimgs/btn/";
        private const string EnabledLeftImage = "left.gif";
        private const string EnabledRightImage = "right.gif";
        private const string EnabledBodyImage = "middle.gif";
        /// <summary>
        /// Pixel width of each end-cap image; Render subtracts it twice from Width to size the
        /// middle cell.
        /// </summary>
        private const int m_width_left_right = 15;

        /// <summary>
        /// Optional image file name under ImgRoot; when it is null or empty, no glyph cell or
        /// spacer is rendered.
        /// </summary>
        private string glyph;
        private string m_test = string.Empty;
        /// <summary>
        /// Written as the align attribute of the caption cell with no validation, so any string
        /// passes straight into the HTML.
        /// </summary>
        private string m_align = "center";

        public string Align
        {
            get { return m_align; }
            set { m_align = value; }
        }
        public BasicLinkButton()
        {

        }

        /// <summary>
        /// Keeps its own copy and also pushes the value into the inherited Text, so setting Test
        /// changes the rendered caption; setting Text directly leaves Test unchanged.
        /// </summary>
        public string Test
        {
            get { return m_test; }
            set
            {
                m_test = value;
                this.Text = value;
            }
        }

        /// <summary>
        /// Opens table and tr, then writes the cells in order: left cap, optional glyph with a
        /// spacer, caption, right cap. The two final RenderEndTag calls close tr and table, so
        /// every begin tag added in between must have its matching end.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);

            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.AddAttribute(HtmlTextWriterAttribute.Src, LeftImage);
            writer.RenderBeginTag(HtmlTextWriterTag.Img);
            writer.RenderEndTag();
            writer.RenderEndTag();

            // The background is queued before the td is opened so that it lands on the glyph cell,
            // and the img src is ImgRoot plus Glyph, e.g. "save.gif" gives
            // "siteimgs/btn/save.gif".
            if ((Glyph != null) && (Glyph.Length > 0))
            {
                AddBgAttr(writer);
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                writer.AddAttribute(HtmlTextWriterAttribute.Src, MakeImgPath(Glyph));
                writer.RenderBeginTag(HtmlTextWriterTag.Img);
                writer.RenderEndTag();
                writer.RenderEndTag();
                // Adds a 10px filler cell between the glyph and the caption.
                WriteSpacing(writer, 10);
            }
            


            // The middle cell gets the control's Width minus both 15px end caps, e.g. Width 120
            // gives 90. Width.Value is a double, and Convert.ToInt32 rounds it to the nearest
            // integer, with halves going to the even number. Without a pixel Width the cell is
            // left to size itself.
            int width = Convert.ToInt32(this.Width.Value) - (m_width_left_right*2);

            // The background, align, valign and optional width queued here all attach to the
            // caption td opened below.
            AddBgAttr(writer);
            writer.AddAttribute(HtmlTextWriterAttribute.Align, m_align);
            writer.AddAttribute(HtmlTextWriterAttribute.Valign, "middle");
            // Only a pixel Width is copied. A percentage Width, or no Width, leaves the cell
            // without a width attribute, even though width was still computed above (an empty
            // Width gives 0 - 30 = -30, which is never written).
            if (!this.Width.IsEmpty && this.Width.Type == UnitType.Pixel)
                writer.AddAttribute(HtmlTextWriterAttribute.Width, width.ToString());

            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            // Queued after the td is opened, so it goes on the next tag begun, which is the link's
            // own element written by base.Render; a disabled control gets
            // "button_caption_disabled".
            writer.AddAttribute(HtmlTextWriterAttribute.Class, this.Enabled ? "button_caption" : "button_caption_disabled");
            base.Render(writer);
            writer.RenderEndTag();

            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.AddAttribute(HtmlTextWriterAttribute.Src, RightImage);
            writer.RenderBeginTag(HtmlTextWriterTag.Img);
            writer.RenderEndTag();
            writer.RenderEndTag();


            
            writer.RenderEndTag();
            writer.RenderEndTag();
        }

        /// <summary>
        /// Writes a filler cell of the given pixel width that holds a non-breaking space so it
        /// keeps its width, tiled with the body background to match the caption cell.
        /// </summary>
        private void WriteSpacing(HtmlTextWriter writer, int width)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Width, width.ToString() + "px");
            AddBgAttr(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.Write("&nbsp;");
            writer.RenderEndTag();
        }

        /// <summary>
        /// Only queues a style, which takes effect on whichever tag is begun next, so call it
        /// directly before the RenderBeginTag it is meant for.
        /// </summary>
        protected void AddBgAttr(HtmlTextWriter writer)
        {
            writer.AddStyleAttribute("BACKGROUND-IMAGE", String.Format("url({0})", BodyImage));
        }

        /// <summary>
        /// Plain concatenation that adds no separator or extension, so names must carry their own
        /// extension.
        /// </summary>
        protected string MakeImgPath(string image)
        {
            return String.Concat(ImgRoot, image);
        }
               

        /// <summary>
        /// Gives "siteimgs/btn/left.gif"; the end caps and body are the same whether or not the
        /// control is enabled, and only the caption class changes.
        /// </summary>
        protected string LeftImage
        {
            get { return MakeImgPath(EnabledLeftImage); }
        }


        protected string RightImage
        {
            get { return MakeImgPath(EnabledRightImage); }
        }

        protected string BodyImage
        {
            get { return MakeImgPath(EnabledBodyImage); }
        }
 

        public string Glyph
        {
            get { return glyph; }
            set { glyph = value; }
        }
        
        
    }


    public class SmallMenu : LinkButton
    {
        /// <summary>
        /// MakeImgPath appends the name and ".png" to this folder, so LeftImage becomes
        /// "siteimgs/LeftMenu/left1.png".
        /// </summary>
        private const string ImgRoot = "siteimgs/LeftMenu/";
        private const string m_LeftImage = "left1";
        private const string m_RightImage = "right1";
        private const string m_BodyImage = "middle1";
        private const string m_ext = ".png";

        /// <summary>
        /// Width of each end cap; WidthTotal subtracts it twice.
        /// </summary>
        private const int m_width_left_image = 5;
        private const int m_width_spacing = 5;

        private string glyph;
        
        public SmallMenu()
        {
            
        }
        /// <summary>
        /// The setter strips "px", parses the rest as an integer and stores the total minus both
        /// caps in Width: "120px" gives 110. Any other unit or text makes Convert.ToInt32 throw
        /// FormatException, and a null value fails on Replace. The getter returns Width.ToString(),
        /// e.g. "110px", not the original total.
        /// </summary>
        public string WidthTotal
        {
            get { return this.Width.ToString(); }
            set
            {
                value = value.Replace("px", string.Empty);
                int width = Convert.ToInt32(value);
                this.Width = width - (m_width_left_image * 2);
            }
        }

        /// <summary>
        /// Same three-cell layout as BasicLinkButton but with no glyph; the middle cell is always
        /// left-aligned.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);

            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.AddAttribute(HtmlTextWriterAttribute.Src, LeftImage);
            writer.RenderBeginTag(HtmlTextWriterTag.Img);
            writer.RenderEndTag();
            writer.RenderEndTag();


            writer.AddStyleAttribute("BACKGROUND-IMAGE", String.Format("url({0})", BodyImage));
            writer.AddAttribute(HtmlTextWriterAttribute.Align, "Left");
            writer.AddAttribute(HtmlTextWriterAttribute.Valign, "middle");
            // Writes the reduced Width back as the cell width, e.g. "110px"; if Width was never
            // set, Unit.Empty gives an empty string.
            writer.AddAttribute(HtmlTextWriterAttribute.Width, WidthTotal);

            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            base.Render(writer);
            writer.RenderEndTag();

            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.AddAttribute(HtmlTextWriterAttribute.Src, RightImage);
            writer.RenderBeginTag(HtmlTextWriterTag.Img);
            writer.RenderEndTag();
            writer.RenderEndTag();



            writer.RenderEndTag();
            writer.RenderEndTag();
        }

        /// <summary>
        /// Same filler-cell helper as in BasicLinkButton, tiled with this control's png body image.
        /// </summary>
        private void WriteSpacing(HtmlTextWriter writer, int width)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Width, width.ToString() + "px");
            AddBgAttr(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.Write("&nbsp;");
            writer.RenderEndTag();
        }

        protected void AddBgAttr(HtmlTextWriter writer)
        {
            writer.AddStyleAttribute("BACKGROUND-IMAGE", String.Format("url({0})", BodyImage));
        }

        /// <summary>
        /// For example "middle1" becomes "siteimgs/LeftMenu/middle1.png".
        /// </summary>
        protected string MakeImgPath(string image)
        {
            return String.Concat(ImgRoot, image, m_ext);
        }

        protected string LeftImage
        {
            get { return MakeImgPath(m_LeftImage); }
        }
        
        
        protected string RightImage
        {
            get { return MakeImgPath(m_RightImage); }
        }

        protected string BodyImage
        {
            get { return MakeImgPath(m_BodyImage); }
        }

        public string Glyph
        {
            get { return glyph; }
            set { glyph = value; }
        }


    }


    public class BasicMenu : LinkButton
    {
        /// <summary>
        /// MakeImgPath builds each name from this folder, the base name, the Type number and
        /// ".png".
        /// </summary>
        private const string ImgRoot = "siteimgs/MainMenu/";
        private const string m_LeftImage = "left";
        private const string m_RightImage = "right";
        private const string m_BodyImage = "middle";
        private const string m_ext= ".png";
        
        /// <summary>
        /// The left and right caps differ (6px and 5px), so WidthTotal subtracts 11 in total.
        /// </summary>
        private const int m_width_left_image = 6;
        private const int m_width_right_image = 5;
        private const int m_width_spacing = 10;

        private string glyph;
        /// <summary>
        /// Defaults to 1 and is appended to every image name to choose an image set; Type 3 uses
        /// left3.png, right3.png and middle3.png. It is not range-checked, so any int is appended
        /// as written, a negative one with its minus sign.
        /// </summary>
        private int m_type = 1;
        private string m_align = "center";


        public BasicMenu()
        {
            
        }
        /// <summary>
        /// "200px" gives 200 - 6 - 5 = 189, which is stored as Width and read back as "189px".
        /// </summary>
        public string WidthTotal
        {
            get { return this.Width.ToString(); }
            set
            {
                value = value.Replace("px",string.Empty);
                int width = Convert.ToInt32(value);
                this.Width = width - m_width_left_image -m_width_right_image;
            }
        }

        public int Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public string Align
        {
            get { return m_align; }
            set { m_align = value; }
        }

        /// <summary>
        /// Identical to SmallMenu's layout except that the caption cell takes its alignment from
        /// Align.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);

            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.AddAttribute(HtmlTextWriterAttribute.Src, LeftImage);
            writer.RenderBeginTag(HtmlTextWriterTag.Img);
            writer.RenderEndTag();
            writer.RenderEndTag();


            writer.AddStyleAttribute("BACKGROUND-IMAGE", String.Format("url({0})", BodyImage));
            writer.AddAttribute(HtmlTextWriterAttribute.Align, Align);
            writer.AddAttribute(HtmlTextWriterAttribute.Valign, "middle");
            writer.AddAttribute(HtmlTextWriterAttribute.Width, WidthTotal);

            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            base.Render(writer);
            writer.RenderEndTag();

            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.AddAttribute(HtmlTextWriterAttribute.Src, RightImage);
            writer.RenderBeginTag(HtmlTextWriterTag.Img);
            writer.RenderEndTag();
            writer.RenderEndTag();



            writer.RenderEndTag();
            writer.RenderEndTag();
        }

        private void WriteSpacing(HtmlTextWriter writer, int width)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Width, width.ToString() + "px");
            AddBgAttr(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.Write("&nbsp;");
            writer.RenderEndTag(); 
        }

        protected void AddBgAttr(HtmlTextWriter writer)
        {
            writer.AddStyleAttribute("BACKGROUND-IMAGE", String.Format("url({0})", BodyImage));
        }

        /// <summary>
        /// The concatenation turns Type into its decimal text: Type 2 with "left" gives
        /// "siteimgs/MainMenu/left2.png". MakeImgPath reads Type on every call, so changing Type
        /// before Render switches all three images together.
        /// </summary>
        protected string MakeImgPath(string image)
        {
            return ImgRoot + image + Type + m_ext;
        }

        protected string LeftImage
        {
            get { return MakeImgPath(m_LeftImage); }
        }


        protected string RightImage
        {
            get { return MakeImgPath(m_RightImage); }
        }

        protected string BodyImage
        {
            get { return MakeImgPath(m_BodyImage); }
        }

        public string Glyph
        {
            get { return glyph; }
            set { glyph = value; }
        }
        
        
    }

    public class BasicMenuHyperLink : HyperLink
    {

        /// <summary>
        /// This folder holds two fixed image sets: the jpg names for Type 1 and the capitalised gif
        /// names for any other Type.
        /// </summary>
        private const string ImgRoot = "siteimgs/menu/";
        private const string m_LeftImage = "left.jpg";
        private const string m_RightImage = "right.jpg";
        private const string m_BodyImage = "middle.jpg";
        
        private const string m_LeftImage2 = "Left2.gif";
        private const string m_RightImage2 = "Right2.gif";
        private const string m_BodyImage2 = "Middle2.gif";


        /// <summary>
        /// 20px each, so WidthTotal subtracts 40: "200px" gives a Width of 160.
        /// </summary>
        private const int m_width_left_image = 20;
        private const int m_width_right_image = 20;
        private const int m_width_spacing = 10;

        private string glyph;
        /// <summary>
        /// Only 1 selects the jpg set; 0, 2 or any other value selects the gif set.
        /// </summary>
        private int m_type = 1;
        private string m_align = "center";


        public BasicMenuHyperLink()
        {
            
        }
        public string WidthTotal
        {
            get { return this.Width.ToString(); }
            set
            {
                value = value.Replace("px",string.Empty);
                int width = Convert.ToInt32(value);
                this.Width = width - m_width_left_image -m_width_right_image;
            }
        }

        public int Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public string Align
        {
            get { return m_align; }
            set { m_align = value; }
        }

        /// <summary>
        /// Same table layout as BasicMenu, with base.Render writing the hyperlink itself inside the
        /// middle cell.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);

            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.AddAttribute(HtmlTextWriterAttribute.Src, LeftImage);
            writer.RenderBeginTag(HtmlTextWriterTag.Img);
            writer.RenderEndTag();
            writer.RenderEndTag();


            writer.AddStyleAttribute("BACKGROUND-IMAGE", String.Format("url({0})", BodyImage));
            writer.AddAttribute(HtmlTextWriterAttribute.Align, Align);
            writer.AddAttribute(HtmlTextWriterAttribute.Valign,"middle");
            writer.AddAttribute(HtmlTextWriterAttribute.Width, WidthTotal);

            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            base.Render(writer);
            writer.RenderEndTag();

            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.AddAttribute(HtmlTextWriterAttribute.Src, RightImage);
            writer.RenderBeginTag(HtmlTextWriterTag.Img);
            writer.RenderEndTag();
            writer.RenderEndTag();



            writer.RenderEndTag();
            writer.RenderEndTag();
        }

        private void WriteSpacing(HtmlTextWriter writer, int width)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Width, width.ToString() + "px");
            AddBgAttr(writer);
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.Write("&nbsp;");
            writer.RenderEndTag(); 
        }

        protected void AddBgAttr(HtmlTextWriter writer)
        {
            writer.AddStyleAttribute("BACKGROUND-IMAGE", String.Format("url({0})", BodyImage));
        }

        protected string MakeImgPath(string image)
        {
            return String.Concat(ImgRoot, image);
        }

        /// <summary>
        /// Each of the three image properties tests m_type on its own, but they read the same
        /// field, so within one Render they pick from the same set.
        /// </summary>
        protected string LeftImage
        {
            get
            {
                if (m_type == 1)
                {
                    return MakeImgPath(m_LeftImage);
                }
                else
                {
                    return MakeImgPath(m_LeftImage2);
                }
            }
        }
        
        
        protected string RightImage
        {
            get
            {
                if (m_type == 1)
                {
                    return MakeImgPath(m_RightImage);
                }
                else
                {
                    return MakeImgPath(m_RightImage2);
                }
            }
        }

        protected string BodyImage
        {
            get
            {
                if (m_type == 1)
                {
                    return MakeImgPath(m_BodyImage);
                }
                else
                {
                    return MakeImgPath(m_BodyImage2);
                }

            }
        }

        public string Glyph
        {
            get { return glyph; }
            set { glyph = value; }
        }
        
        
    }


    /// <summary>
    /// Puts the label's own output into the middle cell; the image set and the cap widths depend on
    /// TypePanel.
    /// </summary>
    public class BasicPanel : Label
    {
        /// <summary>
        /// Cap widths for panel types "1" and "2": 10 + 10 = 20 is subtracted.
        /// </summary>
        private const int m_width_right1 = 10;
        private const int m_width_left1 = 10;

        /// <summary>
        /// For any other TypePanel the right cap counts as 78px, so 88 is subtracted: WidthTotal
        /// "300" with TypePanel "3" gives a Width of 212.
        /// </summary>
        private const int m_width_right3 = 78;
        private const int m_width_left3 = 10;

        private const string ImgRoot = "siteimgs/panel";
        private string m_align = "left";
        /// <summary>
        /// Kept as a string. WidthTotal compares it by exact text, and it is placed in the image
        /// names, e.g. "2" gives "siteimgs/panel/left2.gif".
        /// </summary>
        private string m_type = "1";
        


        public BasicPanel()
        {
            
        }
        public string TypePanel
        {
            get { return m_type; }
            set {m_type = value; }
        }
        /// <summary>
        /// The branch reads TypePanel when WidthTotal is set, not at render time, so set TypePanel
        /// first. Changing TypePanel afterwards changes the images but leaves Width computed with
        /// the old type's cap widths; with the default "1", "300" gives 280.
        /// </summary>
        public string WidthTotal
        {
            get { return this.Width.ToString(); }
            set
            {
                value = value.Replace("px",string.Empty);
                int width = Convert.ToInt32(value);
                // An exact, case-sensitive string comparison, so " 1" or "01" take the 88px
                // branch.
                if(TypePanel == "1" || TypePanel =="2")
                {
                    this.Width = width - m_width_left1 -m_width_right1;
                }
                else
                {
                    this.Width = width - m_width_left3 -m_width_right3;
                }
            }
        }

        public string Align
        {
            get { return m_align; }
            set { m_align = value; }
        }

        /// <summary>
        /// Left cap, middle cell holding the label output with Align and the reduced width, then
        /// right cap.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);

            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.AddAttribute(HtmlTextWriterAttribute.Src, LeftImage);
            writer.RenderBeginTag(HtmlTextWriterTag.Img);
            writer.RenderEndTag();
            writer.RenderEndTag();


            writer.AddStyleAttribute("BACKGROUND-IMAGE", String.Format("url({0})", BodyImage));
            writer.AddAttribute(HtmlTextWriterAttribute.Align, Align);
            writer.AddAttribute(HtmlTextWriterAttribute.Valign,"middle");
            writer.AddAttribute(HtmlTextWriterAttribute.Width, WidthTotal);

            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            base.Render(writer);
            writer.RenderEndTag();

            writer.RenderBeginTag(HtmlTextWriterTag.Td);

            
            writer.AddAttribute(HtmlTextWriterAttribute.Src, RightImage);
            writer.RenderBeginTag(HtmlTextWriterTag.Img);
            writer.RenderEndTag();
            writer.RenderEndTag();



            writer.RenderEndTag();
            writer.RenderEndTag();
        }

        private void WriteSpacing(HtmlTextWriter writer, int width)
        {
        }

        protected void AddBgAttr(HtmlTextWriter writer)
        {
            writer.AddStyleAttribute("BACKGROUND-IMAGE", String.Format("url({0})", BodyImage));
        }

        /// <summary>
        /// ImgRoot has no trailing slash, so the separator is added here.
        /// </summary>
        protected string MakeImgPath(string image)
        {
            return ImgRoot + "/" + image;
        }

        /// <summary>
        /// The name is formed from TypePanel with no check; a null TypePanel concatenates as empty,
        /// giving "siteimgs/panel/left.gif".
        /// </summary>
        protected string LeftImage
        {
            get
            {
                return MakeImgPath("left" + TypePanel + ".gif");
            }
        }

        protected string RightImage
        {
            get
            {
                return MakeImgPath("right" + TypePanel + ".gif");
            }

        }

        protected string BodyImage
        {
            get
            {
                return MakeImgPath("middle" + TypePanel + ".gif");
            }

        }

        
        
    }
}
