/*
 * Loads, edits and saves one offer stored in the PROPERTY table, together with its attribute rows.
 * The constructor either takes an existing nID and loads the row and attributes through Load, or
 * reserves a fresh nID from Nomekl.Get_Next_ID. Save runs in one transaction: NPROP_ID == 0
 * selects Insert, otherwise Update, and then every attribute row for nID is deleted and rewritten
 * from Raion1, Raion2 and the two lists. Static members work on rows by id without an instance:
 * they set the admin status, delete a property, count a user's offers, renew a user's offers, and
 * build the listing SELECT text that callers run themselves.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;

namespace Solnerel
{
	public class Property
	{
		/// <summary>
		/// Filter values for the status argument of SQL_Base. Active (0) adds "P.nstatus = 0" and
		/// InActive (1) adds "P.nstatus = 1". All (-1) matches no case in that switch, so no
		/// nstatus condition is added.
		/// </summary>
		public static class PropertyStatus
		{
			/// <summary>
			/// Визуализиране на всички оферти
			/// </summary>
			public const short All = -1;

			/// <summary>
			/// Визуализиране само на активните
			/// </summary>
			public const short Active = 0;

			/// <summary>
			/// Визуализиране само на неактивните
			/// </summary>
			public const short InActive = 1;
		}

		#region PROPERTY

		/// <summary>
		/// Key used by every query in this class. The constructors set it from the argument when it
		/// is above 0, and from Nomekl.Get_Next_ID otherwise.
		/// </summary>
		public int nID
		{
			get { return m_id; }
			set { m_id = value; }
		}

		public int NID_Building
		{
			get { return m_id_build; }
			set { m_id_build = value; }
		}

		public int NUSLUGA
		{
			get { return m_usluga; }
			set { m_usluga = value; }
		}
		public int NTIPSTR
		{
			get { return m_tipstr; }
			set { m_tipstr = value; }
		}
		public int NKOMISION
		{
			get { return m_komision; }
			set { m_komision = value; }
		}
		public int NOFFERFROM
		{
			get { return m_offerfrom; }
			set { m_offerfrom = value; }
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
		public int NTIPIMOT
		{
			get { return m_tipimot; }
			set { m_tipimot = value; }
		}
		public int NSTRETAP
		{
			get { return m_stretap; }
			set { m_stretap = value; }
		}
		public double NCENA
		{
			get { return m_cena; }
			set { m_cena = value; }
		}
		public double NSIZETOTAL
		{
			get { return m_size_total; }
			set { m_size_total = value; }
		}
		public double NSIZECLEAR
		{
			get { return m_size_clear; }
			set { m_size_clear = value; }
		}
		/// <summary>
		/// Zero means the row has not been inserted yet, and Save uses that test to choose Insert
		/// over Update. Insert lets the database generate the value and Set_PropID copies it back,
		/// so a second Save on the same object updates the row.
		/// </summary>
		public int NPROP_ID
		{
			get { return m_property_id; }
			set { m_property_id = value; }
		}
		public string SZPROP_ID_CLIENT
		{
			get { return m_prop_id_client; }
			set { m_prop_id_client = value; }
		}
		public int NSYST
		{
			get { return m_syst; }
			set { m_syst = value; }
		}
		public int NVAL
		{
			get { return m_val; }
			set { m_val = value; }
		}
		public double NLAND
		{
			get { return m_land; }
			set { m_land = value; }
		}
		public int NETAG
		{
			get { return m_etag; }
			set { m_etag = value; }
		}
		public int NETAGTOTAL
		{
			get { return m_etag_total; }
			set { m_etag_total = value; }
		}
		/// <summary>
		/// Raion1 and Raion2 are read-only references to attribute objects created with attribute
		/// id 0. Load and callers change their nID_Atribut in place, and Save writes either one
		/// only when that id is above 0.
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
		/// <summary>
		/// The list itself is returned, so callers add or remove items in place. Save writes every
		/// item in it, and Extras reads it.
		/// </summary>
		public System.Collections.Generic.List<PropertyAtribut> PropertyExtras
		{
			get { return m_property_extras; }
		}
		/// <summary>
		/// Joins the nID_Atribut values with commas, for example ids 3, 7 and 12 give "3,7,12". An
		/// empty list gives an empty string.
		/// </summary>
		public string Extras
		{
			get { return AtributListToString(m_property_extras); }
		}
		public System.Collections.Generic.List<PropertyAtribut> PropertyOtoplenie
		{
			get { return m_property_otoplenie; }
		}
		public string Otoplenie
		{
			get { return AtributListToString(m_property_otoplenie); }
		}
		public int nDays
		{
			get { return m_days; }
			set { m_days = value; }
		}
		public int nStatus
		{
			get { return m_status; }
			set { m_status = value; }
		}
		public string szMap
		{
			get { return m_map; }
			set { m_map = value; }
		}
		public int nStatut
		{
			get { return m_statut; }
			set { m_statut = value; }
		}

		/// <summary>
		/// Only a stored value of 1 reads as true, so any other integer loaded into m_alarmme, such
		/// as 2, reads false. The setter stores only 1 or 0.
		/// </summary>
		public bool bAlarmMe
		{
			get { return m_alarmme == 1; }
			set { m_alarmme = value ? 1 : 0; }
		}
		#endregion

		#region Private Properties

		/// <summary>
		/// The empty-string check decides whether a comma is needed, so the first id is written
		/// bare and each later one gets a leading comma. For ids 4 and 9, s becomes "4" and then
		/// "4,9". A null list would throw at the foreach.
		/// </summary>
		private string AtributListToString(System.Collections.Generic.List<PropertyAtribut> list)
		{
			string s = string.Empty;
			foreach (PropertyAtribut item in list)
			{
				if (s != string.Empty)
				{
					s += "," + item.nID_Atribut.ToString();
				}
				else
				{
					s = item.nID_Atribut.ToString();
				}
			}
			return s;
		}

		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal, for example
		/// a'b becomes a''b. Null becomes an empty string. SQL_Base uses this for the three color
		/// arguments.
		/// </summary>
		private static string EscapeSql(string value)
		{
			return value == null ? string.Empty : value.Replace("'", "''");
		}

		#endregion

		#region PROPERTY

		private int m_id = 0;
		private int m_id_build = 0;
		private int m_usluga = 0;
		private int m_tipstr = 0;
		private int m_komision = 0;
		private int m_offerfrom = 0;
		/// <summary>
		/// Both dates default to today at midnight. Insert ignores these fields and uses
		/// current_date in the database, so the values matter only for objects that were never
		/// loaded.
		/// </summary>
		private DateTime m_dateinsert = DateTime.Now.Date;
		private DateTime m_dateupdate = DateTime.Now.Date;
		private string m_desc = string.Empty;
		private int m_tipimot = 0;
		private int m_stretap = 0;
		private double m_cena = 0;
		private double m_size_total = 0;
		private double m_size_clear = 0;
		private int m_property_id = 0;
		private string m_prop_id_client = string.Empty;
		private int m_syst = 0;
		private int m_val = 0;
		private double m_land = 0;
		private int m_etag = 0;
		private int m_etag_total = 0;
		private PropertyAtribut m_raion1 =
			new PropertyAtribut(0, Nomekl.AtributType.Raion1);
		private PropertyAtribut m_raion2 =
			new PropertyAtribut(0, Nomekl.AtributType.Raion2);
		private int m_id_usersite = 0;
		private System.Collections.Generic.List<PropertyAtribut> m_property_extras =
			new System.Collections.Generic.List<PropertyAtribut>();
		private System.Collections.Generic.List<PropertyAtribut> m_property_otoplenie =
			new System.Collections.Generic.List<PropertyAtribut>();

		/// <summary>
		/// New objects default to 7 days. The listing and count queries add nDays to dDateUpdate to
		/// get the valid-to date. m_alarmme starts at 1, so bAlarmMe is true by default.
		/// </summary>
		private int m_days = 7;
		private int m_status = 0;
		private string m_map = string.Empty;
		private int m_statut = 0;
		private int m_alarmme = 1;
		#endregion
		/// <summary>
		/// Reserves a new nID, while NPROP_ID stays 0, so the first Save inserts.
		/// </summary>
		public Property()
		{
			nID = Nomekl.Get_Next_ID();
		}

		/// <summary>
		/// An id of zero or less is treated like the parameterless constructor and gets a new nID
		/// without loading anything. An id above 0 is loaded at once, and the next Save then
		/// depends on the NPROP_ID read from the row.
		/// </summary>
		public Property(int id)
		{
			if (id > 0)
			{
				this.nID = id;
				Load();
			}
			else
			{
				nID = Nomekl.Get_Next_ID();
			}
		}

		/// <summary>
		/// Each column is cast straight from ds[...] to the property's type. NID is selected but
		/// not reassigned, because nID was already set by the constructor. m_alarmme is assigned
		/// directly so the raw integer is kept, not the bool view.
		/// </summary>
		private void Load()
		{
			using (SqlQuery sql = new SqlQuery())
			{
				string sql_text = @"select NID, NUSLUGA, NTIPSTR, NKOMISION, NOFFERFROM, DDATEINSERT,
                                          DDATEUPDATE, SZDESC, NTIPIMOT, NSTRETAP, NCENA, NSIZETOTAL,
                                          NSIZECLEAR, SZPROP_ID_CLIENT, NPROP_ID, NSYST, NVAL, NLAND, 
                                          NETAG, NETAGTOTAL, NDAYS, NSTATUS, SZMAP, nStatusAdmin, nAlarmMe,
                                          NID_USERSITE, NID_BUILDING  
                                   from PROPERTY 
                                   where nID = @ID ";
				sql.AddParameter("@ID", this.nID);
				SqlDataSet ds = sql.ExecDs(sql_text);
				NUSLUGA = (int)ds["NUSLUGA"];
				NTIPSTR = (int)ds["NTIPSTR"];
				NKOMISION = (int)ds["NKOMISION"];
				NOFFERFROM = (int)ds["NOFFERFROM"];
				DDATEINSERT = (DateTime)ds["DDATEINSERT"];
				DDATEUPDATE = (DateTime)ds["DDATEUPDATE"];
				SZDESC = (string)ds["SZDESC"];
				NTIPIMOT = (int)ds["NTIPIMOT"];
				NSTRETAP = (int)ds["NSTRETAP"];
				NCENA = (double)ds["NCENA"];
				NSIZETOTAL = (double)ds["NSIZETOTAL"];
				NSIZECLEAR = (double)ds["NSIZECLEAR"];
				SZPROP_ID_CLIENT = (string)ds["SZPROP_ID_CLIENT"];
				NPROP_ID = (int)ds["NPROP_ID"];
				NSYST = (int)ds["NSYST"];
				NVAL = (int)ds["NVAL"];
				NLAND = (double)ds["NLAND"];
				NETAG = (int)ds["NETAG"];
				NETAGTOTAL = (int)ds["NETAGTOTAL"];
				nDays = (int)ds["nDays"];
				nStatus = (int)ds["nStatus"];
				szMap = (string)ds["szMap"];
				nStatut = (int)ds["nStatusAdmin"];
				m_alarmme = (int)ds["nAlarmMe"];
				NID_USERSITE = (int)ds["NID_USERSITE"];
				NID_Building = (int)ds["NID_BUILDING"];

				#region PROPERTY ATRIBUT

				// Rows are appended to the lists without clearing them first. This relies on the
				// lists starting empty from the field initializers and on Load being called only
				// from the constructor.
				SqlDataSet ds_pr_at = PropertyAtribut.Get(nID);
				foreach (DataRow dr in ds_pr_at)
				{
					// Rows of any other attribute type are ignored here.
					switch ((int)dr["NID_TYPE_ATRIBUT"])
					{
						case (int)Nomekl.AtributType.Raion1:
							Raion1.nID_Atribut = (int)dr["NID_ATRIBUT"];
							break;
						case (int)Nomekl.AtributType.Raion2:
							Raion2.nID_Atribut = (int)dr["NID_ATRIBUT"];
							break;
						case (int)Nomekl.AtributType.Otoplenie:
							PropertyOtoplenie.Add
								(new PropertyAtribut(
								 (int)dr["NID_ATRIBUT"],
								 Nomekl.AtributType.Otoplenie));
							break;
						case (int)Nomekl.AtributType.Extra:
							PropertyExtras.Add
								(new PropertyAtribut(
								 (int)dr["NID_ATRIBUT"],
								 Nomekl.AtributType.Extra));
							break;
					}
				}

				#endregion
			}
		}

		/// <summary>
		/// Reads back the NPROP_ID that Insert let the database generate. It uses the caller's
		/// SqlQuery, so the read happens inside the same transaction as the insert.
		/// </summary>
		private void Set_PropID(SqlQuery sql)
		{
			string sql_text = "select NPROP_ID from PROPERTY where nID = @ID ";
			sql.AddParameter("@ID", nID);
			SqlDataSet ds = sql.ExecDs(sql_text);
			NPROP_ID = (int)ds["NPROP_ID"];
		}

		/// <summary>
		/// DDATEINSERT and DDATEUPDATE come from current_date in the database, and NPROP_ID comes
		/// from the GET_NEXT_PROP_ID generator, not from the fields. The in-memory dates are not
		/// refreshed afterwards; only NPROP_ID is copied back, by Set_PropID.
		/// </summary>
		private void Insert(SqlQuery sql)
		{
			string sql_text = @"insert into PROPERTY
                                  (NID, NUSLUGA, NTIPSTR, NKOMISION, NOFFERFROM, DDATEINSERT,
                                   DDATEUPDATE, SZDESC, NTIPIMOT, NSTRETAP, NCENA, NSIZETOTAL,
                                   NSIZECLEAR, SZPROP_ID_CLIENT, NPROP_ID, NSYST, NVAL,
                                   NLAND, NETAG, NETAGTOTAL, NID_USERSITE, NDAYS, NSTATUS, SZMAP, nStatusAdmin, 
                                   nAlarmMe, NID_BUILDING)
                                  values
                                   (@ID,@NUSLUGA, @NTIPSTR, @NKOMISION, @NOFFERFROM, current_date,
                                    current_date, @SZDESC, @NTIPIMOT, @NSTRETAP, @NCENA, @NSIZETOTAL,
                                    @NSIZECLEAR, @SZPROP_ID_CLIENT, Gen_ID(GET_NEXT_PROP_ID,1), @NSYST, @NVAL,
                                    @NLAND, @NETAG1, @NETAGTOTAL, @USERSITE, @DAYS, @STATUS, @MAP, @STATUT, 
                                    @ALARMME, @BUILDID)";
			sql.AddParameter("@ID", nID);
			sql.AddParameter("@NUSLUGA", NUSLUGA);
			sql.AddParameter("@NTIPSTR", NTIPSTR);
			sql.AddParameter("@NKOMISION", NKOMISION);
			sql.AddParameter("@NOFFERFROM", NOFFERFROM);
			sql.AddParameterString("@SZDESC", SZDESC);
			sql.AddParameter("@NTIPIMOT", NTIPIMOT);
			sql.AddParameter("@NSTRETAP", NSTRETAP);
			sql.AddParameter("@NCENA", NCENA);
			sql.AddParameter("@NSIZETOTAL", NSIZETOTAL);
			sql.AddParameter("@NSIZECLEAR", NSIZECLEAR);
			sql.AddParameterString("@SZPROP_ID_CLIENT", SZPROP_ID_CLIENT);
			sql.AddParameter("@NSYST", NSYST);
			sql.AddParameter("@NVAL", NVAL);
			sql.AddParameter("@NLAND", NLAND);
			sql.AddParameter("@NETAG1", NETAG);
			sql.AddParameter("@NETAGTOTAL", NETAGTOTAL);
			sql.AddParameter("@USERSITE", this.NID_USERSITE);
			sql.AddParameter("@DAYS", nDays);
			sql.AddParameter("@STATUS", nStatus);
			sql.AddParameterString("@MAP", szMap);
			sql.AddParameter("@STATUT", nStatut);
			sql.AddParameter("@ALARMME", m_alarmme);
			sql.AddParameter("@BUILDID", NID_Building);

			sql.Exec(sql_text);

			Set_PropID(sql);
		}

		/// <summary>
		/// Leaves NID_USERSITE, DDATEINSERT and NPROP_ID unchanged in the row. DDATEUPDATE is set
		/// to current_date in the database, but the DDATEUPDATE field on this object keeps its old
		/// value.
		/// </summary>
		private void Update(SqlQuery sql)
		{
			string sql_text = @"update PROPERTY
                               set NUSLUGA = @NUSLUGA, 
                                   NTIPSTR = @NTIPSTR, 
                                   NKOMISION = @NKOMISION, 
                                   NOFFERFROM = @NOFFERFROM,
                                   DDATEUPDATE = current_date, 
                                   SZDESC = @SZDESC,
                                   NTIPIMOT = @NTIPIMOT, 
                                   NSTRETAP = @NSTRETAP,
                                   NCENA = @NCENA,
                                   NSIZETOTAL = @NSIZETOTAL,
                                   NSIZECLEAR = @NSIZECLEAR, 
                                   SZPROP_ID_CLIENT = @SZPROP_ID_CLIENT,
                                   NSYST = @NSYST,
                                   NVAL = @NVAL,
                                   NLAND = @NLAND,
                                   NETAG = @NETAG1, 
                                   NETAGTOTAL = @NETAGTOTAL,
                                   NDAYS = @DAYS,
                                   NSTATUS = @STATUS,
                                   SZMAP = @MAP,
                                   NSTATUSADMIN = @STATUT,
                                   NALARMME = @ALARMME,
                                   NID_BUILDING = @BUILDID  
                               where nID = @ID";

			sql.AddParameter("@ID", this.nID);
			sql.AddParameter("@NUSLUGA", this.NUSLUGA);
			sql.AddParameter("@NTIPSTR", this.NTIPSTR);
			sql.AddParameter("@NKOMISION", this.NKOMISION);
			sql.AddParameter("@NOFFERFROM", this.NOFFERFROM);
			sql.AddParameterString("@SZDESC", this.SZDESC);
			sql.AddParameter("@NTIPIMOT", this.NTIPIMOT);
			sql.AddParameter("@NSTRETAP", this.NSTRETAP);
			// Price and the two sizes are bound as decimal here, while Insert binds the double
			// values.
			sql.AddParameter("@NCENA", (decimal)this.NCENA);
			sql.AddParameter("@NSIZETOTAL", (decimal)this.NSIZETOTAL);
			sql.AddParameter("@NSIZECLEAR", (decimal)this.NSIZECLEAR);
			sql.AddParameterString("@SZPROP_ID_CLIENT", this.SZPROP_ID_CLIENT);
			sql.AddParameter("@NSYST", this.NSYST);
			sql.AddParameter("@NVAL", this.NVAL);
			sql.AddParameter("@NLAND", this.NLAND);
			sql.AddParameter("@NETAG1", this.NETAG);
			sql.AddParameter("@NETAGTOTAL", this.NETAGTOTAL);
			sql.AddParameter("@DAYS", this.nDays);
			sql.AddParameter("@STATUS", this.nStatus);
			sql.AddParameterString("@MAP", this.szMap);
			sql.AddParameter("@STATUT", this.nStatut);
			sql.AddParameter("@ALARMME", this.m_alarmme);
			sql.AddParameter("@BUILDID", NID_Building);

			sql.Exec(sql_text);
		}

		/// <summary>
		/// Every statement runs on one SqlQuery between BeginTran and CommitTran, so the row write
		/// and the attribute rewrite commit together. An exception before CommitTran skips the
		/// commit.
		/// </summary>
		public void Save()
		{
			using (SqlQuery sql = new SqlQuery())
			{
				sql.BeginTran();

				if (NPROP_ID == 0)
				{
					Insert(sql);
				}
				else
				{
					Update(sql);
				}

				#region PROPERTY ATRIBUT

				// All existing attribute rows are deleted before saving the current ones. Items
				// removed in memory therefore disappear from the database, and items still present
				// are not duplicated.
				PropertyAtribut.Delete(sql, nID);

				// A Raion left at its initial attribute id of 0 produces no row.
				if (Raion1.nID_Atribut > 0)
				{
					PropertyAtribut.Save(sql, Raion1, nID);
				}

				if (Raion2.nID_Atribut > 0)
				{
					PropertyAtribut.Save(sql, Raion2, nID);
				}

				// Extras and heating attributes are saved without the id check used for Raion1 and
				// Raion2, so an item parsed as 0 by SetExtras or SetOtoplenie is written too.
				foreach (PropertyAtribut atr in PropertyExtras)
				{
					PropertyAtribut.Save(sql, atr, nID);
				}

				foreach (PropertyAtribut atr in PropertyOtoplenie)
				{
					PropertyAtribut.Save(sql, atr, nID);
				}

				#endregion

				sql.CommitTran();
			}
		}

		/// <summary>
		/// Replaces the whole list. The string is split by Nomekl.ConvertStringToList, and each
		/// item's Value goes through Nomekl.GetInteger together with 0 before being wrapped as an
		/// Extra attribute. Nothing is written until Save.
		/// </summary>
		internal void SetExtras(string extras)
		{
			m_property_extras.Clear();
			ListItemCollection lic = Nomekl.ConvertStringToList(extras);
			foreach (ListItem li in lic)
			{
				m_property_extras.Add(
					new PropertyAtribut(
						Nomekl.GetInteger(0, li.Value),
						Nomekl.AtributType.Extra));
			}
		}

		/// <summary>
		/// Same as SetExtras, but fills the Otoplenie list with attributes of type Otoplenie.
		/// </summary>
		internal void SetOtoplenie(string otoplenie)
		{
			m_property_otoplenie.Clear();
			ListItemCollection lic = Nomekl.ConvertStringToList(otoplenie);
			foreach (ListItem li in lic)
			{
				m_property_otoplenie.Add(
					new PropertyAtribut(
						Nomekl.GetInteger(0, li.Value),
						Nomekl.AtributType.Otoplenie));
			}
		}

		/// <summary>
		/// The short status is concatenated as its digits, so for example 1 gives "set nStatusAdmin
		/// = 1". This runs outside any transaction and does not touch attribute rows. SQL_Base
		/// shows labels for 0, 1 and 2.
		/// </summary>
		public static void SetAdminStatus(int id_prop, short status)
		{
			using (SqlQuery sql = new SqlQuery())
			{
				sql.AddParameter("@NID", id_prop);
				string sql_text = @" update PROPERTY set nStatusAdmin = "
				                  + status.ToString() + " where NID = @NID";
				sql.Exec(sql_text);
			}
		}

		/// <summary>
		/// Attribute rows are deleted before the PROPERTY row, and both deletes share one
		/// transaction.
		/// </summary>
		public static void Del(int id_prop)
		{
			using (SqlQuery sql = new SqlQuery())
			{
				sql.BeginTran();

				PropertyAtribut.Delete(sql, id_prop);

				sql.AddParameter("@NID", id_prop);
				string sql_text = @" delete from PROPERTY where NID = @NID";
				sql.Exec(sql_text);

				sql.CommitTran();
			}
		}

		#region SQL Functions

		/// <summary>
		/// Adds a row limit by rewriting the leading "select P.nid". For first_row 10 it becomes
		/// "select first 10 P.nid". The match is case-sensitive and the subqueries never contain
		/// that exact text, so only the leading select changes.
		/// </summary>
		public static string SQL_Base(int first_row, int status)
		{
			string sql = SQL_Base(status);
			return sql.Replace("select P.nid",
				"select first " + first_row.ToString() + " P.nid");
		}

		/// <summary>
		/// Passes empty colors, so the BackColor and FontColor columns come back as empty strings.
		/// </summary>
		public static string SQL_Base(int status)
		{
			return SQL_Base(string.Empty, string.Empty, string.Empty, status);
		}

		/// <summary>
		/// The colors are embedded as escaped literals; status goes only to the nstatus switch at
		/// the end.
		/// </summary>
		public static string SQL_Base(string back_color, string font_color, string povd_color, int status)
		{
			// The lookup tables are inner-joined through the WHERE clause, so a property missing a
			// match in any of them, such as an nval with no Valuta row, is left out of the result.
			// nCenaM2 returns 0 when nsizetotal is 0 to avoid dividing by zero. nID_Pic is the
			// literal 2 for nStatusAdmin 2; otherwise it comes from get_default_pic.
			string sql = @"select P.nid, 
                            P.nprop_id, 
                            P.ddateinsert, 
                            P.ddateupdate,
                            P.szdesc, 
                            P.ncena, 
                            P.nsizetotal,
                            P.nsizeclear, 
                            P.szprop_id_client, 
                            P.nland,
                            Etag.szName as szEtag, 
                            Etag_Total.szname as  SZEtagTotal,  
                            Usl.szname as SZUSLUGA,
                            StrEtap.szname as SZSTRETAP, 
                            Komision.szname as SZKOMISION,
                            TipStr.szname as SZTIPSTR,
                            TipImot.szname as SZTIPIMOT,
                            Val.szname as SZVAL,
                            (select SZRAION from Get_Raioni(P.nid)) as SZRAION,
                            case p.nStatusAdmin
                              when 2 then 2
                              else (select nID_Pic from get_default_pic(p.nid)) 
                            end as nID_Pic,
                            (p.nCena * v.nValue) as NCENA_BGN,
                            (select atribut_names from GET_ATRIBUT_NAMES(5,P.nID)) as SZOTOPLENIE,
                            case P.nsizetotal
                              when 0 then 0
                              else P.ncena/P.nsizetotal
                            end as nCenaM2, 
                            
                            case P.nval ";
			// Builds one CASE branch per currency from Valuta.ValList. Text is compared with
			// P.nval and Value multiplies the price, for example Text "3" and Value "1.5" give "
			// when 3 then p.nCena*1.5". Both are inserted unquoted, and an nval with no branch
			// yields null.
			foreach (ListItem li in Valuta.ValList())
			{
				sql += " when " + li.Text + " then p.nCena*" + li.Value;
			}

			sql += " end as nCenaBGN,  " +
			       "case p.nsizetotal    " +
			       "when 0 then 0    " +
			       "else      " +
			       "case P.nval ";

			// Same branches as nCenaBGN, each divided by p.nsizetotal. The outer CASE returns 0
			// first when nsizetotal is 0, so the division never sees zero.
			foreach (ListItem li in Valuta.ValList())
			{
				sql += " when " + li.Text +
				       " then p.nCena*" + li.Value +
				       "/p.nsizetotal ";
			}
			// BackColor is povd_color while an unexpired property_vip row of nType 2 exists, and
			// back_color otherwise. szDescShort is the first 170 characters plus "..." only when
			// nStatusAdmin is 0. dDateValidTo is dDateUpdate + nDays. szStatusAdmin has labels
			// only for 0, 1 and 2, and any other value gives null.
			sql += @" end end as nCenaBGNM2,  
                      (select szResult from Get_First_Pics(p.nID)) as FirstPic,  
                      case (select 1 from property_vip pv where pv.nid_prop = p.nid and pv.ntype = 2 and pv.ddateto > current_timestamp )    
                        when 1 then '" + EscapeSql(povd_color) + @"'    
                        else '" + EscapeSql(back_color) + @"'  
                      end as BackColor,  '" + EscapeSql(font_color) + @"' as FontColor,  
                      TypeUser.szName as SZOBIAVAOT, 
                      (select atribut_names from GET_ATRIBUT_NAMES(7,P.nID)) as SZEXTRAS,  
                      case P.nStatusAdmin 
                        when 0 then CAST(SubString(P.szDesc from 1 for 170) as Varchar(173))||'...' 
                        else '' 
                      end  as szDescShort,  P.nID_UserSite,  
                      (select szResult from DateToString(P.dDateUpdate)) as dDateUpdateText,  
                      (select szResult from DateToString(P.dDateUpdate+P.nDays)) as dValidTo,  
                      (dDateUpdate+nDays) as dDateValidTo, P.nStatus, P.nVal, Syst.szName as szSyst,  
                      (select (select szResult from DateToString(dDateTo)) from property_vip where nID_Prop = P.nID and nType = 0) as dDateTo_VIP,  
                      (select (select szResult from DateToString(dDateTo)) from property_vip where nID_Prop = P.nID and nType = 1) as dDateTo_VIPLink,  
                      (select (select szResult from DateToString(dDateTo)) from property_vip where nID_Prop = P.nID and nType = 2) as dDateTo_Povd,  
                      P.szMAP,  
                      case (select 1 from property_vip pv where pv.nid_prop = p.nid and pv.ntype = 0 and pv.ddateto > current_timestamp )    
                        when 1 then 'ВИП обява'    
                        else ''  
                      end as szVIP,  
                      P.nStatusAdmin, 
                      case P.nStatusAdmin 
                        when 0 then '' 
                        when 1 then 'БЛОКИРАНА!'
                        when 2 then 'НЕПРОВЕРЕНА'
                      end as szStatusAdmin,
                      P.NALARMME,
                      U.SZEMAIL as SenderMail 
                    from PROPERTY P, 
                      Nomenklatura Usl, 
                      Nomenklatura StrEtap, 
                      Nomenklatura Komision, 
                      Nomenklatura TipStr, 
                      Nomenklatura TipImot, 
                      Nomenklatura Val, 
                      Nomenklatura Etag,
                      Nomenklatura Etag_Total, 
                      Nomenklatura TypeUser, 
                      Nomenklatura Syst, 
                      Valuta V, 
                      UserSite U 
                    where P.nusluga = Usl.nid 
                    and P.nstretap = StrEtap.nid 
                    and P.nkomision = Komision.nid 
                    and P.ntipstr = TipStr.nid 
                    and P.ntipimot = TipImot.nid 
                    and P.nval = Val.nid 
                    and P.netag = Etag.nid 
                    and P.netagtotal = Etag_Total.nid  
                    and P.nVal = V.nID_Valuta 
                    and P.nID_UserSite = U.nID 
                    and P.nSyst = Syst.nID  
                    and U.nType = TypeUser.nID ";

			// All, and any status other than Active or InActive, adds no nstatus filter.
			switch (status)
			{
				case PropertyStatus.Active:
					sql += " and P.nstatus = 0";
					break;
				case PropertyStatus.InActive:
					sql += " and P.nstatus = 1";
					break;
			}

			return sql;
		}

		#endregion

		/// <summary>
		/// Returns rows of (nCount, nType). -1 counts unexpired offers with nstatus 0, and -2
		/// counts expired offers or offers with nstatus 1. There is also one row for each
		/// property_vip nType that has unexpired entries. Example: an offer updated 10 days ago
		/// with ndays 7 counts under -2. An unexpired offer whose nstatus is neither 0 nor 1 is
		/// counted in neither group.
		/// </summary>
		public static SqlDataSet GetPropertyCountByStatus(int id_user)
		{
			using (SqlQuery sql = new SqlQuery())
			{
				string sql_text =
					@"select count(*) as nCount, -1 as nType from Property P
                                   where P.ddateupdate + P.ndays >= current_timestamp
                                   and P.nstatus = 0
                                   and P.nid_usersite = @user
                                   union all
                                   select count(*) nCount, -2 as nType from Property P
                                   where (P.ddateupdate + P.ndays < current_timestamp
                                          or P.nstatus = 1)
                                   and P.nid_usersite = @user
                                   union all
                                   select count(*), nType from property_vip pv
                                   where pv.nid_prop in (select nID from Property p where p.nid_usersite = @user)
                                   and pv.ddateto > current_timestamp
                                   group by nType  ";
				sql.AddParameter("@user", id_user);
				return sql.ExecDs(sql_text);
			}
		}

		/// <summary>
		/// Renews a user's nstatus-0 offers that would expire within count_days from now, including
		/// those already expired. It sets ddateupdate to now and ndays to count_days. With
		/// count_days 30, an offer expiring in 10 days is moved to 30 days from now, and one
		/// expiring in 40 days is left alone. count_days is concatenated as integer text.
		/// </summary>
		public static void ActivateOffers(int id_user, int count_days)
		{
			using (SqlQuery sql = new SqlQuery())
			{
				string sql_text =
					@" update Property P
                                    set P.ddateupdate = current_timestamp,
                                       P.ndays = " + count_days.ToString() +
					@" where P.ddateupdate + P.ndays < current_timestamp + " + count_days.ToString() +
					@" and P.nstatus = 0
                                    and P.nid_usersite = @user";

				sql.AddParameter("@user", id_user);

				sql.Exec(sql_text);
			}
		}
	}
}
