/*
 * Holds one building listing from PROPERTY_BUILDING together with its attribute rows, and builds
 * the SQL used to list buildings. The id constructor calls Load, which reads the row and sorts the
 * attribute rows by type into Raion1, Raion2, the heating list and the extras list. Save writes
 * everything back in one transaction: it inserts when NPROP_ID is still 0 and updates otherwise,
 * then deletes every attribute row of the building and writes the current ones again. Static
 * helpers fill a list control, change the admin status, delete a building and unlink its
 * properties, and produce the listing query through SQL_Base.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;

namespace Solnerel
{
    public class PropertyBuilding
    {
        private int m_id = 0;
        private int m_type_building = 0;
        private int m_strsma = 0;
        private int m_prednz = 0;
        /// <summary>
        /// Both dates default to today only for a fresh object; Insert stores current_timestamp for
        /// them rather than these values.
        /// </summary>
        private DateTime m_dateinsert = DateTime.Now.Date;
        private DateTime m_dateupdate = DateTime.Now.Date;
        private string m_desc = string.Empty;
        private string m_shortdesc = string.Empty;
        private int m_stretap = 0;
        /// <summary>
        /// 0 means the building has never been inserted; Save uses it to choose between Insert and
        /// Update.
        /// </summary>
        private int m_property_id = 0;
        private int m_etag = 0;
        /// <summary>
        /// District attributes start with attribute id 0, which Save treats as not set and skips.
        /// </summary>
        private PropertyAtribut m_raion1 = new PropertyAtribut(0, Nomekl.AtributType.Raion1);
        private PropertyAtribut m_raion2 = new PropertyAtribut(0, Nomekl.AtributType.Raion2);
        private int m_id_usersite = 0;
        private string m_srok = string.Empty;
        /// <summary>
        /// Extras and heating keep one PropertyAtribut per chosen attribute id, and Save writes
        /// each one as a separate attribute row.
        /// </summary>
        private List<PropertyAtribut> m_property_extras = new List<PropertyAtribut>();
        private List<PropertyAtribut> m_property_otoplenie = new List<PropertyAtribut>();
        private int m_status = 0;
        /// <summary>
        /// nStatus maps to NSTATUS. nStatut is read from and updated in the nStatusAdmin column,
        /// while Insert writes it to both NSTATUT and nStatusAdmin.
        /// </summary>
        private int m_statut = 0;
        private string m_map = string.Empty;

        public int nID
        {
            get { return m_id; }
            set { m_id = value; }
        }
        public int NTYPEBUILDING
        {
            get { return m_type_building; }
            set { m_type_building = value; }
        }
        public int NSTRSMA
        {
            get { return m_strsma; }
            set { m_strsma = value; }
        }
        public int NPREDNAZN
        {
            get { return m_prednz; }
            set { m_prednz = value; }
        }
        public DateTime DDATEINSERT
        {
            get { return m_dateinsert; }
            set { m_dateinsert = value; }
        }
        public DateTime DDATEUPDATE
        {
            get { return m_dateupdate; }
            set { m_dateupdate = value; }
        }
        public string SZDESC
        {
            get { return m_desc; }
            set { m_desc = value; }
        }
        public string SZSHORTDESC
        {
            get { return m_shortdesc; }
            set { m_shortdesc = value; }
        }
        public int NSTRETAP
        {
            get { return m_stretap; }
            set { m_stretap = value; }
        }
        public int NPROP_ID
        {
            get { return m_property_id; }
            set { m_property_id = value; }
        }
        public int NETAG
        {
            get { return m_etag; }
            set { m_etag = value; }
        }
        /// <summary>
        /// There is no setter, so callers change the district by setting nID_Atribut on the
        /// returned object, as Load does.
        /// </summary>
        public PropertyAtribut Raion1
        {
            get { return m_raion1; }
        }
        public PropertyAtribut Raion2
        {
            get { return m_raion2; }
        }
        public int NID_USERSITE
        {
            get { return m_id_usersite; }
            set { m_id_usersite = value; }
        }
        public string SZSROK
        {
            get { return m_srok; }
            set { m_srok = value; }
        }
        public List<PropertyAtribut> PropertyExtras
        {
            get { return m_property_extras; }
        }
        /// <summary>
        /// Rebuilt on every read from the current list; for example, extras with ids 3, 7 and 9
        /// give "3,7,9".
        /// </summary>
        public string Extras
        {
            get { return AtributListToString(m_property_extras); }
        }
        public List<PropertyAtribut> PropertyOtoplenie
        {
            get { return m_property_otoplenie; }
        }
        public string Otoplenie
        {
            get { return AtributListToString(m_property_otoplenie); }
        }
        public int nStatus
        {
            get { return m_status; }
            set { m_status = value; }
        }
        public int nStatut
        {
            get { return m_statut; }
            set { m_statut = value; }
        }
        public string szMap
        {
            get { return m_map; }
            set { m_map = value; }
        }

        /// <summary>
        /// Превръща списък от атрибути в низ с идентификатори, разделени със запетая
        /// </summary>
        private string AtributListToString(List<PropertyAtribut> list)
        {
            string result = string.Empty;
            foreach (PropertyAtribut atribut in list)
            {
                // The first id is written without a leading comma, and an empty list returns an
                // empty string.
                if (result != string.Empty)
                {
                    result = result + "," + atribut.nID_Atribut.ToString();
                }
                else
                {
                    result = atribut.nID_Atribut.ToString();
                }
            }
            return result;
        }

        //
        //конструтор по подразбиране
        //
        public PropertyBuilding()
        {
            // A new building gets its id from Nomekl.Get_Next_ID with NPROP_ID still 0, so its
            // first Save inserts.
            nID = Nomekl.Get_Next_ID();
        }

        /// <summary>
        /// Конструтор използван за зареждане
        /// </summary>
        public PropertyBuilding(int id)
        {
            // Zero or a negative id gives a fresh, unsaved object instead of a load.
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
        /// Зарежда имот по id 
        /// </summary>
        private void Load()
        {
            using (SqlQuery sql = new SqlQuery())
            {
                // The reads below take nStatus from NSTATUS and nStatut from nStatusAdmin; the
                // property setters are used, so the values land in the same fields the getters
                // expose.
                string sqlStr = @"select NID, NTYPEBUILDING, NPREDNAZN, NSTRETAP, SZDESC,
                                          NSTRSMA, NETAG, DDATEINSERT, DDATEUPDATE, NPROP_ID,
                                          NID_USERSITE, NSTATUS, NSTATUT, SZMAP, nStatusAdmin, szShortDesc, SZSROK
                                   from PROPERTY_BUILDING 
                                   where nID = @ID ";
                sql.AddParameter("@ID", nID);
                SqlDataSet dtImot = sql.ExecDs(sqlStr);
                NTYPEBUILDING = (int)dtImot["NTYPEBUILDING"];
                NPREDNAZN = (int)dtImot["NPREDNAZN"];
                NSTRETAP = (int)dtImot["NSTRETAP"];
                SZDESC = (string)dtImot["SZDESC"];
                DDATEINSERT = (DateTime)dtImot["DDATEINSERT"];
                DDATEUPDATE = (DateTime)dtImot["DDATEUPDATE"];
                NETAG = (int)dtImot["NETAG"];
                NSTRSMA = (int)dtImot["NSTRSMA"];

                NPROP_ID = (int)dtImot["NPROP_ID"];
                nStatus = (int)dtImot["nStatus"];
                nStatut = (int)dtImot["nStatusAdmin"];
                NID_USERSITE = (int)dtImot["NID_USERSITE"];
                szMap = (string)dtImot["szMap"];
                SZSHORTDESC = (string)dtImot["szShortDesc"];
                SZSROK = (string)dtImot["SZSROK"];

                //Зареждане на атрибутите
                SqlDataSet dsAtributes = PropertyAtribut.Get(nID);
                // Each attribute row is routed by NID_TYPE_ATRIBUT: the two district types
                // overwrite Raion1 or Raion2, heating and extras are appended, and any other type
                // is ignored. Appending is enough because Load is called only from the
                // constructor, when both lists are still empty.
                foreach (DataRow drAtribut in dsAtributes)
                {
                    switch ((int)drAtribut["NID_TYPE_ATRIBUT"])
                    {
                        case (int)Nomekl.AtributType.Raion1:
                            {
                                Raion1.nID_Atribut = (int)drAtribut["NID_ATRIBUT"];
                                break;
                            }
                        case (int)Nomekl.AtributType.Raion2:
                            {
                                Raion2.nID_Atribut = (int)drAtribut["NID_ATRIBUT"];
                                break;
                            }
                        case (int)Nomekl.AtributType.Otoplenie:
                            {
                                PropertyOtoplenie.Add(
                                    new PropertyAtribut((int)drAtribut["NID_ATRIBUT"], Nomekl.AtributType.Otoplenie));
                                break;
                            }
                        case (int)Nomekl.AtributType.Extra:
                            {
                                PropertyExtras.Add(
                                    new PropertyAtribut((int)drAtribut["NID_ATRIBUT"], Nomekl.AtributType.Extra));
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Слага код в имота
        /// </summary>
        private void Set_PropID(SqlQuery sql)
        {
            // Runs inside the insert's transaction, so the NPROP_ID the database has just
            // generated for this nID can be read back into the object.
            string sqlStr = @"select NPROP_ID from PROPERTY_BUILDING where nID = @ID ";
            sql.AddParameter("@ID", nID);
            SqlDataSet dt = sql.ExecDs(sqlStr);
            NPROP_ID = (int)dt["NPROP_ID"];
        }
        /// <summary>
        /// Добавя имот в базата.
        /// Слага кода на имота
        /// </summary>
        private void Insert(SqlQuery sql)
        {
            // NPROP_ID comes from the GET_NEXT_PROP_ID generator and both dates from
            // current_timestamp, so those properties are not sent. @STATUT is used twice, filling
            // NSTATUT and nStatusAdmin with the same value.
            string sqlStr = @"insert into PROPERTY_BUILDING
                                  (NID, NTYPEBUILDING, NPREDNAZN, NSTRETAP, SZDESC, NSTRSMA,
                                   NETAG, DDATEINSERT, DDATEUPDATE, NPROP_ID, NID_USERSITE,
                                   NSTATUS, NSTATUT, nStatusAdmin, SZMAP, SZSHORTDESC, SZSROK)
                                  values
                                   (@ID,@NTYPEBUILDING, @NPREDNAZN, @NSTRETAP, @SZDESC, @NSTRSMA,
                                    @NETAG, current_timestamp, current_timestamp, Gen_ID(GET_NEXT_PROP_ID,1), @USERSITE,
                                    @STATUS, @STATUT, @STATUT, @MAP, @SHORTDESC, @SROK)";
            sql.AddParameter("@ID", nID);//int
            sql.AddParameter("@NTYPEBUILDING", NTYPEBUILDING);//int
            sql.AddParameter("@NPREDNAZN", NPREDNAZN);//int
            sql.AddParameter("@NSTRETAP", NSTRETAP);//int
            sql.AddParameter("@NSTRSMA", NSTRSMA); //int
            sql.AddParameter("@NETAG", NETAG); //int
            sql.AddParameter("@USERSITE", NID_USERSITE); //int

            sql.AddParameterString("@SZDESC", SZDESC);//string
            sql.AddParameter("@STATUS", nStatus);
            sql.AddParameter("@STATUT", nStatut);

            sql.AddParameterString("@MAP", szMap);
            sql.AddParameterString("@SHORTDESC", SZSHORTDESC);
            sql.AddParameterString("@SROK", SZSROK);

            sql.Exec(sqlStr);
            // Without this read, NPROP_ID would stay 0 and the next Save on this object would run
            // a second insert with the same nID instead of an update.
            Set_PropID(sql);
        }

        /// <summary>
        /// Коригира данните за имота
        /// </summary>
        private void Update(SqlQuery sql)
        {
            // DDATEUPDATE is set to current_date, while Insert uses current_timestamp.
            // DDATEINSERT, NPROP_ID and NID_USERSITE are left as they are.
            string sqlStr = @"update PROPERTY_BUILDING
                               set NTYPEBUILDING = @NTYPEBUILDING, 
                                   NPREDNAZN = @NPREDNAZN, 
                                   NSTRETAP = @NSTRETAP, 
                                   SZDESC = @SZDESC,
                                   DDATEUPDATE = current_date,                                    
                                   NSTRSMA = @NSTRSMA, 
                                   NETAG = @NETAG,
                                   NSTATUS = @STATUS,
                                   NSTATUSADMIN = @STATUT,
                                   SZMAP = @MAP,
                                   SZSHORTDESC = @SHORTDESC,
                                   SZSROK = @SROK
                               where nID = @ID";
            sql.AddParameter("@ID", nID);//int
            sql.AddParameter("@NTYPEBUILDING", NTYPEBUILDING);//int
            sql.AddParameter("@NPREDNAZN", NPREDNAZN);//int
            sql.AddParameter("@NSTRETAP", NSTRETAP);//int
            sql.AddParameter("@NSTRSMA", NSTRSMA); //int
            sql.AddParameter("@NETAG", NETAG); //int

            sql.AddParameterString("@SZDESC", SZDESC);//string
            sql.AddParameter("@STATUS", nStatus);
            sql.AddParameter("@STATUT", nStatut);

            sql.AddParameterString("@MAP", szMap);
            sql.AddParameterString("@SHORTDESC", SZSHORTDESC);
            sql.AddParameterString("@SROK", SZSROK);

            sql.Exec(sqlStr);
        }

        /// <summary>
        /// Записва данните за имота
        /// </summary>
        public void Save()
        {
            using (SqlQuery sql = new SqlQuery())
            {
                // The building row and its attributes share one SqlQuery and one transaction, so
                // they are committed together.
                sql.BeginTran();
                //Вмъкване или обновяване на данните за имота
                if (NPROP_ID == 0)
                {
                    // Example: a building made with the parameterless constructor has NPROP_ID 0
                    // and is inserted, while one loaded by id carries its stored code and is
                    // updated.
                    Insert(sql);
                }
                else
                {
                    Update(sql);
                }

                //изтриване на записите за атрибутите
                PropertyAtribut.Delete(sql, nID);

                //Атрибути от тип "Район1"
                if (Raion1.nID_Atribut > 0)
                {
                    // Attributes are rewritten from scratch after the delete, so removing an item
                    // from a list and saving drops its row, and a district with id 0 writes no
                    // row.
                    PropertyAtribut.Save(sql, Raion1, nID);
                }
                //Атрибути от тип "Район2"
                if (Raion2.nID_Atribut > 0)
                {
                    PropertyAtribut.Save(sql, Raion2, nID);
                }
                //Атрибути от тип "Екстри"
                foreach (PropertyAtribut atribut in PropertyExtras)
                {
                    PropertyAtribut.Save(sql, atribut, nID);
                }
                //Атрибути от тип "Отопление"
                foreach (PropertyAtribut atribut in PropertyOtoplenie)
                {
                    PropertyAtribut.Save(sql, atribut, nID);
                }
                //commit на транзакцията
                sql.CommitTran();
            }
        }

        /// <summary>
        /// Слага стойности в add-Extras
        /// </summary>
        /// <param name="extras"></param>
        internal void SetExtras(string extras)
        {
            // The list is cleared first, so the call replaces the extras rather than adding to
            // them.
            m_property_extras.Clear();
            ListItemCollection lic = Nomekl.ConvertStringToList(extras);
            foreach (ListItem li in lic)
            {
                m_property_extras.Add(new PropertyAtribut(
                    Nomekl.GetInteger(0, li.Value), Nomekl.AtributType.Extra));
            }
        }

        /// <summary>
        /// Слага стойности в add-Otopl
        /// </summary>
        /// <param name="otoplenie"></param>
        internal void SetOtoplenie(string otoplenie)
        {
            // Follows the same clear-then-fill pattern as SetExtras, producing Otoplenie
            // attributes.
            m_property_otoplenie.Clear();
            ListItemCollection lic = Nomekl.ConvertStringToList(otoplenie);
            foreach (ListItem li in lic)
            {
                m_property_otoplenie.Add(new PropertyAtribut(
                    Nomekl.GetInteger(0, li.Value), Nomekl.AtributType.Otoplenie));
            }
        }

        /// <summary>
        /// Списък от сгради
        /// </summary>
        /// <param name="default_value"></param>
        /// <param name="list"></param>
        static public void BuildingList(string default_value, ListItemCollection list)
        {
            // The target list is emptied first. A non-empty default_value is added as the first
            // item with value "0", followed by one item per building with its nID as value.
            list.Clear();
            using (SqlQuery sql = new SqlQuery())
            {
                // Only buildings with a non-empty short description are listed, least recently
                // updated first, since the order is ascending.
                string sqlStr = "select SZSHORTDESC, nID from PROPERTY_BUILDING where SZSHORTDESC <> '' order by dDateUpdate";
                SqlDataSet dt = sql.ExecDs(sqlStr);
                if (default_value != string.Empty)
                {
                    list.Add(new ListItem(default_value, "0"));
                }
                foreach (DataRow dr in dt)
                {
                    list.Add(new ListItem((string)dr["SZSHORTDESC"], ((int)dr["NID"]).ToString()));
                }
            }
        }

        /// <summary>
        /// Задава административен статус на имота 0/1
        /// </summary>
        /// <param name="id_prop"></param>
        /// <param name="status"></param>
        static public void SetAdminStatus(int id_prop, Int16 status)
        {
            using (SqlQuery sql = new SqlQuery())
            {
                //параметри
                sql.AddParameter("@NID", id_prop);
                // The Int16 is widened to int for the parameter; SQL_Base shows status labels for
                // nStatusAdmin 0, 1 and 2.
                sql.AddParameter("@STATUS", (int)status);
                //заявка за смяна на статуса
                string sqlStr = " update PROPERTY_BUILDING set nStatusAdmin = @STATUS where NID = @NID";
                sql.Exec(sqlStr);
            }
        }
        /// <summary>
        /// Изтрива сграда
        /// </summary>
        static public void Del(int id_prop)
        {
            using (SqlQuery sql = new SqlQuery())
            {
                // Attributes, the building row and the links from Property all change in one
                // transaction. Properties that pointed at this building are kept, with
                // nID_Building set to 0.
                sql.BeginTran();

                //Изтриване на атрибутите
                PropertyAtribut.Delete(sql, id_prop);

                //параметри
                sql.AddParameter("@NID", id_prop);
                //заявка за изтриване на данни
                string sqlStr = " delete from PROPERTY_BUILDING where NID = @NID";
                sql.Exec(sqlStr);

                //Нулира сградата за свързаните имоти
                sql.AddParameter("@NID", id_prop);
                sqlStr = @"update Property set nID_Building = 0 where nID_Building = @NID";
                sql.Exec(sqlStr);

                sql.CommitTran();
            }
        }


        #region SQL
        static public string SQL_Base(int first_row, int status)
        {
            string sqlStr = SQL_Base(string.Empty, string.Empty, status);
            // Replace is exact and case-sensitive, so only the leading "select P.nid" matches and
            // gains the FIRST row limit; for example, first_row 10 gives "select first 10 P.nid,
            // ...". Both colours are empty here.
            return sqlStr.Replace("select P.nid", "select first " + first_row.ToString() + " P.nid");
        }
        
        /// <summary>
        /// Базов SQL за извличане на сгради
        /// </summary>
        static public string SQL_Base(string bg_color, string font_color, int status)
        {
            // Colours become string literals with each single quote doubled and null taken as
            // empty, so a null colour gives '' as BackColor; the same pair is returned on every
            // row.
            string sqlStr = @"select P.nid, '" + (bg_color ?? string.Empty).Replace("'", "''") + @"' as BackColor, '" + (font_color ?? string.Empty).Replace("'", "''") + @"' as FontColor, P.nprop_id, P.ddateinsert, 
                            P.ddateupdate,
                            P.szdesc, 
                            P.szShortDesc,
                            P.szSrok,
                            Etag.szName as szEtag, 
                            TypeBuild.szName as SZTypeBuild,
                            Prednazn.szName as SZPrednazn,
                            StrEtap.szname as SZSTRETAP, 
                            TipStr.szname as SZTIPSTR, 
                            TypeUser.szName as SZOBIAVAOT,                           
                            (select SZRAION from Get_Raioni(P.nid)) as SZRAION,
                            case p.nStatusAdmin
                              when 2 then 2
                              else (select nID_Pic from get_default_pic(p.nid)) 
                            end as nID_Pic,                                                        
                        (select szResult from Get_First_Pics(p.nID)) as FirstPic, 
                        (select atribut_names from GET_ATRIBUT_NAMES(7,P.nID)) as SZEXTRAS, 

                         case P.nStatusAdmin when 0 then CAST(SubString(P.szDesc from 1 for 170) as Varchar(173))||'...' else '' end  as szDescShort, 
                        P.nID_UserSite, 
                        (select szResult from DateToString(P.dDateUpdate)) as dDateUpdateText, 
                        (select szResult from DateToString((select max(dDateUpdate+nDays) from Property where nID_Building = P.nID))) as dValidTo, 
                        P.nStatus,  
                        P.szMAP, 
                        P.nStatusAdmin, 
                          case P.nStatusAdmin 
                            when 0 then '' 
                            when 1 then 'БЛОКИРАНА!'
                            when 2 then 'НЕПРОВЕРЕНА'
                          end as szStatusAdmin,
                          U.SZEMAIL as SenderMail,
                         case P.nStatusAdmin when 0 then CAST(SubString(P.szDesc from 1 for 170) as Varchar(173))||'...' else '' end  as szDesc2  
                        from PROPERTY_Building P,
                          Nomenklatura StrEtap, 
                          Nomenklatura TipStr, 
                          Nomenklatura Etag,
                          Nomenklatura TypeUser, 
                          Nomenklatura TypeBuild,  
                          Nomenklatura Prednazn,
                          UserSite U 
                        where P.nstretap = StrEtap.nid 
                        and P.nstrsma = TipStr.nid 
                        and P.netag = Etag.nid 
                        and P.nID_UserSite = U.nID 
                        and P.nTypeBuilding = TypeBuild.nID
                        and P.nPrednazn = Prednazn.nID 
                        and U.nType = TypeUser.nID ";

            // Derived columns: nID_Pic is 2 when nStatusAdmin is 2, otherwise the default picture.
            // szDescShort and szDesc2 hold the first 170 characters plus "..." only for status 0.
            // dValidTo is the latest dDateUpdate plus nDays among the Property rows of this
            // building.
            switch (status)
            {
                // status 0 or 1 keeps only buildings with that nStatus; any other value adds no
                // filter, so every building is returned.
                case 0: { sqlStr += " and P.nstatus = 0"; break; }
                case 1: { sqlStr += " and P.nstatus = 1"; break; }
            }

            // The lookups are inner joins written in the where clause, so a building is left out
            // when any of its lookup ids, or its user, has no matching row.
            return sqlStr;
        }
        #endregion
    }
}
