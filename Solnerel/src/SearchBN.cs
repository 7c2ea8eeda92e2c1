/*
 * Holds one saved property-search request (service, area, price and floor ranges with a currency,
 * plus attribute/group pairs) and stores it in SEARCH_MAIN, with its attributes kept through
 * SearchAtribut. An instance either takes a fresh id from Nomekl or loads an existing row by id.
 * Save then replaces the stored row and all its attributes in one transaction. The static
 * GetSearch overloads work the other way: they find current requests that a given property
 * satisfies. Search and UserSearch return display rows with names, attribute lists and
 * caller-supplied colours.
 */
namespace Solnerel
{
	public class SearchBN
	{
		#region Members
		int m_id = 0;
		int m_id_usersite = 0;
		/// <summary>
		/// Request number from NID_NUM; it stays 0 until the request has been inserted or loaded.
		/// </summary>
		int m_search_id = 0;
		int m_usluga = 0;
		double m_plosht_from = 0;
		double m_plosht_to = 0;
		double m_price_from = 0;
		double m_price_to = 0;
		int m_valuta = 0;
		int m_etag_from = 0;
		int m_etag_to = 0;

		/// <summary>
		/// Attribute/group pairs, filled by Load or AddAtribut. Save writes the whole list back
		/// after removing every stored attribute of this request.
		/// </summary>
		System.Collections.Generic.List<Solnerel.SearchAtribut> m_atributes = new
			System.Collections.Generic.List<Solnerel.SearchAtribut>();
		#endregion

		#region Properties
		public int nID
		{
			set { m_id = value; }
			get { return m_id; }
		}

		public int nID_UserSite
		{
			set { m_id_usersite = value; }
			get { return m_id_usersite; }
		}

		public int nSearch_ID
		{
			set { m_search_id = value; }
			get { return m_search_id; }
		}

		public int NUSLUGA
		{
			set { m_usluga = value; }
			get { return m_usluga; }
		}

		public double nPloshtFrom
		{
			set { m_plosht_from = value; }
			get { return m_plosht_from; }
		}

		public double nPloshtTo
		{
			set { m_plosht_to = value; }
			get { return m_plosht_to; }
		}

		public double nPriceFrom
		{
			set { m_price_from = value; }
			get { return m_price_from; }
		}

		public double nPriceTo
		{
			set { m_price_to = value; }
			get { return m_price_to; }
		}

		public int NVALUTA
		{
			set { m_valuta = value; }
			get { return m_valuta; }
		}

		public int nEtagFrom
		{
			set { m_etag_from = value; }
			get { return m_etag_from; }
		}

		public int nEtagTo
		{
			set { m_etag_to = value; }
			get { return m_etag_to; }
		}
		#endregion

		public SearchBN()
		{
			nID = Nomekl.Get_Next_ID();
		}

