using System;
using System.Data;
using System.Globalization;
using System.Web.UI.WebControls;

namespace Solnerel
{
    /// <summary>
    /// Валута и курсът ѝ към лева (таблица VALUTA); nID е идентификаторът от номенклатура 13.
    /// </summary>
    public class Valuta
    {
        private int m_id = 0;
        private double m_value = 1;

        public Valuta(int id)
        {
            m_id = id;
            SqlQuery sql = new SqlQuery();
            try
            {
                sql.AddParameter("@ID", id);
                SqlDataSet ds = sql.ExecDs("select NVALUE from VALUTA where NID_VALUTA = @ID");
                // Непозната валута (и 0, когато нищо не е избрано) остава с курс 1, т.е. лева.
                if (ds.RecordsCount > 0 && ds["NVALUE"] != null)
                    m_value = (double)ds["NVALUE"];
            }
            finally
            {
                sql.Dispose();
            }
        }

        public int nID
        {
            get { return m_id; }
        }

        public double nValue
        {
            get { return m_value; }
        }

        /// <summary>
        /// Всички валути: Text = идентификатор на валутата, Value = курс с точка за десетичен знак (влиза в SQL).
        /// </summary>
        public static ListItemCollection ValList()
        {
            ListItemCollection list = new ListItemCollection();
            SqlQuery sql = new SqlQuery();
            try
            {
                SqlDataSet ds = sql.ExecDs("select NID_VALUTA, NVALUE from VALUTA order by NID_VALUTA");
                foreach (DataRow dr in ds)
                {
                    list.Add(new ListItem(dr["NID_VALUTA"].ToString(),
                                          ((double)dr["NVALUE"]).ToString(CultureInfo.InvariantCulture)));
                }
            }
            finally
            {
                sql.Dispose();
            }
            return list;
        }
    }
}
