/*
 * Holds one attribute and group pair of a saved search, and inserts, deletes and reads such pairs
 * in the SEARCH_ATRIBUTES table by search id. Delete and Save run on a SqlQuery supplied by the
 * caller. Get opens and disposes its own SqlQuery.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Solnerel
{
    public class SearchAtribut
    {
       public int nID_Atribut = 0;
       public int nID_Group = 0;

        public SearchAtribut(int id_atribut, Nomenklatura.Group group)
        {
            nID_Atribut = id_atribut;
            // The enum overload stores the group's numeric value, the same number the int overload
            // takes directly.
            nID_Group = (int)group;
        }
        public SearchAtribut(int id_atribut, int group)
        {
            nID_Atribut = id_atribut;
            nID_Group = group;
        }
        
        
        
        public static void Delete(SqlQuery sql, int id_search)
        {
            sql.Exec("delete from SEARCH_ATRIBUTES where nID_Search = " + id_search);

        }
        public static void Save(SqlQuery sql, SearchAtribut sa, int id_search)
        {
            // Each call inserts one row from the pair's two ids and the given search id.
            sql.Exec("Insert into SEARCH_ATRIBUTES\r\n" +
                     "                      (nID_Search, nID_Atribut, nID_Group) \r\n" +
                     "                      values \r\n" +
                     "                      (" + id_search + "," + sa.nID_Atribut.ToString() + "," + sa.nID_Group.ToString() + ")"
                    );

        }

        public static SqlDataSet Get(int id_search)
        {
            string SQL = "select NID_ATRIBUT, NID_GROUP from SEARCH_ATRIBUTES where NID_SEARCH = " + id_search;
            using (SqlQuery sql = new SqlQuery())
            {
                return sql.ExecDs(SQL);
            }
        }

        /// <summary>
        /// "3" and "7" give "3,7", while an empty pa gives just "7".
        /// </summary>
        public static string SearchAtributAdd(string pa, string add)
        {
            if (pa != string.Empty)
                return pa + "," + add;
            return add;
        }
    }
}
