/*
 * Stores uploaded pictures as binary rows in PIC2, each tied to an owner and ordered within that
 * owner by NORDER. A Pic2 instance is either new, with a fresh ID, or loaded by ID for its owner
 * and order. Save reads the posted file, shrinks JPG uploads and replaces the row with that ID.
 * Static methods swap neighbours' order, delete and list an owner's pictures, and serve one
 * picture as a Bitmap, resized when the request carries w or h. The advert lists pick an advert's
 * picture with the lowest NORDER, and SetDefaultAdvert deletes pictures owned by expired adverts.
 */
namespace Solnerel
{
    using System;
    using System.IO;
    using System.Web;

    /// <summary>
    /// Edit model for one PIC2 row. Only the owner and order are loaded, so the descriptions and
    /// the file must be set again before Save.
    /// </summary>
    public class Pic2
    {
        private int m_id = 0;
        private int m_id_owner = 0;
        private int m_order = 0;
        private string m_desc = string.Empty;
        private string m_descen = string.Empty;
        private string m_descru = string.Empty;
        /// <summary>
        /// Upload to store. Save needs it set, since it reads ContentLength before anything else.
        /// </summary>
        private HttpPostedFile m_filepic = null;

        public Pic2()
        {
            //Класът се използва при добавяне на нова снимка
            NID = Nomekl.Get_Next_ID();
        }

        /// <summary>
        /// Load's result is ignored, so if loading fails the owner and order stay 0.
        /// </summary>
        public Pic2(int id)
        {
            //Класът се използва при редакция на вече записана снимка
            NID = id;
            Load();
        }

        /// <summary>
        /// Returns Base.Del's result for this NID.
        /// </summary>
        private bool Del()
        {
            return Base.Del(Pic2.Obekt_Table, this.NID);
        }

        /// <summary>
        /// Reads only owner and order. Any exception is swallowed and reported as false.
        /// </summary>
        private bool Load()
        {
            bool result = false;
            try
            {
                SqlDataSet ds;
                SqlQuery sql = new SqlQuery();
                string strSql = @"select NID_OWNER, NORDER from PIC2 where NID = @nID";
                sql.AddParameter("@nID", this.NID);
                ds = sql.ExecDs(strSql);

                this.NORDER = (int)ds["NORDER"];
                this.nID_OWNER = (int)ds["NID_OWNER"];
                result = true;
            }
            catch
            {
            }
            return result;
        }

        /// <summary>
        /// Returns true only after a committed insert. An empty upload returns false and leaves the
        /// stored row untouched.
        /// </summary>
        public bool Save()
        {
            bool result = false;
            SqlQuery sql = new SqlQuery();

            int contentLength = this.FilePic.ContentLength;
            if (contentLength > 0)
            {
                byte[] pic = new byte[contentLength];

                Stream stream = this.FilePic.InputStream;

                stream.Read(pic, 0, contentLength);

                //Ресайзваме снимката, само ако е с разширение JPEG
                byte[] pic2 = null;
                // Only the .JPG extension, in any letter case, is resized, passing 0 and 850 in
                // the order GetPic passes h and w. Other files are stored byte for byte.
                if (Path.GetExtension(this.m_filepic.FileName).ToUpper() == ".JPG")
                {
                    pic2 = Nomekl.ResizeImage(ref pic, 0, 850);
                }
                else
                {
                    pic2 = pic;
                }

                if (this.NORDER == 0)
                {
                    //Трябва да добавим снимка и да намерим къде да я добавим
                    this.NORDER = Base.GetNextOrderID(Obekt_Table, Main_Field, nID_OWNER);
                }

                // The insert uses positional ? placeholders, so these AddParameter calls must stay
                // in the same order as the column list; the names are not matched.
                sql.AddParameter("@NID", this.NID);
                sql.AddParameter("@NID_OWNER", this.nID_OWNER);
                sql.AddParameter("@PIC", pic2);
                sql.AddParameter("@NORDER", this.NORDER);
                sql.AddParameter("@DESC1", this.SZDESC);
                sql.AddParameter("@DESC2", this.SZDESCEN);
                sql.AddParameter("@DESC3", this.SZDESCRU);
                // The extension is stored upper-cased, e.g. .PNG.
                sql.AddParameterString("@EXT", Path.GetExtension(this.m_filepic.FileName).ToUpper());
                string strSql = @"insert into Pic2  
(NID, NID_OWNER, BPIC, NORDER, SZDESC, SZDESCEN, SZDESCRU, SZEXTENTION)  
values  
(?,   ?,         ?,    ?,      ?,      ?,        ?,        ?) ";
                // The old picture is replaced only by a new file, in the insert's transaction, so
                // a save without a file or a failed insert keeps it.
                sql.BeginTran();
                this.Del(); //Изтриваме предишната снимка с пореден номер this.NID
                // A failed insert is caught, CommitTran is skipped and Save returns false.
                try
                {
                    sql.ExecBinary(strSql);
                    sql.CommitTran();
                    result = true;
                }
                catch
                {
                }
            }
            return result;
        }

