/*
 * Holds one district's main-page position from RAION_MAINPAGE_ORDER, keyed by the district ID. It
 * lists district names in that order by joining with Raion. MoveUp and MoveDown reorder the list
 * by swapping NORDER with the neighbouring row through the Base helpers.
 */
namespace Solnerel {
    public class RaionMainPageOrder {
        private int m_id_raion = 0;
        public int nID_Raion{
            get {
                return m_id_raion;
            } set {
                m_id_raion = value;
            }
        }
        private int m_order = 0;
        public int nOrder {
            get {
                return m_order;
            } set {
                m_order = value;
            }
        }
        /// <summary>
        /// Reads NORDER for the district at once; the cast expects an int.
        /// </summary>
        public RaionMainPageOrder(int id_raion) {
            nID_Raion = id_raion;
            using(SqlQuery sql= new SqlQuery()){
                string query = @"select NID, NORDER from RAION_MAINPAGE_ORDER where NID = @ID";
                sql.AddParameter("@ID", id_raion);
                SqlDataSet _ds = sql.ExecDs(query);
                nOrder = (int)_ds["NORDER"];
            }
        }

        /// <summary>
        /// Only districts that have a row in the order table are listed, sorted by that order.
        /// </summary>
        public static SqlDataSet RaionMainPageList() {
            SqlQuery sql = new SqlQuery();
            string query = @" select r.szName, r.nID
                               from Raion_MainPage_Order r1, Raion r where r.nID = r1.nID order by r1.nOrder";
            return sql.ExecDs(query);
        }

        public static string Table{
            get {
                return "RAION_MAINPAGE_Order";
            }
        }

        /// <summary>
        /// Both rows are loaded before the two SetOrder calls, so orders 4 and 3 are exchanged to 3
        /// and 4. A non-positive previous order means nothing moves.
        /// </summary>
        public static void MoveUp(int id){
            RaionMainPageOrder o = new RaionMainPageOrder(id);
            int prev_order = Base.GetPrevOrder(Table, o.nID_Raion);
            if(prev_order > 0){
                int prev_id = Base.GetID_by_Order(Table, prev_order);
                RaionMainPageOrder prev_o = new RaionMainPageOrder(prev_id);
                Base.SetOrder(o.nID_Raion, prev_o.nOrder, Table);
                Base.SetOrder(prev_o.nID_Raion, o.nOrder, Table);
            }
        }

        /// <summary>
        /// Mirror of MoveUp in the other direction.
        /// </summary>
        public static void MoveDown(int id) {
            RaionMainPageOrder o = new RaionMainPageOrder(id);
            int next_order = Base.GetNextOrder(Table, o.nID_Raion);
            if (next_order > 0) {
                int next_id = Base.GetID_by_Order(Table, next_order);
                RaionMainPageOrder next_o = new RaionMainPageOrder(next_id);
                Base.SetOrder(o.nID_Raion, next_o.nOrder, Table);
                Base.SetOrder(next_o.nID_Raion, o.nOrder, Table);
            }
        }
    }
}
