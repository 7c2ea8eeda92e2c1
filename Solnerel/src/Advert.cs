/*
 * Keeps the site's advert slots in the ADVERT table. Each Advert instance mirrors one row: the
 * constructor loads it by ID, and Save writes it back by deleting the row and inserting it again.
 * Static methods work on rows directly: they list slots for display with HTML fragments built in
 * SQL, restart or end a slot's period, record visits and keep one price per usluga and raion. Rows
 * with nStatus 0 whose DDATETO has passed are turned back into a placeholder by SetDefaultAdvert,
 * which some lists trigger through SetAdvert at most once every 30 minutes per application.
 * nStatus 1 shows a waiting image in the picture lists, and SetApproved sets it back to 0.
 */
namespace Solnerel
{
    using System;
    using System.Web;

    /// <summary>
    /// One ADVERT row held in memory. A new instance takes a fresh ID, so its Save inserts a row,
    /// while Save on a loaded instance replaces that row.
    /// </summary>
    public class Advert
    {
        private int m_id = 0;
        private int m_id_raion = 0;
        private string m_text = string.Empty;
        private string m_url = string.Empty;

        /// <summary>
        /// Both dates default to today's date at midnight. Save stores only their whole-day
        /// distance from today.
        /// </summary>
        private DateTime m_datefrom = DateTime.Now.Date;
        private DateTime m_dateto = DateTime.Now.Date;

        /// <summary>
        /// 0 means unassigned. Save then takes the next order number within the advert's raion.
        /// </summary>
        private int m_order = 0;
        /// <summary>
        /// m_sell and m_directlink hold stored 0/1 flags. Sold and DirectLink read true only for
        /// exactly 1, but Load and Save copy the raw ints, so any other stored value passes through
        /// unchanged.
        /// </summary>
        private int m_sell = 0;
        private int m_directlink = 0;
        private string m_textdesc = string.Empty;
        private string m_textdesc2 = string.Empty;
        /// <summary>
        /// 1 makes the lists show the text fields. 0 makes them show an image tag for the advert's
        /// picture with the lowest order.
        /// </summary>
        private int m_showtext = 1;
        private int m_usluga = 0;
        /// <summary>
        /// Same value SetDefaultAdvert writes when it resets a slot.
        /// </summary>
        private string m_color = "White";
        private int m_id_owner = 0;
        /// <summary>
        /// 0 is active and 1 is shown as waiting in the picture lists. SetDefaultAdvert only
        /// touches rows with 0.
        /// </summary>
        private int m_status = 0;
        /// <summary>
        /// ID of the Finance row that SetDoNotApproved deletes before clearing this field to 0.
        /// </summary>
        private int m_finance = 0;

        public int nID
        {
            get
            {
                return m_id;
            }
            set
            {
                m_id = value;
            }
        }
        public int nID_Raion
        {
            get
            {
                return m_id_raion;
            }
            set
            {
                m_id_raion = value;
            }
        }
        public string SZTEXT
        {
            get
            {
                return m_text;
            }
            set
            {
                m_text = value;
            }
        }
        public string SZURL
        {
            get
            {
                return m_url;
            }
            set
            {
                m_url = value;
            }
        }
        public DateTime DDATEFROM
        {
            get
            {
                return m_datefrom;
            }
            set
            {
                m_datefrom = value;
            }
        }
        public DateTime DDATETO
        {
            get
            {
                return m_dateto;
            }
            set
            {
                m_dateto = value;
            }
        }
        public int NORDER
        {
            get
            {
                return m_order;
            }
            set
            {
                m_order = value;
            }
        }
        public bool Sold
        {
            get
            {
                return (m_sell == 1);
            }
            set
            {
                if (value)
                    m_sell = 1;
                else
                    m_sell = 0;
            }
        }
        public bool DirectLink
        {
            get
            {
                return (m_directlink == 1);
            }
            set
            {
                if (value)
                    m_directlink = 1;
                else
                    m_directlink = 0;
            }
        }
        public string SZTEXTDESC
        {
            get
            {
                return m_textdesc;
            }
            set
            {
                m_textdesc = value;
            }
        }
        public string SZTEXTDESC2
        {
            get
            {
                return m_textdesc2;
            }
            set
            {
                m_textdesc2 = value;
            }
        }
        public int nShowText
        {
            get
            {
                return m_showtext;
            }
            set
            {
                m_showtext = value;
            }
        }
        public int NID_USLUGA
        {
            get
            {
                return m_usluga;
            }
            set
            {
                m_usluga = value;
            }
        }
        public string SZColor
        {
            get
            {
                return m_color;
            }
            set
            {
                m_color = value;
            }
        }
        public int nID_Owner
        {
            get
            {
                return m_id_owner;
            }
            set
            {
                m_id_owner = value;
            }
        }
        public int nStatus
        {
            get
            {
                return m_status;
            }
            set
            {
                m_status = value;
            }
        }
        public int nID_Finance
        {
            get
            {
                return m_finance;
            }
            set
            {
                m_finance = value;
            }
        }