        public int NID
        {
            get
            {
                return this.m_id;
            }
            set
            {
                this.m_id = value;
            }
        }

        public int nID_OWNER
        {
            get
            {
                return this.m_id_owner;
            }
            set
            {
                this.m_id_owner = value;
            }
        }
        public int NORDER
        {
            get
            {
                return this.m_order;
            }
            set
            {
                this.m_order = value;
            }
        }
        public HttpPostedFile FilePic
        {
            get
            {
                return this.m_filepic;
            }
            set
            {
                this.m_filepic = value;
            }
        }
        public string SZDESC
        {
            get
            {
                return this.m_desc;
            }
            set
            {
                this.m_desc = value;
            }
        }
        public string SZDESCEN
        {
            get
            {
                return this.m_descen;
            }
            set
            {
                this.m_descen = value;
            }
        }
        public string SZDESCRU
        {
            get
            {
                return this.m_descru;
            }
            set
            {
                this.m_descru = value;
            }
        }

        /// <summary>
        /// Deletes one picture by ID. The remaining pictures keep their order numbers, so gaps can
        /// appear.
        /// </summary>
        public static bool Delete(int id)
        {
            return Base.Del(Pic2.Obekt_Table, id);
        }

        /// <summary>
        /// Swaps order with the previous picture of the same owner, so orders 3 and 2 become 2 and
        /// 3. A result of 0 from Base.GetPrevOrder means there is no earlier picture, and nothing
        /// changes.
        /// </summary>
        public static void MoveUp(int id)
        {
            Pic2 att = new Pic2(id);
            int prev_order = Base.GetPrevOrder(Pic2.Obekt_Table, Pic2.Main_Field, att.NID, att.nID_OWNER);

            if (prev_order > 0)
            {
                int prev_id = Base.GetID_by_Order(Pic2.Obekt_Table, Pic2.Main_Field, prev_order, att.nID_OWNER);
                Pic2 att2 = new Pic2(prev_id);
                // Both orders are read into objects before the first SetOrder, so the swap uses
                // the original values. The two updates run separately, with no shared transaction
                // here.
                Base.SetOrder(att.NID, att2.NORDER, Obekt_Table);
                Base.SetOrder(att2.NID, att.NORDER, Obekt_Table);
            }
        }

        /// <summary>
        /// Mirror of MoveUp, using the next order within the owner.
        /// </summary>
        public static void MoveDown(int id)
        {
            Pic2 att = new Pic2(id);
            int next_order = Base.GetNextOrder(Pic2.Obekt_Table, Pic2.Main_Field, att.NID, att.nID_OWNER);

            if (next_order > 0)
            {
                int next_id = Base.GetID_by_Order(Pic2.Obekt_Table, Pic2.Main_Field, next_order, att.nID_OWNER);
                Pic2 att2 = new Pic2(next_id);
                Base.SetOrder(att.NID, att2.NORDER, Obekt_Table);
                Base.SetOrder(att2.NID, att.NORDER, Obekt_Table);
            }
        }

