/*
 * Represents a site user account stored in the UserSite table and gathers the operations around
 * it: loading by id, saving, changing and checking the password, deleting, keeping the user in the
 * session, listing queries and status changes. An instance whose nID is 0 is new; Save inserts it
 * and assigns an id from Nomekl.Get_Next_ID, and otherwise updates the existing row. Passwords are
 * stored as the output of Nomekl.CalculateMD5Hash: Insert and ChangePass hash the plain szPass,
 * and CheckPass compares hashes. An account can sit under a main account through nID_Main, which
 * the listing queries and SetStatus rely on.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text.RegularExpressions;


namespace Solnerel
{
    public class UserSite
    {
        /// <summary>
        /// Id of the main account this one belongs to. A value of 0 means none, which the list
        /// queries show as an empty szMainAccount.
        /// </summary>
        private int m_id_main = 0;
        private int m_id = 0;
        private string m_username = string.Empty;
        /// <summary>
        /// Holds the plain password before Insert or ChangePass, but after Load it holds the stored
        /// hash. Set it to the new plain value before calling ChangePass.
        /// </summary>
        private string m_pass = string.Empty;
        private string m_name = string.Empty;
        private int m_oblast = 0;
        private int m_city = 0;
        private string m_phone = string.Empty;
        private string m_mail = string.Empty;
        private string m_web = string.Empty;
        private string m_address = string.Empty;
        /// <summary>
        /// CheckPass accepts only 0 here, and any other value makes it return -1. ListUsers labels
        /// 0 and 1 with its two status texts.
        /// </summary>
        private int m_status = 0;
        private int m_type = 0;
        private string m_desc = string.Empty;

        private string m_contact_person = string.Empty;
        private string m_contact_person_tel = string.Empty;
        private string m_contact_person_mail = string.Empty;
        private string m_name_dan_reg = string.Empty;
        private string m_address_dan_reg = string.Empty;
        private string m_bulstat = string.Empty;
        private string m_mol = string.Empty;

        /// <summary>
        /// Starts at 1 on a new object. Insert writes neither nStatut nor nStatus; only Update
        /// stores them.
        /// </summary>
        private int m_statut = 1;

        public UserSite()
        {
        }
        /// <summary>
        /// An id of 0 or less skips the database, leaving nID at 0 and every field at its default,
        /// so Save on such an object inserts a new row.
        /// </summary>
        public UserSite(int id)
        {
            if (id > 0)
            {
                nID = id;
                Load();
            }
        }

        public int nID_Main
        {
            get { return m_id_main; }
            set { m_id_main = value; }
        }

        public int nID
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public string szUserName
        {
            get { return m_username; }
            set { m_username = value; }
        }

        public string szPass
        {
            get { return m_pass; }
            set { m_pass = value; }
        }

        public string szName
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public int nOblast
        {
            get { return m_oblast; }
            set { m_oblast = value; }
        }

        public int nCity
        {
            get { return m_city; }
            set { m_city = value; }
        }

        public string szPhone
        {
            get { return m_phone; }
            set { m_phone = value; }
        }

        public string szEmail
        {
            get { return m_mail; }
            set { m_mail = value; }
        }

        public string szWebSite
        {
            get { return m_web; }
            set { m_web = value; }
        }

        public string szAddress
        {
            get { return m_address; }
            set { m_address = value; }
        }

        public int nStatus
        {
            get { return m_status; }
            set { m_status = value; }
        }

        public int nType
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public string szDesc
        {
            get { return m_desc; }
            set { m_desc = value; }
        }

        public string szContactPerson
        {
            get { return m_contact_person; }
            set { m_contact_person = value; }
        }

        public string szContactPersonTel
        {
            get { return m_contact_person_tel; }
            set { m_contact_person_tel = value; }
        }

        public string szContactPersonMail
        {
            get { return m_contact_person_mail; }
            set { m_contact_person_mail = value; }
        }

        public string szNameDanReg
        {
            get { return m_name_dan_reg; }
            set { m_name_dan_reg = value; }
        }

        public string szAddressDanReg
        {
            get { return m_address_dan_reg; }
            set { m_address_dan_reg = value; }
        }

        public string szBulstat
        {
            get { return m_bulstat; }
            set { m_bulstat = value; }
        }

        public string szMOL
        {
            get { return m_mol; }
            set { m_mol = value; }
        }

        public int nStatut
        {
            get { return m_statut; }
            set { m_statut = value; }
        }

        /// <summary>
        /// Fills the properties only when exactly one row matches; otherwise the object keeps its
        /// defaults while nID still holds the requested id. The direct casts expect every column to
        /// hold a value of the cast type.
        /// </summary>
        private void Load()
        {
            using (SqlQuery sql = new SqlQuery())
            {
                string szSQL = @"select nID, szUserName, szPass, szName, nOblast, nCity, szPhone, 
                                          szEmail, szWebSite, szAddress, nStatus, nType, nID_Main, szDesc,
                                          szContactPerson, szContactPersonTel, szContactPersonMail, szNameDanReg,
                                          szAddressDanReg, szBulstat, szMOL, nStatut 
                                  from UserSite 
                                  where NID = @nID";
                sql.AddParameter("@nID", nID);
                
                SqlDataSet data = sql.ExecDs(szSQL);
                if (data.RecordsCount == 1)
                {
                    szUserName = (string)data["szUserName"];
                    szPass = (string)data["szPass"];
                    szName = (string)data["szName"];
                    nOblast = (int)data["nOblast"];
                    nCity = (int)data["nCity"];
                    szEmail = (string)data["szEmail"];
                    szWebSite = (string)data["szWebSite"];
                    szAddress = (string)data["szAddress"];
                    szPhone = (string)data["szPhone"];
                    nStatus = (int)data["nStatus"];
                    nType = (int)data["nType"];
                    nID_Main = (int)data["nID_Main"];
                    szDesc = (string)data["szDesc"];
                    szContactPerson = (string)data["szContactPerson"];
                    szContactPersonTel = (string)data["szContactPersonTel"];
                    szContactPersonMail = (string)data["szContactPersonMail"];
                    szNameDanReg = (string)data["szNameDanReg"];
                    szAddressDanReg = (string)data["szAddressDanReg"];
                    szBulstat = (string)data["szBulstat"];
                    szMOL = (string)data["szMOL"];
                    nStatut = (int)data["nStatut"];
                }
            }
        }

        /// <summary>
        /// Takes a fresh id from Nomekl.Get_Next_ID and stores it in nID before the insert, so
        /// afterwards the object refers to its new row. The password is hashed here, and the
        /// creation time comes from the database clock.
        /// </summary>
        private void Insert()
        {
            using (SqlQuery sql = new SqlQuery())
            {
                nID = Nomekl.Get_Next_ID();
                sql.AddParameter("@ID", nID);
                sql.AddParameterString("@UserName", szUserName);
                sql.AddParameterString("@Pass", Nomekl.CalculateMD5Hash(szPass));
                sql.AddParameterString("@Name", szName);
                sql.AddParameter("@Oblast", nOblast);
                sql.AddParameter("@City", nCity);
                sql.AddParameterString("@Phone", szPhone);
                sql.AddParameterString("@Email", szEmail);
                sql.AddParameterString("@WebSite", szWebSite);
                sql.AddParameterString("@Address", szAddress);
                sql.AddParameter("@Type", nType);
                sql.AddParameter("@Main", nID_Main);
                sql.AddParameterString("@Desc", szDesc);
                sql.AddParameterString("@ContactPerson", szContactPerson);
                sql.AddParameterString("@ContactPerTel", szContactPersonTel);
                sql.AddParameterString("@ContactPerMail", szContactPersonMail);
                sql.AddParameterString("@DanRegName", szNameDanReg);
                sql.AddParameterString("@DanRegAddress", szAddressDanReg);
                sql.AddParameterString("@Bulstat", szBulstat);
                sql.AddParameterString("@MOL", szMOL);

                string szSQL = @"insert into UserSite 
                                     (nID, szName, nOblast, nCity, szPhone, szEMail, szWebSite, szAddress, szUserName, szPass, 
                                      dDateTimeCreate, nType, nID_Main, szDesc,
                                      szContactPerson, szContactPersonTel, szContactPersonMail, szNameDanReg,
                                      szAddressDanReg, szBulstat, szMOL) 
                                     values 
                                     (@ID, @Name,  @Oblast, @City, @Phone,  @Email, @WebSite,  @Address,  @UserName,  @Pass, 
                                      current_timestamp, @Type, @Main, @Desc,
                                      @ContactPerson, @ContactPerTel, @ContactPerMail, @DanRegName, 
                                      @DanRegAddress, @Bulstat, @MOL)";
                sql.Exec(szSQL);
            }
        }

        /// <summary>
        /// Writes every editable field for nID, including nStatus and nStatut. The user name,
        /// password, nID_Main and creation time are left untouched; of these, only the password can
        /// change later, through ChangePass.
        /// </summary>
        private void Update()
        {
            using (SqlQuery sql = new SqlQuery())
            {
                sql.AddParameter("@ID", nID);
                sql.AddParameterString("@Name", szName);
                sql.AddParameter("@Oblast", nOblast);
                sql.AddParameter("@City", nCity);
                sql.AddParameterString("@Phone", szPhone);
                sql.AddParameterString("@Email", szEmail);
                sql.AddParameterString("@WebSite", szWebSite);
                sql.AddParameterString("@Address", szAddress);
                sql.AddParameter("@Status", nStatus);
                sql.AddParameter("@Type", nType);
                sql.AddParameterString("@Desc", szDesc);
                sql.AddParameterString("@ContactPerson", szContactPerson);
                sql.AddParameterString("@ContactPerTel", szContactPersonTel);
                sql.AddParameterString("@ContactPerMail", szContactPersonMail);
                sql.AddParameterString("@DanRegName", szNameDanReg);
                sql.AddParameterString("@DanRegAddress", szAddressDanReg);
                sql.AddParameterString("@Bulstat", szBulstat);
                sql.AddParameterString("@MOL", szMOL);
                sql.AddParameter("@Statut", nStatut);

                string szSQL = @"update UserSite 
                                    set szName =  @Name, 
                                        nOblast = @Oblast,
                                        nCity = @City,
                                        szPhone = @Phone,
                                        szEmail = @Email,
                                        szWebSite = @WebSite,
                                        szAddress = @Address,
                                        nStatus = @Status,
                                        nType = @Type,
                                        szDesc = @Desc,
                                        szContactPerson = @ContactPerson,
                                        szContactPersonTel = @ContactPerTel, 
                                        szContactPersonMail = @ContactPerMail, 
                                        szNameDanReg = @DanRegName, 
                                        szAddressDanReg = @DanRegAddress, 
                                        szBulstat = @Bulstat, 
                                        szMOL = @MOL,
                                        nStatut = @Statut 
                                     where nID = " + nID.ToString();
                sql.Exec(szSQL);
            }
        }

        /// <summary>
        /// Hashes the current szPass and writes only that column for nID, so szPass must hold the
        /// new plain password when this is called.
        /// </summary>
        public void ChangePass()
        {
            using (SqlQuery sql = new SqlQuery())
            {
                sql.AddParameter("@ID", nID);
                sql.AddParameterString("@Pass", Nomekl.CalculateMD5Hash(szPass));

                string szSQL = @"update UserSite 
                                set szPass =  @Pass
                                where nID = " + nID.ToString();
                sql.Exec(szSQL);
            }
        }

        /// <summary>
        /// An nID of exactly 0 selects Insert; any other value, negative ones included, goes to
        /// Update.
        /// </summary>
        public void Save()
        {
            if (nID == 0)
            {
                Insert();
            }
            else
            {
                Update();
            }
        }

        /// <summary>
        /// Deletes the single UserSite row with that id, passed as a parameter. Nothing else is
        /// removed by this call.
        /// </summary>
        public static void Delete(int id_user)
        {
            using (SqlQuery sql = new SqlQuery())
            {
                sql.AddParameter("@NID", id_user);
                string szSQL = " delete from UserSite where NID = @NID";

                sql.Exec(szSQL);
            }
        }

        //static members

        /// <summary>
        /// Returns the user id if correct, -1 if the user is blocked, else 0
        /// </summary>
        public static int CheckPass(string user_name, string pass)
        {
            // res stays 0 for an unknown name, for a name matching several rows, and for a wrong
            // password. With the right password, nStatus 0 gives the id and any other status gives
            // -1; for example, a user with status 1 who types the right password gets -1.
            int res = 0;
            using (SqlQuery sql = new SqlQuery())
            {
                string szSQL = @"select nID, szUserName, szPass, nStatus
                                  from UserSite 
                                  where szUserName = @UserName";

                sql.AddParameterString("@UserName", user_name);
                SqlDataSet data = sql.ExecDs(szSQL);

                if (data.RecordsCount == 1)
                {
                    if (Nomekl.CalculateMD5Hash(pass) == (string)data["szPass"])
                    {
                        if ((int)data["nStatus"] == 0)
                        {
                            res = (int)data["nID"];
                        }
                        else
                        {
                            res = -1;
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Returns null when no row has the name, and otherwise a fully loaded UserSite built from
        /// the returned NID, which runs a second query through Load. Unlike CheckPass, it also
        /// accepts several matching rows.
        /// </summary>
        public static UserSite CheckExistingUserName(string user_name)
        {
            UserSite user = null;
            
            using (SqlQuery sql = new SqlQuery())
            {
                string szSQL = @"select nID, szUserName, szPass
                                  from UserSite 
                                  where szUserName = @UserName";

                sql.AddParameterString("@UserName", user_name);
                SqlDataSet data = sql.ExecDs(szSQL);

                if (data.RecordsCount > 0)
                {
                    user = new UserSite((int)data["NID"]);
                }
            }

            return user;
        }

        /// <summary>
        /// ClearSessionUser, SetSessionUser and SessionUser all use the same key: the name of
        /// Nomekl.SessionVariable.Variable.user.
        /// </summary>
        public static void ClearSessionUser(System.Web.SessionState.HttpSessionState session)
        {
            session.Remove(Nomekl.SessionVariable.Variable.user.ToString());
        }

        /// <summary>
        /// Stores any object under the user key, but SessionUser later casts the value to UserSite,
        /// so callers should pass a UserSite.
        /// </summary>
        public static void SetSessionUser(object user, System.Web.SessionState.HttpSessionState session)
        {
            ClearSessionUser(session);
            session.Add(Nomekl.SessionVariable.Variable.user.ToString(), user);
        }

        /// <summary>
        /// Never returns null. Without a stored user it returns new UserSite(-1), whose nID is 0
        /// and whose fields are all defaults, so callers can test nID == 0 for the no-user case.
        /// </summary>
        public static UserSite SessionUser(System.Web.SessionState.HttpSessionState session)
        {
            UserSite user = null;
            if (session[Nomekl.SessionVariable.Variable.user.ToString()] != null)
            {
                user = (UserSite)session[Nomekl.SessionVariable.Variable.user.ToString()];
            }
            else
            {
                user = new UserSite(-1);
            }
            return user;
        }

        /// <summary>
        /// Inserts a note row only when the user and offer pair is not already present, so repeated
        /// calls leave a single row. The existence check and the insert are two separate statements
        /// on one SqlQuery, and the row id comes from the database generator GenID.
        /// </summary>
        public static void AddOfferToNote(int id_user, int id_offer)
        {
            using (SqlQuery sql = new SqlQuery())
            {
                SqlDataSet data = sql.ExecDs("select * from USERSITE_NOTEOFFERS where NID_USERSITE = " + id_user.ToString() + " and NID_OFFER = " + id_offer.ToString());
                if (data.RecordsCount == 0)
                {
                    sql.AddParameter("@ID_user", id_user);
                    sql.AddParameter("@ID_offer", id_offer);

                    string szSQL = @"insert into USERSITE_NOTEOFFERS 
                                     (nID, NID_USERSITE, NID_OFFER, dDate) 
                                     values 
                                     (Gen_ID(GenID,1), @ID_user,  @ID_offer, current_timestamp)";
                    sql.Exec(szSQL);
                }
            }
        }

        /// <summary>
        /// Passing id_main 0 to the full overload lists every user with no filter.
        /// </summary>
        public static SqlDataSet ListUsers()
        {
            return ListUsers(0, string.Empty);
        }

        /// <summary>
        /// Lists all users, ordered by sf when sf passes the pattern check in the full overload.
        /// </summary>
        public static SqlDataSet ListUsers(string sf)
        {
            return ListUsers(0, sf);
        }

        /// <summary>
        /// Returns the base select text with no where or order by clause, so callers can append
        /// their own. szMainAccount is empty when nID_Main is 0, and otherwise holds the main
        /// account's name.
        /// </summary>
        public static string SqlUsers()
        {
            string szSQL = @"select u.nid, u.szname, u.szusername,
                                      u.szemail,
                                      u.szPhone,  
                                      u.nstatus,                                      
                                      case U.nID_Main
                                         when 0 then ''
                                         else (select szName from UserSite where nID = U.nID_Main)
                                      end as szMainAccount,
                                      U.nID_Main,
                                      U.nStatut                                      
                                from UserSite U ";
            return szSQL;
        }

        /// <summary>
        /// Lists the accounts related to id_user in three parts joined by union all: its
        /// sub-accounts, then the siblings that share its non-zero main account (excluding itself),
        /// then its main account. For example, user 5 under main 2 with sibling 7 yields 5's
        /// sub-accounts, then 7, then 2. Because union all keeps duplicates, a row can appear in
        /// more than one part.
        /// </summary>
        public static SqlDataSet ListUserAccount(int id_user)
        {
            SqlQuery query = new SqlQuery();
            query.AddParameter("@ID", id_user);

            string szSQL = @"select u.nid, u.szname, u.szusername from UserSite U 
                               where nID_Main = @ID
                               union all
                               select u.nid, u.szname, u.szusername from UserSite U 
                               where nID_Main in (select nID_Main from UserSite where nID = @ID and nID_Main <> 0)
                               and nID not in (0,@ID) 
                               union all
                               select u.nid, u.szname, u.szusername from UserSite U
                               where nID in (select nID_Main from UserSite where nID = @ID)";

            return query.ExecDs(szSQL);
        }

        /// <summary>
        /// Returns 0 both when the name is unknown and when it matches more than one row.
        /// </summary>
        public static int UserIDByUserName(string user)
        {
            using (SqlQuery sql = new SqlQuery())
            {
                string szSQL = "select u.nid from UserSite U where u.szusername = @name";

                sql.AddParameterString("@name", user);
                SqlDataSet data = sql.ExecDs(szSQL);

                if (data.RecordsCount == 1)
                {
                    return (int)data["nID"];
                }

            }
            return 0;
        }

        /// <summary>
        /// Returns one row per user with computed columns: property count, registration time, last
        /// login from UserSiteTimeLogin, status text, a Finance balance where type 1 adds and type
        /// 0 subtracts, the main account name, the sub-account count, counts of properties with
        /// NSTATUSADMIN 1 and 2, and page links built with the || concatenation operator.
        /// </summary>
        public static SqlDataSet ListUsers(int id_main, string sort)
        {
            SqlQuery sql = new SqlQuery();
            string szSQL = @"select u.nid, u.szname, u.szusername,
                                     (select count(*) from property P where P.nid_usersite = U.nid) as CountProp,
                                      u.ddatetimecreate as DateRegister, (select max(ddatetime) from usersitetimelogin where nid_usersite = u.nid) as LastLogin,
                                      u.szemail,
                                      case u.nstatus
                                        when 0 then 'Активен'
                                        when 1 then 'Блокиран'
                                      end as szStatus,
                                      u.nstatus,                                      
                                      (select SUM(case F.ntype
                                                   when 0 then (F.nvalue)*(-1)
                                                   when 1 then (F.nvalue)
                                                 end)
                                       from Finance F
                                       where F.nid_usersite = U.nID) as nValue,
                                       case U.nID_Main
                                         when 0 then ''
                                         else (select szName from UserSite where nID = U.nID_Main)
                                       end as szMainAccount,
                                       U.nID_Main,
                                       (select count(*) from UserSite where nID_Main = U.nID) as CountSubAccount,
                                       U.nStatut,
                                       (select count(*) from property P where P.nid_usersite = U.nid and P.NSTATUSADMIN = 1) as CountPropBlocked,   
                                       (select count(*) from property P where P.nid_usersite = U.nid and P.NSTATUSADMIN = 2) as CountPropUnChecked,
                                       'UserBill.aspx?id='|| U.nID as link_bill,
                                       'UserSiteOffers.aspx?id='||U.nID  as link_offer,
                                       'UserSiteOffers.aspx?id='||U.nID ||'&statut=1' as link_offers_blocked,
                                       'UserSiteOffers.aspx?id='||U.nID ||'&statut=2' as link_offers_uncheked
                                from UserSite U";
            // A positive id_main restricts the list to the sub-accounts of that main account; 0 or
            // less keeps every user.
            if (id_main > 0)
            {
                szSQL = szSQL + " where nID_Main = " + id_main.ToString();
            }
            // sort is appended verbatim as the order by clause only when it consists of letters,
            // digits, underscores, dots, whitespace and commas, as in "szname desc, nid". Null,
            // empty or any other text leaves the row order unspecified.
            if (sort != String.Empty && sort != null && Regex.IsMatch(sort, @"^[A-Za-z0-9_\.\s,]+$"))
            {
                szSQL = szSQL + " order by " + sort;
            }
            return sql.ExecDs(szSQL);
        }

        /// <summary>
        /// Sums the user's Finance nvalue, counting type 1 as positive and type 0 as negative: rows
        /// (type 1, 100) and (type 0, 30) give 70. Other types yield null inside the case, and SUM
        /// skips nulls. Returns 0 when the user is missing or when the data set reports the sum as
        /// null.
        /// </summary>
        public static double UserBill(int id_user)
        {
            double sum = 0;
            SqlQuery sql = new SqlQuery();
            string szSQL = @"select U.*,
                                      (select SUM(case F.ntype
                                                   when 0 then (F.nvalue)*(-1)
                                                   when 1 then (F.nvalue)
                                                 end)
                                       from Finance F
                                       where F.nid_usersite = U.nID) as nValue
                               from UserSite U 
                               where nID = " + id_user.ToString();
            SqlDataSet data = sql.ExecDs(szSQL);
            if (data.RecordsCount > 0)
            {
                if (data["nValue"] != null)
                {
                    sum = (double)data["nValue"];
                }
            }
            return sum;
        }

        /// <summary>
        /// Loads the user, sets nStatus and saves it through Update, which also rewrites every
        /// other editable field with the loaded values. Status 1 additionally sets nStatus to 1 on
        /// each account whose nID_Main is this user; any other status leaves those sub-accounts
        /// unchanged.
        /// </summary>
        public static void SetStatus(int id_user, int status)
        {
            UserSite user = new UserSite(id_user);
            user.nStatus = status;
            user.Update();
            if (status == 1)
            {
                using (SqlQuery sql = new SqlQuery())
                {
                    sql.Exec("update UserSite set nStatus = 1 where nID_Main = " + id_user);
                }
            }
        }

        /// <summary>
        /// Reads 8 bytes from the cryptographic random generator as an unsigned 64-bit number and
        /// keeps the remainder modulo 10^18, giving 1 to 18 decimal digits with no leading zeros.
        /// For example, 12345678901234567890 becomes 345678901234567890.
        /// </summary>
        public static string GeneratePass()
        {
            byte[] bytes = new byte[8];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }
            return (BitConverter.ToUInt64(bytes, 0) % 1000000000000000000UL).ToString();
        }

        public static string SessionMainID
        {
            get { return "SessionMainID"; }
        }

    }
}