        /// <summary>
        /// A new advert gets an ID from Nomekl.Get_Next_ID and is not written to the table until
        /// Save.
        /// </summary>
        public Advert()
        {
            nID = Nomekl.Get_Next_ID();
        }

        /// <summary>
        /// A positive id loads that row. Zero or a negative id behaves like the parameterless
        /// constructor.
        /// </summary>
        public Advert(int id)
        {
            if (id > 0)
            {
                nID = id;
                Load();
            }
            else
            {
                nID = Nomekl.Get_Next_ID();
            }
        }

        /// <summary>
        /// Fills every field except nID from the row with this ID. The direct casts need each value
        /// to box exactly an int, string or DateTime; otherwise they throw InvalidCastException.
        /// </summary>
        private void Load()
        {
            using (SqlQuery sql = new SqlQuery())
            {
                string strSql = @"select NID_RAION, SZTEXT, SZURL, DDATEFROM, DDATETO, NSELL, NDIRECTLINK, NORDER, SZTEXTDESC, SZTEXTDESC2,
                                          NSHOWTEXT, NID_USLUGA, SZCOLOR, NID_OWNER, nStatus, nID_Finance from ADVERT where NID = @nID";
                sql.AddParameter("@nID", this.nID);
                SqlDataSet ds = sql.ExecDs(strSql);

                this.nID_Raion = (int)ds["NID_RAION"];
                this.SZTEXT = (string)ds["SZTEXT"];
                this.SZURL = (string)ds["SZURL"];
                this.DDATEFROM = (DateTime)ds["DDATEFROM"];
                this.DDATETO = (DateTime)ds["DDATETO"];
                this.m_sell = (int)ds["NSELL"];
                this.m_directlink = (int)ds["NDIRECTLINK"];
                this.NORDER = (int)ds["NORDER"];
                this.SZTEXTDESC = (string)ds["SZTEXTDESC"];
                this.SZTEXTDESC2 = (string)ds["SZTEXTDESC2"];
                this.m_showtext = (int)ds["NSHOWTEXT"];
                this.NID_USLUGA = (int)ds["NID_USLUGA"];
                this.SZColor = (string)ds["SZCOLOR"];
                this.nID_Owner = (int)ds["nID_Owner"];
                this.nStatus = (int)ds["nStatus"];
                this.nID_Finance = (int)ds["nID_Finance"];
            }
        }

        /// <summary>
        /// Removes the row through the static Delete, which uses its own connection.
        /// </summary>
        private void Del()
        {
            Advert.Delete(this.nID);
        }