		/// <summary>
		/// Only a positive id loads from the database. Zero or a negative id behaves like the
		/// parameterless constructor and takes a new id, leaving every range at 0.
		/// </summary>
		public SearchBN( int id )
		{
			if ( id > 0 )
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
		/// Copies the SEARCH_MAIN row for nID into the properties by column name, then appends one
		/// SearchAtribut per row from SearchAtribut.Get. It appends to the list, so it is meant to
		/// run once, from the constructor, on an empty list.
		/// </summary>
		private void Load()
		{
			using ( SqlQuery sql = new SqlQuery() )
			{
				string sqlQuery = @"select NID_USERSITE, NID_NUM, NUSLUGA, NPLOSHT_FROM,
                                          NPLOSHT_TO, NPRICE_FROM, NPRICE_TO, NVALUTA, NETAG_FROM,
                                          NETAG_TO 
                                   from SEARCH_MAIN 
                                   where nID = @ID ";
				sql.AddParameter( "@ID", nID );

				SqlDataSet ds = sql.ExecDs( sqlQuery );

				nID_UserSite = (int)ds[ "NID_USERSITE" ];
				nSearch_ID = (int)ds[ "NID_NUM" ];
				NUSLUGA = (int)ds[ "NUSLUGA" ];
				nPloshtFrom = (double)ds[ "NPLOSHT_FROM" ];
				nPloshtTo = (double)ds[ "NPLOSHT_TO" ];
				nPriceFrom = (double)ds[ "NPRICE_FROM" ];
				nPriceTo = (double)ds[ "NPRICE_TO" ];
				NVALUTA = (int)ds[ "NVALUTA" ];
				nEtagFrom = (int)ds[ "NETAG_FROM" ];
				nEtagTo = (int)ds[ "NETAG_TO" ];

				SqlDataSet ats = SearchAtribut.Get( nID );

				foreach ( System.Data.DataRow r in ats )
				{
					SearchAtribut atr = new SearchAtribut( (int)r[ "nID_Atribut" ],
						(int)r[ "nID_Group" ] );

					m_atributes.Add( atr );
				}
			}
		}

		/// <summary>
		/// Runs on the caller's SqlQuery, so the read-back happens inside Save's transaction and
		/// sees the row just inserted.
		/// </summary>
		private void Set_SearchID( SqlQuery sql ) {
			string sqlQuery = "select NID_NUM from SEARCH_MAIN where nID = @ID ";
			sql.AddParameter( "@ID", nID );

			SqlDataSet ds = sql.ExecDs( sqlQuery );
			nSearch_ID = (int)ds[ "NID_NUM" ];
		}

		/// <summary>
		/// NID_NUM of a new request is filled by the database from the GET_NEXT_SEARCH_ID generator,
		/// so it is read back afterwards for nSearch_ID.
		/// </summary>
		private void Insert( SqlQuery sql )
		{
			string sqlQuery = @"insert into SEARCH_MAIN
                                  (NID, NID_USERSITE, NID_NUM, NUSLUGA, NPLOSHT_FROM, NPLOSHT_TO, NPRICE_FROM,
                                   NPRICE_TO, NVALUTA, NETAG_FROM, NETAG_TO, DDATE)
                                  values
                                  (@ID, @USER, @NUM, @USL, @PLOSHTFROM, @PLOSHTTO, @PRICEFROM,
                                   @PRICETO, @VAL, @ETAGFROM, @ETAGTO, current_timestamp)";
			sql.AddParameter( "@ID", nID );
			sql.AddParameter( "@USER", nID_UserSite );
			// A request stored before keeps its number; a new one takes the next from the generator.
			sql.AddParameter( "@NUM", nSearch_ID > 0 ? nSearch_ID.ToString() : "GEN_ID(GET_NEXT_SEARCH_ID,1)" );
			sql.AddParameter( "@USL", NUSLUGA );
			sql.AddParameter( "@PLOSHTFROM", nPloshtFrom );
			sql.AddParameter( "@PLOSHTTO", nPloshtTo );
			sql.AddParameter( "@PRICEFROM", nPriceFrom );
			sql.AddParameter( "@PRICETO", nPriceTo );
			sql.AddParameter( "@VAL", NVALUTA );
			sql.AddParameter( "@ETAGFROM", nEtagFrom );
			sql.AddParameter( "@ETAGTO", nEtagTo );

			sql.Exec( sqlQuery );

			Set_SearchID( sql );
		}

		/// <summary>
		/// Deleting and then inserting lets the same method serve both new and already stored
		/// requests. The attribute rows are replaced the same way, so after a commit the database
		/// holds exactly m_atributes. Everything commits together at CommitTran.
		/// </summary>
		public void Save()
		{
			using ( SqlQuery sql = new SqlQuery() )
			{
				sql.BeginTran();

				// A request stored before (loaded by id, or saved already) is replaced, not added.
				sql.AddParameter( "@NID", nID );
				sql.Exec( "delete from SEARCH_MAIN where NID = @NID" );
				Insert( sql );

				SearchAtribut.Delete( sql, nID );

				foreach ( SearchAtribut atr in m_atributes )
				{
					SearchAtribut.Save( sql, atr, nID );
				}

				sql.CommitTran();
			}
		}

		#region Static
		#region Atributes

		/// <summary>
		/// The string is split into items by Nomekl.ConvertStringToList, and each item's value goes
		/// through Nomekl.GetInteger with default 0. Items that come out as 0 or less are dropped
		/// by AddAtribut, so every stored attribute shares id_group.
		/// </summary>
		public void AddAtributes( string atributes, int id_group )
		{
			System.Web.UI.WebControls.ListItemCollection list =
				Nomekl.ConvertStringToList( atributes );

			foreach ( System.Web.UI.WebControls.ListItem li in list )
			{
				AddAtribut( Nomekl.GetInteger( 0, li.Value ), id_group );
			}
		}

		public void AddAtribut( int id_atribut, int id_group )
		{
			if ( id_atribut > 0 )
			{
				m_atributes.Add( new SearchAtribut( id_atribut, id_group ) );
			}
		}

		/// <summary>
		/// Joins attribute ids with commas and no trailing separator. For example, ids 3 and 8 give
		/// "3,8", and an empty list gives an empty string.
		/// </summary>
		private string AtributListToString( System.Collections.Generic.List<Solnerel.SearchAtribut> list )
		{
			string att = string.Empty;

			foreach ( SearchAtribut sa in list ) {
				if ( att != string.Empty ) {
					att = att + "," + sa.nID_Atribut.ToString();
				} else {
					att = sa.nID_Atribut.ToString();
				}
			}

			return att;
		}
		#endregion

		#region Search
		/// <summary>
		/// Matches a property against requests using its service, total size, price, currency, the
		/// two district attributes and the property type.
		/// </summary>
		public static SqlDataSet GetSearch( Property prop ) {
			return GetSearch( prop.NUSLUGA,
				prop.NSIZETOTAL,
				prop.NCENA,
				prop.NVAL,
				prop.Raion1.nID_Atribut,
				prop.Raion2.nID_Atribut,
				prop.NTIPIMOT );
		}

		public static SqlDataSet GetSearch( int usl, double size, double price, int valuta,
			int raion1, int raion2, int prop )
		{
			// An empty users string adds no user filter in the full overload.
			return GetSearch( usl, size, price, valuta, raion1, raion2, prop, string.Empty );
		}

		public static SqlDataSet GetSearch( int usl, double size, double price, int valuta,
			int raion1, int raion2, int prop, string users )
		{
			using ( SqlQuery sql = new SqlQuery() )
			{
				// Only requests whose DDATE plus 30 is still after the current timestamp are
				// matched. The join to Valuta supplies each request's currency rate for the price
				// test below.
				string sqlQuery = @"select SM.nid, SM.nid_num, SM.nid_usersite
                                   from Search_Main SM, Valuta V 
                                   where DDATE + 30 > current_timestamp
                                   and SM.NVALUTA = V.NID_VALUTA 
                                   and SM.NUSLUGA = @USL";
				sql.AddParameter( "@USL", usl );

				// Each attribute filter passes a request that either lists the wanted attribute or
				// has no attributes at all in that group, since an empty group means no
				// restriction. For example, a request with group -1 attributes {5,7} matches
				// raion1 = 5 but not raion1 = 9, and a request with no group -1 attributes matches
				// any raion1. Group 0 is used for raion2 and group 2 for the property type.
				if ( raion1 > 0 )
				{
					sqlQuery = sqlQuery + " and (SM.nID in (select nID_Search from SEARCH_ATRIBUTES " +
						"where NID_ATRIBUT = @RAION1)" +
						"or((select count(*) from SEARCH_ATRIBUTES a where a.nid_search = SM.nID " +
						"and a.nID_Group = -1) = 0))";
					sql.AddParameter( "@RAION1", raion1 );
				}

				if ( raion2 > 0 )
				{
					sqlQuery = sqlQuery + " and (SM.nID in (select nID_Search from SEARCH_ATRIBUTES " +
						"where NID_ATRIBUT = @RAION2)" +
						"or((select count(*) from SEARCH_ATRIBUTES a where a.nid_search = SM.nID " +
						"and a.nID_Group = 0) = 0))";
					sql.AddParameter( "@RAION2", raion2 );
				}

				if ( prop > 0 )
				{
					sqlQuery = sqlQuery +
						" and (SM.nID in (select nID_Search from SEARCH_ATRIBUTES where NID_ATRIBUT = " +
						"@PROP)or((select count(*) from SEARCH_ATRIBUTES a " +
						"where a.nid_search = SM.nID and a.nID_Group = " + (2).ToString() + ") = 0))";
					sql.AddParameter( "@PROP", prop );
				}

				// Both sides are converted with their currency's nValue before the inclusive
				// between. For example, price 100 at rate 2 gives 200. A request ranging 50 to 120
				// at rate 1.5 spans 75 to 180, so it matches. size is not used in any filter.
				if ( price > 0 )
				{
					Valuta val = new Valuta( valuta );

					double price_level = price * val.nValue;

					sqlQuery = sqlQuery + " and ( @PRICELEVEL"
						+ " between (SM.NPRICE_FROM*V.nValue) and (SM.NPRICE_TO*V.nValue))";
					sql.AddParameter( "@PRICELEVEL", price_level );
				}

				// Each comma-separated id that parses becomes its own numbered parameter. For
				// example, "3, x,5" yields @USERSITE0 = 3 and @USERSITE1 = 5. A null users string
				// also passes the test; it then yields no ids, giving "in (null)", which matches
				// no rows. The same happens when nothing parses.
				if ( users != string.Empty )
				{
					System.Collections.Generic.List<string> userParams =
						new System.Collections.Generic.List<string>();

					foreach ( string u in ( users ?? string.Empty ).Split( ',' ) )
					{
						int id_user;
						if ( int.TryParse( u.Trim(), out id_user ) )
						{
							string paramName = "@USERSITE" + userParams.Count.ToString();
							sql.AddParameter( paramName, id_user );
							userParams.Add( paramName );
						}
					}

					sqlQuery = sqlQuery + " and (SM.nid_usersite in (" +
						( userParams.Count > 0 ? string.Join( ",", userParams ) : "null" ) + "))";
				}

				return sql.ExecDs( sqlQuery );
			}

		}
		#endregion
		#endregion

		/// <summary>
		/// Removes the attributes and the main row inside one transaction, so both deletions commit
		/// together.
		/// </summary>
		public static void Delete( int id_search )
		{
			using ( SqlQuery sql = new SqlQuery() )
			{
				sql.BeginTran();

				SearchAtribut.Delete( sql, id_search );

				sql.AddParameter( "@NID", id_search );

				string sqlQuery = " delete from SEARCH_MAIN where NID = @NID";

				sql.Exec( sqlQuery );

				sql.CommitTran();
			}
		}

		/// <summary>
		/// Passing 0 as the user makes UserSearch filter by id alone whenever id is positive.
		/// </summary>
		public static SqlDataSet Search( int id, string back_color, string font_color ) {
			return UserSearch( id, 0, back_color, font_color );
		}

		public static SqlDataSet UserSearch( int id, int id_user, string back_color, 
			string font_color ) {
			using ( SqlQuery sql = new SqlQuery() ) {
				// The colours are inlined as string literals with single quotes doubled and come
				// back as constant BackColor and FontColor columns. The inner joins to
				// Nomenklatura drop any request whose floor, service or currency id has no
				// matching row there.
				string sqlQuery = @"select SM.nID, SM.nid_num,
                                   SM.nplosht_from,
                                   SM.nplosht_to,
                                   SM.nprice_from,
                                   SM.nprice_to,
                                   SM.dDate, 
                                   N_Val.szname as szValuta,
                                   N_Usl.szname as szUsluga,
                                   N_EtagFrom.szname as szEtagFrom,
                                   N_EtagTo.szName as szEtagTo,
                                   (select Atribut_NAMES from GET_ATRIBUT_NAMES_Search(2, SM.nid)) as szProperties,
                                   (select Atribut_NAMES from GET_ATRIBUT_NAMES_Search(3, SM.nid)) as szStrEtap,
                                   (select Atribut_NAMES from GET_ATRIBUT_NAMES_Search(4, SM.nid)) as szTipStr,
                                   (select Atribut_NAMES from GET_ATRIBUT_NAMES_Search(5, SM.nid)) as szOtoplenie,
                                   (select Atribut_NAMES from GET_ATRIBUT_NAMES_Search(6, SM.nid)) as szKomision,
                                   (select Atribut_NAMES from GET_ATRIBUT_NAMES_Search(7, SM.nid)) as szExtri,
                                   (select Atribut_NAMES from GET_ATRIBUT_NAMES_Search(10, SM.nid)) as szSyst,
                                   (select Atribut_NAMES from GET_ATRIBUT_NAMES_Search(12, SM.nid)) as szObiavaOt,
                                   (select SZRAION from get_raioni_search(SM.nid, -1)) as szMainRaion,
                                   (select SZRAION from get_raioni_search(SM.nid, 0)) as szRaioni,  '" 
							+ ( back_color ?? string.Empty ).Replace( "'", "''" ) + @"' as BackColor,  '"
							+ ( font_color ?? string.Empty ).Replace( "'", "''" ) + @"' as FontColor from Search_Main SM,
                                 Nomenklatura N_EtagFrom,
                                 Nomenklatura N_EtagTo,
                                 Nomenklatura N_Usl,
                                 nomenklatura N_Val
                            where SM.netag_from = N_EtagFrom.nID
                            and SM.netag_to = N_EtagTo.nID
                            and SM.nusluga = N_Usl.nid
                            and SM.nvaluta = N_Val.nid ";

				// A positive id selects one request. Otherwise all requests of id_user are listed,
				// so id 0 with id_user 0 selects rows stored with user site 0.
				if ( id > 0 ) {
					sqlQuery = sqlQuery + " and SM.nID = @ID";
					sql.AddParameter( "@ID", id );
				} else {
					sqlQuery = sqlQuery + " and SM.nid_usersite = @IDUSER";
					sql.AddParameter( "@IDUSER", id_user );
				}

				// Newest requests come first.
				sqlQuery += " order by SM.dDate desc";

				return sql.ExecDs( sqlQuery );
			}
		}
	}
}