        /// <summary>
        /// Deletes all pictures of an owner on the caller's query, so it joins any transaction
        /// opened there. Errors are swallowed and give false.
        /// </summary>
        public static bool DeletePics(int id_owner, SqlQuery sql)
        {
            bool result = false;            
            sql.AddParameter("@NID", id_owner);
            string strSql = " delete from PIC2 where NID_OWNER = @NID";
            try
            {

                sql.Exec(strSql);
                result = true;
            }
            catch
            {
            }
            return result;
        }
        /// <summary>
        /// Same as above on its own query, which is disposed afterwards.
        /// </summary>
        public static bool DeletePics(int id_owner)
        {
            bool result = false;
            using(SqlQuery sql = new SqlQuery())
            {
                result = Pic2.DeletePics(id_owner, sql);
            }
            return result;
        }

        /// <summary>
        /// The count comes from a separate query and is repeated in every row as NCOUNT: three
        /// pictures give three rows, each with NCOUNT 3.
        /// </summary>
        public static SqlDataSet PicList(int id_owner)
        {
            int count = PicCount(id_owner);

            SqlQuery sql = new SqlQuery();
            string strSql = " select P.*, " + count.ToString() + " as NCOUNT  from PIC2 P  where nID_OWNER = " + id_owner.ToString() + "  order by NORDER ";
            return sql.ExecDs(strSql);
        }

        public static int PicCount(int id_owner)
        {
            SqlDataSet ds;

            SqlQuery sql = new SqlQuery();
            string strSql = " select count(*)" +
                " as nCount " +
                " from PIC2 P " +
                " where nID_OWNER = " + id_owner.ToString() + " ";
            ds = sql.ExecDs(strSql);
            return Convert.ToInt32(ds["nCount"]);
        }

        public static string Obekt_Table
        {
            get
            {
                return "PIC2";
            }
        }

        public static string Main_Field
        {
            get
            {
                return "NID_OWNER";
            }
        }

        /// <summary>
        /// Снимката с id от заявката, смалена до w/h, ако са зададени; null, ако няма такава.
        /// </summary>
        public static System.Drawing.Bitmap GetPic(HttpRequest request)
        {
            SqlQuery sql = new SqlQuery();
            sql.AddParameter("@ID", Nomekl.GetInteger(0, request["id"]));
            SqlDataSet ds = sql.ExecDs("select bPic from Pic2 where NID = @ID");
            if (ds.RecordsCount == 0 || ds["bPic"] == null)
            {
                return null;
            }
            byte[] pic = (byte[])ds["bPic"];
            int w = Nomekl.GetInteger(0, request["w"]);
            int h = Nomekl.GetInteger(0, request["h"]);
            // The picture is resized only when w or h is positive. A request with only w=200
            // passes h 0 and w 200.
            if (w > 0 || h > 0)
            {
                pic = Nomekl.ResizeImage(ref pic, h, w);
            }
            // The MemoryStream is left open because a Bitmap needs its source stream for its whole
            // lifetime.
            return new System.Drawing.Bitmap(new MemoryStream(pic));
        }

        /// <summary>
        /// Builds an img tag for one of the owner's pictures and hands the width to pic.aspx as w.
        /// Without ORDER BY, which picture is returned is not fixed. An owner without pictures
        /// gives an empty string.
        /// </summary>
        public static string GetSinglePic(int id_owner, int width)
        {
            SqlQuery sql = new SqlQuery();
            SqlDataSet ds = sql.ExecDs("select nID from pic2 where nID_Owner = " + id_owner.ToString());
            if (ds.RecordsCount > 0)
            {
                return "<img src='pic.aspx?id=" + ((int)ds["nID"]).ToString() + "&w=" + width.ToString() + "' />";
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