        /// <summary>
        /// Wraps the static Save in its own transaction, so the delete and the insert apply
        /// together. An exception skips CommitTran.
        /// </summary>
        public void Save()
        {
            using (SqlQuery sql = new SqlQuery())
            {
                sql.BeginTran();
                Advert.Save(sql, this);
                sql.CommitTran();
            }
        }
        /// <summary>
        /// Adds one visit row stamped with the database's current time. The advert's owner ID goes
        /// into nID_UserSite.
        /// </summary>
        public static void SaveVisit(Advert advert)
        {
            using (SqlQuery sql = new SqlQuery())
            {
                sql.Exec(@"insert into ADVERT_VISIT (nID_Advert, dDate, nID_UserSite) values (" + advert.nID.ToString() + ", current_timestamp, " + advert.nID_Owner.ToString() + ")");
            }
        }
        /// <summary>
        /// Replaces the row with this nID by deleting it and inserting fresh values, all on the
        /// caller's SqlQuery, so the caller owns the transaction.
        /// </summary>
        public static void Save(SqlQuery sql, Advert advert)
        {
            sql.Exec("delete from Advert where nID = " + advert.nID.ToString());
            // The order is assigned before any parameter is added, so the new value reaches
            // @NORDER and is also kept on the passed object.
            if (advert.NORDER == 0)
            {
                advert.NORDER = Base.GetNextOrderID(Advert.Table, Advert.Field_ID_GROUP, advert.nID_Raion);
            }
            // TimeSpan.Days counts whole days and truncates toward zero. DDATEFROM of today at
            // 18:00 gives 0, two days ahead at midnight gives 2, and the day before yesterday at
            // 12:00 gives -1 (-1.5 truncated).
            int days = (advert.DDATEFROM - DateTime.Now.Date).Days;
            int daysTo = (advert.DDATETO - DateTime.Now.Date).Days;

            sql.AddParameter("@NID", advert.nID);
            sql.AddParameter("@NRAION", advert.nID_Raion);
            sql.AddParameterString("@SZTEXT", advert.SZTEXT);
            sql.AddParameterString("@SZURL", advert.SZURL);

            // The offset goes in as signed text because the insert places it directly after
            // current_timestamp. 2 becomes "+2" and -3 keeps its own minus, so the text reads
            // current_timestamp+2 or current_timestamp-3, and the stored dates are the save moment
            // moved by whole days.
            if (days >= 0)
            {
                sql.AddParameter("@FROM", "+" + days.ToString());
            }
            else
            {
                sql.AddParameter("@FROM", days.ToString());
            }

            if (daysTo >= 0)
            {
                sql.AddParameter("@TO", "+" + daysTo.ToString());
            }
            else
            {
                sql.AddParameter("@TO", daysTo.ToString());
            }

            sql.AddParameter("@NSELL", advert.m_sell);
            sql.AddParameter("@NORDER", advert.NORDER);
            sql.AddParameter("@DIRECTLINK", advert.m_directlink);
            sql.AddParameterString("@TEXTDESC1", advert.SZTEXTDESC);
            sql.AddParameterString("@TEXTDESC2", advert.SZTEXTDESC2);
            sql.AddParameter("@SHOWTEXT", advert.m_showtext);
            sql.AddParameter("@USLUGA", advert.NID_USLUGA);
            sql.AddParameterString("@COLOR", advert.SZColor);
            sql.AddParameter("@OWNER", advert.nID_Owner);
            sql.AddParameter("@Status", advert.nStatus);
            sql.AddParameter("@finance", advert.nID_Finance);
            string strSql = @" insert into ADVERT  (NID, NID_RAION, SZTEXT, SZURL, DDATEFROM,         DDATETO,         NSELL,  NDIRECTLINK, NORDER, SZTEXTDESC, SZTEXTDESC2, NSHOWTEXT, NID_USLUGA, SZCOLOR, NID_OWNER, nStatus, nID_Finance)  values 
 (@NID,@NRAION,@SZTEXT,@SZURL,   current_timestamp@FROM, current_timestamp@TO, @NSELL, @DIRECTLINK, @NORDER, @TEXTDESC1, @TEXTDESC2, @SHOWTEXT, @USLUGA, @COLOR, @OWNER, @Status, @finance)";
            sql.Exec(strSql);
        }

        /// <summary>
        /// Deletes only the ADVERT row, on its own connection and outside any transaction. Visits,
        /// pictures and Finance rows are left as they are.
        /// </summary>
        public static void Delete(int id)
        {
            using (SqlQuery sql = new SqlQuery())
            {
                sql.AddParameter("@NID", id);
                string strSql = @" delete from ADVERT where NID = @NID";
                sql.Exec(strSql);
            }
        }

