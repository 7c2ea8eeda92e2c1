/*
 * Records a login: Insert writes one UserSiteTimeLogin row holding the user id, the given IP
 * string and the database's current timestamp, taking the row id from the GenID_Visit generator.
 * UserSite.ListUsers reads the latest of these times as LastLogin.
 */
using System.Web;

namespace Solnerel
{
    public class UserSiteTimeLogin
    {
        public UserSiteTimeLogin()
        {
        }

        public static void Insert(string ip, int id_user)
        {
            using (SqlQuery sql = new SqlQuery())
            {
                sql.AddParameter("@ID_User", id_user);
                sql.AddParameterString("@IP", ip);

                string szSQL = @"insert into UserSiteTimeLogin 
                                     (nID, nID_UserSite, dDateTime, szIP) 
                                     values 
                                     (Gen_ID(GenID_Visit,1), @ID_User, current_timestamp, @IP)";
                sql.Exec(szSQL);
            }
        }
    }
}
