/*
 * Stores a text message with a sort position in the EMessages table. It loads a record by ID, and
 * Save deletes and then inserts the record in one transaction, so the same call both creates and
 * updates. New records take their ID from Nomekl.Get_Next_ID when the object is constructed.
 * MoveUp and MoveDown reorder the list by swapping NORDER values with the neighbouring record
 * through the Base helpers.
 */
namespace Solnerel {
    public class EMessages {
        private int m_id = 0;
        /// <summary> Идентификатор записи
        /// </summary>
        public int nID {
            get{
                return m_id;
            } set {
                m_id = value;
            }
        }
        private string m_text = string.Empty;
        /// <summary> Сообщение 
        /// </summary>
        public string SZTEXT {
            get {
                return m_text;
            } set {
                m_text = value;
            }
        }
        private int m_order = 0;
        /// <summary> Порядок
        /// </summary>
        public int NORDER {
            get {
                return m_order;
            } set {
                m_order = value;
            }
        }
        /// <summary> Конструктор нового EMessage
        /// </summary>
        public EMessages() {
            // The ID is reserved at construction, so Save inserts under it even for a record not
            // yet stored.
            nID = Nomekl.Get_Next_ID();
        }
        /// <summary> Конструктор существующего сообщения
        /// </summary>
        public EMessages(int id) {
            // An ID of zero or below is treated as a new record and gets a fresh ID instead of
            // loading one.
            if(id > 0) {
                nID = id;
                Load();
            } else {
                nID = Nomekl.Get_Next_ID();
            }
        }
        private void Load() {
            using (SqlQuery sql = new SqlQuery()) {
                // The casts below expect a string SZTEXT and an int NORDER.
                string query = @"select SZTEXT, NORDER from EMessages where NID = @nID";
                sql.AddParameter("@nID", nID);
                SqlDataSet _ds = sql.ExecDs(query);
                SZTEXT = (string)_ds["SZTEXT"];
                NORDER = (int)_ds["NORDER"];
            }
        }

        /// <summary>
        /// Uses the caller's SqlQuery so the delete runs inside the transaction that Save opens.
        /// </summary>
        private void Del(SqlQuery sql) {
            sql.AddParameter("@NID", nID);
            string query = " delete from EMessages where NID = @NID";
            sql.Exec(query);
        }

        private void Del() {
            using (SqlQuery sql = new SqlQuery()) {
                sql.AddParameter("@NID", nID);
                string query = " delete from EMessages where NID = @NID";
                sql.Exec(query);
            }
        }

        public void Save() {
            using (SqlQuery sql = new SqlQuery()) {
                sql.BeginTran();
                Del(sql);
                // An order of 0 means unassigned; it takes the next order value from Base for this
                // table.
                if(NORDER == 0) {
                    NORDER = Base.GetNextOrderID(Table);
                }
                // Parameters are added to the same SqlQuery that already holds @NID from Del.
                sql.AddParameter("@NID", nID);
                sql.AddParameterString("@TEXT1", SZTEXT);
                sql.AddParameter("@NORDER", NORDER);
                string query = " insert into EMessages  (NID, SZTEXT, NORDER)  values  (@NID,@TEXT1, @NORDER)";
                sql.Exec(query);
                sql.CommitTran();
            }
        }
        public static void Delete(int id) {
            // Loads the record before deleting it; IDs of zero or below are ignored.
            if (id > 0) {
                EMessages m = new EMessages(id);
                m.Del();
            }
        }
        public static SqlDataSet EMessagesList() {
            using (SqlQuery sql = new SqlQuery()) {
                string query = " select * from EMessages order by nOrder ";
                return sql.ExecDs(query);
            }
        }
        ////////////////////////////////////////////////
        ///ORDERS AND SETORDERS
        ////////////////////////////////////////////////
        public static string Table {
            // Table name passed to the Base order helpers.
            get {
                return "EMessages";
            }
        }
        /// <summary> Дава възможноста да се премести записа в списъка с
        /// едно място нагоре
        /// </summary>
        public static void MoveUp(int id) {
            // Both records are loaded before either SetOrder call, so the swap uses the original
            // values. For example, orders 3 and 2 become 2 and 3. A previous order of 0 or below
            // leaves the list unchanged.
            EMessages m = new EMessages(id);
            int prev_order = Base.GetPrevOrder(Table, m.nID);
            if (prev_order > 0) {
                int prev_id = Base.GetID_by_Order(Table, prev_order);
                EMessages prev_m = new EMessages(prev_id);
                Base.SetOrder(m.nID, prev_m.NORDER, Table);
                Base.SetOrder(prev_m.nID, m.NORDER, Table);
            }
        }
        /// <summary> Дава възможноста да се премести записа в списъка с 
        /// едно място надолу
        /// </summary>
        public static void MoveDown(int id) {
            // Mirror of MoveUp: it swaps NORDER with the next record when GetNextOrder returns a
            // positive value.
            EMessages m = new EMessages(id);
            int next_order = Base.GetNextOrder(Table, m.nID);
            if (next_order > 0) {
                int next_id = Base.GetID_by_Order(Table, next_order);
                EMessages next_m = new EMessages(next_id);
                Base.SetOrder(m.nID, next_m.NORDER, Table);
                Base.SetOrder(next_m.nID, m.NORDER, Table);
            }
        }
    }
}