        /// <summary>
        /// Runs SetDefaultAdvert at most once per 30 minutes for the application, keeping the last
        /// run time in application state under set_last_advert; the first call runs it at once.
        /// With a last run at 10:00, a call at 10:20 does nothing and one at 10:31 runs it. The
        /// time is stored before the reset, so a reset that throws is not retried for 30 minutes.
        /// </summary>
        public static void SetAdvert(HttpApplicationState app)
        {
            if (app["set_last_advert"] == null)
            {
                app["set_last_advert"] = DateTime.Now;
                Advert.SetDefaultAdvert();
            }
            else
            {
                DateTime dt = (DateTime)app["set_last_advert"];
                TimeSpan t = new System.TimeSpan(0, 30, 0);
                if (DateTime.Now.Subtract(dt) > t)
                {
                    app["set_last_advert"] = DateTime.Now;
                    Advert.SetDefaultAdvert();
                }
            }
        }

        /// <summary>
        /// In one transaction, turns every nStatus 0 slot whose DDATETO has passed back into a
        /// placeholder. It deletes that slot's visits, its RTF rows (matched on the advert's nID)
        /// and its pictures, then rewrites the row with fixed placeholder texts, the Adverts.aspx
        /// link, white colour, no owner and not sold.
        /// </summary>
        public static void SetDefaultAdvert()
        {
            using (SqlQuery sql = new SqlQuery())
            {
                sql.BeginTran();
                string strSql = "delete from advert_visit where nID_Advert in (select nID from Advert where DDATETO <= current_timestamp and nStatus = 0)";
                sql.Exec(strSql);

                strSql = "delete from RTF where nID in (select nID from Advert where DDATETO <= current_timestamp and nStatus = 0)";
                sql.Exec(strSql);

                strSql = "delete from Pic2 where nID_Owner in (select nID from Advert where DDATETO <= current_timestamp and nStatus = 0)";
                sql.Exec(strSql);

                // The row is kept, so nID, raion, usluga and order survive and the slot stays in
                // the lists. NSHOWTEXT=1 shows the placeholder text now that the pictures are
                // gone. DDATETO becomes the current time, so the slot still counts as expired and
                // each later run matches it again and rewrites it the same way.
                strSql = "update ADVERT set szTEXT = @TEXT, DDATEFROM = current_timestamp, dDATETO = current_timestamp,       SZTEXTDESC = @DESC1, SZTEXTDESC2 = @DESC2, NSHOWTEXT = 1, SZCOLOR = @COLOR, SZURL = @URL, NSELL=0, NID_OWNER=0, nStatus=0 where DDATETO <= current_timestamp and nStatus = 0";

                sql.AddParameterString("@TEXT", "Рекламирай тук");
                sql.AddParameterString("@URL", "Adverts.aspx");
                sql.AddParameterString("@DESC1", "място за вашата");
                sql.AddParameterString("@DESC2", "реклама");
                sql.AddParameterString("@COLOR", "White");
                sql.Exec(strSql);

                sql.CommitTran();
            }
        }

        /// <summary>
        /// Resets expired slots through SetAdvert, then lists every advert of one raion and usluga
        /// in nID order. app must not be null here, since SetAdvert indexes it.
        /// </summary>
        public static SqlDataSet AdvertList(int id_raion, int id_usluga, HttpApplicationState app)
        {
            SetAdvert(app);
            SqlQuery sql = new SqlQuery();

            // szDateFrom and szDateTo are unpadded day.month.year text. szStatus and szFreeFrom
            // follow nSell: a sold slot gets its end date with hour:minute, a free one an empty
            // string, and a value other than 0 or 1 gets null from the CASE without ELSE.
            string strSql = @" select A.*,
                                Extract(day from A.ddatefrom)||'.'||Extract(month from A.ddatefrom)||'.'||Extract(year from A.ddatefrom) as szDateFrom,
                                Extract(day from A.ddateto)||'.'||Extract(month from A.ddateto)||'.'||Extract(year from A.ddateto) as szDateTo,
                                'AdvertVisit.aspx?id='||A.nID as szShowUrl,
                                
                                case a.nSell
                                  when 1 then 'Заето каре до'
                                  when 0 then 'Купи сега!!!'
                                end as szStatus, 

                                case a.nSell
                                  when 1 then Extract(day from A.ddateto)||'.'||Extract(month from A.ddateto)||'.'||Extract(year from A.ddateto)||', '||Extract(hour from A.ddateto)||':'||Extract(minute from A.ddateto)
                                  when 0 then ''
                                end as szFreeFrom
                                from Advert A 
                                where A.nID_Raion = " + id_raion.ToString() + " and A.nID_Usluga = " + id_usluga.ToString() + " order by A.nID ";
            return sql.ExecDs(strSql);
        }

