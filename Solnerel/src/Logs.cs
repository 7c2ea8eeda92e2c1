/*
 * Writes a message as a new LOGS row stamped with the database's current time, and returns the id
 * it got from Nomekl.Get_Next_ID("GenID_TMP") so callers can refer to that entry.
 */
using System.Web;

namespace Solnerel
{
    public class Logs
    {
        public static int LogInfo(string info)
        {
            using (SqlQuery sql = new SqlQuery())
            {
                int nID_Log = Nomekl.Get_Next_ID("GenID_TMP");
                sql.AddParameterString("@info", info);
                sql.Exec(@"Insert into LOGS
                          (nID, dDateTime, SZERROR) 
                          values 
                          (" + nID_Log.ToString() + ", current_timestamp, @info)");
                return nID_Log;
            }
        }
    }
}
