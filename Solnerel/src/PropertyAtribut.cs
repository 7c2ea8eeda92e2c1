/*
 * Reads and writes the property-to-attribute link rows. Each instance pairs an attribute id with
 * its attribute type, and the static methods delete, insert or read the rows for one property.
 * Delete and Save run on a SqlQuery that the caller supplies, while Get opens its own.
 */
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Solnerel
{
    public class PropertyAtribut
    {
        public int nID_Atribut = 0;
        public int nID_Type = 0;

        public PropertyAtribut(int id_atribut, Nomekl.AtributType type)
        {
            this.nID_Atribut = id_atribut;
            this.nID_Type = (int)type;
        }

        public static void Delete(SqlQuery sql, int id_property)
        {
            sql.Exec("delete from PROPERTY_ATRIBUT where nID_Property = " + id_property.ToString());
        }

        public static void Save(SqlQuery sql, PropertyAtribut pa, int id_property)
        {
            sql.Exec(@"Insert into PROPERTY_ATRIBUT
                      (nID_Property, nID_Atribut, nID_Type_Atribut) 
                      values 
                      (" + id_property.ToString() + "," + pa.nID_Atribut.ToString() + "," + pa.nID_Type.ToString() + ")");
        }

        public static SqlDataSet Get(int id_property)
        {
            string sql = "select NID_ATRIBUT, NID_TYPE_ATRIBUT from PROPERTY_ATRIBUT where NID_PROPERTY = " + id_property.ToString();
            SqlQuery q = new SqlQuery();
            return q.ExecDs(sql);
        }

        /// <summary>
        /// Appends an item to a comma-separated list: "" plus "7" gives "7", and "5" plus "7" gives
        /// "5,7". A null list is not treated as empty and yields ",7".
        /// </summary>
        public static string PropertyAtributAdd(string pa, string add)
        {
            if (pa != string.Empty)
            {
                return pa + "," + add;
            }
            else
            {
                return add;
            }
        }
    }
}