        /// <summary>
        /// Same filter as the overload above, but it builds HTML for picture slots. A null app
        /// skips the reset.
        /// </summary>
        public static SqlDataSet AdvertList(int id_raion, int id_usluga, int picWidth, int picHeight, HttpApplicationState app)
        {
            if (app != null)
            {
                SetAdvert(app);
            }
            SqlQuery sql = new SqlQuery();

            // For an active slot, szLink is its text when nshowtext is 1, or an img tag for its
            // picture with the lowest nOrder when 0. A waiting slot (nStatus 1) gets
            // wait_advert.jpg instead. picWidth and picHeight fill the width and height
            // attributes. With no picture, the subquery is null and so is szLink. szFreeFrom is
            // DDATETO only for an active sold slot.
            string strSql = @" select A.*,
                                Extract(day from A.ddatefrom)||'.'||Extract(month from A.ddatefrom)||'.'||Extract(year from A.ddatefrom) as szDateFrom,
                                Extract(day from A.ddateto)||'.'||Extract(month from A.ddateto)||'.'||Extract(year from A.ddateto) as szDateTo,
                                'AdvertVisit.aspx?id='||A.nID as szShowUrl,
                                
                                case a.nStatus
                                  when 0 then 
                                    case a.nshowtext
                                      when 1 then a.sztext
                                      when 0 then '<img src=''pic.aspx?id='||(select p.nid from pic2 p
                                                                          where p.norder = (select min(nOrder) from pic2 p2 where p2.nid_owner = p.nid_owner)
                                                                          and p.nid_owner = a.nid)||''''||' border=''0'' width=''" + picWidth.ToString() + "'' height=''" + picHeight.ToString() + @"'' />'      end
                                  when 1 then
                                     '<img src=''siteimgs/wait_advert.jpg'' border=''0'' width=''" + picWidth.ToString() + "'' height=''" + picHeight.ToString() + @"'' />'  end as szLink, 

                               case a.nStatus
                                 when 0 then   
                                   case a.nshowtext 
                                     when 1 then a.szTextDesc || '<BR>' || a.szTextDesc2 
                                     when 0 then '' 
                                   end 
                                 when 1 then ''
                               end as szShowTextDesc, 

                               case a.nStatus
                                 when 0 then
                                   case a.nSell 
                                     when 1 then A.ddateto 
                                     when 0 then null 
                                   end
                                 when 1 then ''
                               end as szFreeFrom  

                               from Advert A 
                               where A.nID_Raion = " + id_raion.ToString() + " and A.nID_Usluga = " + id_usluga.ToString() + " order by A.nID ";
            return sql.ExecDs(strSql);
        }

        /// <summary>
        /// Lists adverts of all raions whose nStatus is in the given comma list. It does not reset
        /// expired slots and has no waiting-image branch.
        /// </summary>
        public static SqlDataSet AdvertList(int picWidth, int picHeight, string status)
        {
            SqlQuery sql = new SqlQuery();

            // The status text is pasted into an IN list, so it is cut down to digits, commas,
            // spaces and minus signs: "0, 1" stays as is and "1);x" becomes "1". A null or fully
            // stripped status leaves the list empty, as in ().
            string safeStatus = string.Empty;
            if (status != null)
            {
                foreach (char ch in status)
                {
                    if ((ch >= '0' && ch <= '9') || ch == ',' || ch == ' ' || ch == '-')
                        safeStatus += ch;
                }
            }

            string strSql = @" select A.*,
                                Extract(day from A.ddatefrom)||'.'||Extract(month from A.ddatefrom)||'.'||Extract(year from A.ddatefrom) as szDateFrom,
                                Extract(day from A.ddateto)||'.'||Extract(month from A.ddateto)||'.'||Extract(year from A.ddateto) as szDateTo,
                                'AdvertVisit.aspx?id='||A.nID as szShowUrl,
                                
                                  case a.nshowtext
                                    when 1 then a.sztext
                                    when 0 then '<img src=''pic.aspx?id='||(select p.nid from pic2 p
                                                                          where p.norder = (select min(nOrder) from pic2 p2 where p2.nid_owner = p.nid_owner)
                                                                          and p.nid_owner = a.nid)||''''||' border=''0'' width=''" + picWidth.ToString() + "'' height=''" + picHeight.ToString() + @"'' />'    end as szLink, 

                                  case a.nshowtext 
                                    when 1 then a.szTextDesc || '<BR>' || a.szTextDesc2 
                                    when 0 then '' 
                                  end as szShowTextDesc, 

                                  case a.nSell 
                                    when 1 then A.ddateto 
                                    when 0 then null 
                                  end as szFreeFrom  

                               from Advert A 
                               where a.nStatus in (" + safeStatus + ")  order by A.nID ";
            return sql.ExecDs(strSql);
        }

        /// <summary>
        /// With id_user above 0, lists that user's adverts in every raion, each with its visit
        /// count. Otherwise it lists one raion and usluga with CountVisit 0. Here szFreeFrom
        /// ignores nStatus, and no reset is run.
        /// </summary>
        public static SqlDataSet AdvertList(int id_raion, int id_usluga, int picWidth, int picHeight, int id_user)
        {
            SqlQuery sql = new SqlQuery();

            string strSql = @" select A.*,
                                Extract(day from A.ddatefrom)||'.'||Extract(month from A.ddatefrom)||'.'||Extract(year from A.ddatefrom) as szDateFrom,
                                Extract(day from A.ddateto)||'.'||Extract(month from A.ddateto)||'.'||Extract(year from A.ddateto) as szDateTo,
                                'AdvertVisit.aspx?id='||A.nID as szShowUrl,
                                
                                case a.nStatus
                                  when 0 then 
                                    case a.nshowtext
                                      when 1 then a.sztext
                                      when 0 then '<img src=''pic.aspx?id='||(select p.nid from pic2 p
                                                                          where p.norder = (select min(nOrder) from pic2 p2 where p2.nid_owner = p.nid_owner)
                                                                          and p.nid_owner = a.nid)||''''||' border=''0'' width=''" + picWidth.ToString() + "'' height=''" + picHeight.ToString() + @"'' />'      end
                                  when 1 then
                                     '<img src=''siteimgs/wait_advert.jpg'' border=''0'' width=''" + picWidth.ToString() + "'' height=''" + picHeight.ToString() + @"'' />'  end as szLink,

                               case a.nStatus
                                 when 0 then   
                                   case a.nshowtext 
                                     when 1 then a.szTextDesc || '<BR>' || a.szTextDesc2 
                                     when 0 then '' 
                                   end 
                                 when 1 then ''
                               end as szShowTextDesc, 

                               case a.nSell 
                                 when 1 then A.ddateto 
                                 when 0 then null 
                               end as szFreeFrom, @CountVisit as CountVisit 
                             from Advert A ";
            // @CountVisit is a text marker replaced before execution, not a bound parameter. The
            // query carries either the correlated count subquery or the literal 0.
            if (id_user > 0)
            {
                strSql += " where A.nID_Owner = " + id_user.ToString() + " order by A.nID ";
                strSql = strSql.Replace("@CountVisit", "(select count(*) from advert_visit where nID_Advert = A.nID)");
            }
            else
            {
                strSql += " where A.nID_Raion = " + id_raion.ToString() + " and A.nID_Usluga = " + id_usluga.ToString() + " order by A.nID ";
                strSql = strSql.Replace("@CountVisit", "0");
            }
            return sql.ExecDs(strSql);
        }
        /// <summary>
        /// Goes through the user overload with id_user 0, so it always filters by raion and usluga,
        /// with CountVisit 0 and image tags sized 0 by 0.
        /// </summary>
        public static SqlDataSet AdvertList(int id_raion, int id_usluga)
        {
            return AdvertList(id_raion, id_usluga, 0, 0, 0);
        }
        /// <summary>
        /// Restarts the slot's period at the current time while keeping its length, and sets
        /// nStatus 0. A slot from day 1 to day 8 approved on day 10 then runs from day 10 to day
        /// 17, from the moment of approval.
        /// </summary>
        public static void SetApproved(int id_advert)
        {
            string strSql = "update ADVERT set ddateto = ddateto-ddatefrom+current_timestamp, dDateFrom = current_timestamp, nStatus = 0 where nID = " + id_advert.ToString();
            using (SqlQuery sql = new SqlQuery())
            {
                sql.Exec(strSql);
            }
        }
        /// <summary>
        /// Counts the user's adverts in every raion. A user with none gives 0.
        /// </summary>
        public static int AdvertCount(int id_user)
        {
            using (SqlQuery sql = new SqlQuery())
            {
                SqlDataSet ds = sql.ExecDs("select count(*) as nCount from Advert where nID_Owner = " + id_user.ToString());
                return Convert.ToInt32(ds["nCount"]);
            }
        }
        /// <summary>
        /// Drops the advert's Finance row, ends the slot now with nStatus 0, then calls
        /// SetDefaultAdvert, which sees the slot as expired and resets it to the placeholder.
        /// </summary>
        public static void SetDoNotApproved(int id_advert)
        {
            using (SqlQuery sql = new SqlQuery())
            {
                // The Finance row is deleted before the update because the update sets nID_Finance
                // to 0, which would leave this subquery nothing to match.
                string strSql = "delete from Finance where nID in (select nID_Finance from ADVERT where nID = " + id_advert.ToString() + ")";
                sql.Exec(strSql);
                strSql = "update ADVERT set ddateto = current_timestamp, nID_Finance=0, nStatus = 0 where nID = " + id_advert.ToString();
                sql.Exec(strSql);
                // SetDefaultAdvert opens its own SqlQuery and transaction. The two statements
                // above run on this query without one.
                Advert.SetDefaultAdvert();
            }
        }

        /// <summary>
        /// Table and group column that Save passes to Base.GetNextOrderID, so order numbers count
        /// within one raion.
        /// </summary>
        public static string Table
        {
            get
            {
                return "ADVERT";
            }
        }

        public static string Field_ID_GROUP
        {
            get
            {
                return "NID_RAION";
            }
        }

        /// <summary>
        /// Keeps one price per usluga and raion by deleting before inserting, in one transaction.
        /// </summary>
        public static void SetPrice(int usluga, int raion, double value)
        {
            using (SqlQuery sql = new SqlQuery())
            {
                sql.BeginTran();
                sql.Exec("delete from ADVERT_PRICE where nID_Usluga = " + usluga.ToString() + " and nID_Raion = " + raion.ToString());
                // The invariant culture always writes a dot, so 12.5 stays 12.5. A culture with a
                // decimal comma would give 12,5, which would split into two SQL values.
                sql.Exec("insert into ADVERT_PRICE(nID_Usluga, nID_RAION, nValue) values (" + usluga.ToString() + "," + raion.ToString() + "," + value.ToString(System.Globalization.CultureInfo.InvariantCulture) + ")");
                sql.CommitTran();
            }
        }

        /// <summary>
        /// Returns 0 when no price is set. Otherwise the cast needs nValue to be a boxed double.
        /// </summary>
        public static double GetPrice(int usluga, int raion)
        {
            using (SqlQuery sql = new SqlQuery())
            {
                SqlDataSet ds = sql.ExecDs("select nValue from ADVERT_PRICE where nID_Usluga = " + usluga.ToString() + " and nID_Raion = " + raion.ToString());
                return ds.RecordsCount == 0 ? 0 : (double)ds["nValue"];
            }
        }

    }
}
