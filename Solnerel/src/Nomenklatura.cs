/*
 * Manages grouped lookup entries in the NOMENKLATURA table. Each entry has a group from the Group
 * enum, three name fields, a reverse name, an order within its group, and links to other entries
 * held in Nomenklatura_LinkTo. Constructing with a positive id loads the entry and its links, and
 * Save rewrites both inside one transaction. Groups() supplies the group labels used both to fill
 * web list controls and to build the SZGROUP column in NomenklaturiList. SafeIdList filters the
 * comma-separated id lists before they are placed into SQL text, and MoveUp and MoveDown reorder
 * entries within a group through the Base helpers.
 */
using System;
using Solnerel;
using System.Collections.Generic;
using System.Data;
using System.Web.UI.WebControls;

namespace Solnerel
{
    /// <summary>
    /// One link held in memory: the entry that owns it and the entry it points to. The constructor
    /// takes the owner id first and the target second.
    /// </summary>
    public class Nomenklatura_LinkTo
    {
        public int nID_Nomenklatura 
        {
            get { return m_id_nomenklatura; }
            set { m_id_nomenklatura = value; }
        }
        public int nID_Link_To
        {
            get { return m_id_link_to; }
            set { m_id_link_to = value; }
        }
        private int m_id_nomenklatura = 0;
        private int m_id_link_to = 0;

        public Nomenklatura_LinkTo(int id_nomenklatura, int id_link_to)
        {
            this.nID_Link_To = id_link_to;
            this.nID_Nomenklatura = id_nomenklatura;
        }
    }
    public class Nomenklatura
    {
        public int nID
        {
            get
            {
                return m_id;
            }
            set 
            {
                m_id = value;
            }
        }
        public int nID_Group
        {
            get { return m_id_group; }
            set { m_id_group = value; }
        }
        public string SZNAME
        {
            get { return m_name; }
            set { m_name = value; }
        }
        public string SZNAMEEN
        {
            get { return m_nameen; }
            set { m_nameen = value; }
        }
        public string SZNAMERU
        {
            get { return m_nameru; }
            set { m_nameru = value; }
        }
        public int NORDER
        {
            get { return m_order; }
            set { m_order = value; }
        }
        
        /// <summary>
        /// Callers edit this list in place. Save replaces every stored link of the entry with the
        /// list's current contents.
        /// </summary>
        public List<Nomenklatura_LinkTo> Link_To
        {
            get { return link_to; }
        }
        public string szName_Revert 
        {
            get {return m_name_revert;}
            set { m_name_revert = value; }
        }
        private int m_id = 0;
        private int m_id_group = 0;
        private string m_name = string.Empty;
        private string m_nameen = string.Empty;
        private string m_nameru = string.Empty;
        private int m_order = 0;
        private List<Nomenklatura_LinkTo> link_to = new List<Nomenklatura_LinkTo>();
        private string m_name_revert = string.Empty;

        public Nomenklatura()
        {
            this.nID = Nomekl.Get_Next_ID();
        }
        /// <summary>
        /// A positive id loads the entry, and any exception from Load is not caught here, so it
        /// reaches the caller. Zero or a negative id gets a fresh id from Nomekl.Get_Next_ID.
        /// </summary>
        public Nomenklatura(int id)
        {
            if (id > 0)
            {
                this.nID = id;
                Load();
            }
            else
            {
                this.nID = Nomekl.Get_Next_ID();
            }

        }

        /// <summary>
        /// These are the group ids stored in NID_GROUP. Konstruktivna and SificTransport share the
        /// values of VidoveImoti and ExtriImoti, so once cast to int they cannot be told apart, and
        /// Groups() lists no separate item for them.
        /// </summary>
        public enum Group:int
        {
            Uslugi = 1,
            VidoveImoti = 2,
            StroitelenEtap = 3,
            TipStr = 4,
            Otoplenie = 5,
            Komision = 6,
            ExtriImoti = 7,
            RaionTip = 8,
            RaionStatut = 9,
            Systoianie = 10,
            Razvitie = 11,
            PredlojenaOt = 12,
            Valuta = 13,
            Etag = 14,
            RaionAtribut = 15,
            VidDeinost = 16,
            VidObektSgrada = 17,
            SgradaPrednaznachenie = 18,
            Konstruktivna = VidoveImoti,
            SificTransport = ExtriImoti
        } 

        /// <summary>
        /// Reads the entry and then its links on one SqlQuery. The finally block disposes that
        /// query whether or not a read or cast throws, and any exception still propagates. Each
        /// link is appended to link_to with this entry's id as owner.
        /// </summary>
        private void Load()
        {
            SqlQuery sql = new SqlQuery();
            string cmdText;
            SqlDataSet ds;
            
            try
            {
                cmdText = " select NID_GROUP, SZNAME, SZNAMEEN, SZNAMERU, SZNAME_REVERT, NORDER from Nomenklatura" +
                                " where NID = @nID";
                sql.AddParameter("@nID", nID);
                ds = sql.ExecDs(cmdText);

                this.nID_Group = (int)ds["NID_GROUP"];
                this.SZNAME = (string)ds["SZNAME"];
                this.SZNAMEEN = (string)ds["SZNAMEEN"];
                this.SZNAMERU = (string)ds["SZNAMERU"];
                this.szName_Revert = (string)ds["SZNAME_REVERT"];
                this.NORDER = (int)ds["NORDER"];

                cmdText = " select nID_LINK_TO from Nomenklatura_LinkTo " +
                                " where nID_NOMENKLATURA = @nID";
                sql.AddParameter("@nID", nID);
                ds = sql.ExecDs(cmdText);
                foreach (DataRow dr in ds) 
                {
                    this.link_to.Add(new Nomenklatura_LinkTo(this.nID, (int)dr["nID_LINK_TO"]));
                }
            }
            finally 
            {
                if (sql != null)
                    sql.Dispose(); 
            }
            
        }
        /// <summary>
        /// Deletes the NOMENKLATURA row for nID on a SqlQuery of its own and turns any exception
        /// from Exec into false. Rows in Nomenklatura_LinkTo are not touched here.
        /// </summary>
        private bool Del()
        {
            bool b = false;

            SqlQuery sql = new SqlQuery();
            sql.AddParameter("@NID", this.nID);
            string cmdText = " delete from NOMENKLATURA where NID = @NID";
            try
            {
                sql.Exec(cmdText);
                b = true;
            }
            catch
            { }
            return b;
        }
        /// <summary>
        /// Writes the entry as a replacement. The old row is deleted, a missing order is filled in
        /// and the row is inserted. Then every stored link for nID is removed and one row is
        /// inserted per Link_To item, ending with CommitTran.
        /// </summary>
        public void Save()
        {
            SqlQuery sql;
            string cmdText;
            using (sql = new SqlQuery())
            {
                sql.BeginTran();
                // Del opens its own SqlQuery on the thread's connection, so this delete is part of
                // the transaction begun just above and a failed insert rolls it back.
                Del();
                // NORDER 0 means no position yet, and Base.GetNextOrderID gives the next one
                // within this entry's group. An entry loaded with a non-zero order keeps it across
                // saves.
                if (this.NORDER == 0)
                {
                    this.NORDER = Base.GetNextOrderID(Nomenklatura.Table,
                                                      Nomenklatura.Field_ID_GROUP,
                                                      this.nID_Group);
                }

                sql.AddParameter("@NID", this.nID);
                sql.AddParameter("@NGROUP", this.nID_Group);
                sql.AddParameterString("@SZNAME1", this.SZNAME);
                sql.AddParameterString("@SZNAME2", this.SZNAMEEN);
                sql.AddParameterString("@SZNAME3", this.SZNAMERU);
                sql.AddParameterString("@SZNAME4", this.szName_Revert);
                sql.AddParameter("@NORDER", this.NORDER);
                cmdText = " insert into NOMENKLATURA "
                         + " (NID,  NID_GROUP, SZNAME, SZNAMEEN, SZNAMERU, SZNAME_REVERT, NORDER) \n"
                         + " values \n"
                         + " (@NID,@NGROUP,@SZNAME1,@SZNAME2,@SZNAME3, @SZNAME4, @NORDER)";
                sql.Exec(cmdText);

                //въвеждане на линковете
                sql.AddParameter("@NID", this.nID);
                // All links for nID are removed before reinsertion. A link dropped from Link_To
                // therefore disappears from the table, and rows from an earlier save are not
                // doubled.
                sql.Exec("delete from Nomenklatura_LinkTo where nID_NOMENKLATURA = @NID");
                foreach (Nomenklatura_LinkTo dll in this.Link_To)
                {
                    // @ID1 is the target entry and @ID2 the owner, matching the column order
                    // nID_LINK_TO, nID_NOMENKLATURA. Load reads links back by nID_NOMENKLATURA
                    // equal to this entry's id, so an item added to Link_To needs that owner id to
                    // be found again.
                    sql.AddParameter("@ID1", dll.nID_Link_To);
                    sql.AddParameter("@ID2", dll.nID_Nomenklatura);
                    cmdText = " insert into Nomenklatura_LinkTo " +
                              " (NID,  nID_LINK_TO, nID_NOMENKLATURA) \n" +
                              " values \n" +
                              " (Gen_ID(GenID,1), @ID1, @ID2)";
                    // Each link row gets a new NID from the GenID generator through Gen_ID inside
                    // the insert itself.
                    sql.Exec(cmdText);
                }

                sql.CommitTran();
            }
        }

        /// <summary>
        /// Returns false for an id of 0 or less without touching the database. It also returns
        /// false when loading or deleting throws; otherwise it returns the result of Del.
        /// </summary>
        public static bool Delete(int id)
        { 
            bool b = false;
            try
            {
                if (id > 0)
                {
                    Nomenklatura nom = new Nomenklatura(id);
                    b = nom.Del();
                }
            }
            catch
            { }
            return b;
        }

        /// <summary>
        /// Gives, for a group id, the group its entries link to, as a string. Groups 2, 3 and 7
        /// give "1" (Uslugi), and every other value gives an empty string. Because Konstruktivna
        /// and SificTransport equal 2 and 7, they also give "1".
        /// </summary>
        public static string NomenklaturaLinkTo(int id_group)
        {
            string s = string.Empty;
       
            switch( id_group)
            {
                case (int)Nomenklatura.Group.Uslugi:
                    break;
                case (int)Nomenklatura.Group.VidoveImoti:
                    s = ((int)Nomenklatura.Group.Uslugi).ToString();
                    break;
                case (int)Nomenklatura.Group.StroitelenEtap:
                    s = ((int)Nomenklatura.Group.Uslugi).ToString();
                    break;
                case (int)Nomenklatura.Group.TipStr:
                    break;
                case (int)Nomenklatura.Group.Otoplenie:
                    break;
                case (int)Nomenklatura.Group.Komision:
                    break;
                case (int)Nomenklatura.Group.ExtriImoti:
                    s = ((int)Nomenklatura.Group.Uslugi).ToString();
                    break;
                case (int)Nomenklatura.Group.RaionTip:
                    break;
                case (int)Nomenklatura.Group.RaionStatut:
                    break;
                case (int)Nomenklatura.Group.Systoianie:
                    break;
                case (int)Nomenklatura.Group.Razvitie:
                    break;
                case (int)Nomenklatura.Group.PredlojenaOt:
                    break;
                default:
                    break;
            }

            return s;
        }
        /// <summary>
        /// Builds a new collection of 18 items on each call, with the label as text and the group
        /// id as value. The order is not numeric: RaionAtribut (15) comes right after RaionStatut
        /// (9). NomenklaturiList places these labels between single quotes in SQL text, so a label
        /// must stay free of single quotes.
        /// </summary>
        public static ListItemCollection Groups()
        {
            ListItemCollection list = new ListItemCollection();
          
            list.Add(new ListItem("Услуги", ((int)Nomenklatura.Group.Uslugi).ToString()));
            list.Add(new ListItem("Видове имоти", ((int)Nomenklatura.Group.VidoveImoti).ToString()));
            list.Add(new ListItem("Строителен етап", ((int)Nomenklatura.Group.StroitelenEtap).ToString()));
            list.Add(new ListItem("Тип строителство", ((int)Nomenklatura.Group.TipStr).ToString()));
            list.Add(new ListItem("Отопление", ((int)Nomenklatura.Group.Otoplenie).ToString()));
            list.Add(new ListItem("Комисион", ((int)Nomenklatura.Group.Komision).ToString()));
            list.Add(new ListItem("Екстри за имоти", ((int)Nomenklatura.Group.ExtriImoti).ToString()));
            list.Add(new ListItem("Район тип", ((int)Nomenklatura.Group.RaionTip).ToString()));
            list.Add(new ListItem("Район статут", ((int)Nomenklatura.Group.RaionStatut).ToString()));
            list.Add(new ListItem("Район атрибут", ((int)Nomenklatura.Group.RaionAtribut).ToString()));
            list.Add(new ListItem("Състояние на имота", ((int)Nomenklatura.Group.Systoianie).ToString()));
            list.Add(new ListItem("Развитие", ((int)Nomenklatura.Group.Razvitie).ToString()));
            list.Add(new ListItem("Вид акаунт", ((int)Nomenklatura.Group.PredlojenaOt).ToString()));
            list.Add(new ListItem("Валути", ((int)Nomenklatura.Group.Valuta).ToString()));
            list.Add(new ListItem("Етаж", ((int)Nomenklatura.Group.Etag).ToString()));
            list.Add(new ListItem("Вид дейност", ((int)Nomenklatura.Group.VidDeinost).ToString()));
            list.Add(new ListItem("Вид обект(сграда)", ((int)Nomenklatura.Group.VidObektSgrada).ToString()));
            list.Add(new ListItem("Сграда - предназначение", ((int)Nomenklatura.Group.SgradaPrednaznachenie).ToString()));
            return list;
        }

        /// <summary>
        /// Clears list and adds defText with defValue first when defText is non-empty. It then
        /// appends every group item from Groups(), in that method's order.
        /// </summary>
        public static void FillGroupsInList(ListItemCollection list, string defText, string defValue)
        {
            ListItemCollection gr = Nomenklatura.Groups();

            list.Clear();
            if (defText != string.Empty)
            {
                list.Add(new ListItem(defText, defValue));
            }
            
            for(int i=0; i<gr.Count; i++)
            {
                list.Add(gr[i]);
            }
        }

        /// <summary>
        /// Appends floors -3 to 22 without 0, which is 25 items, each using the number as both text
        /// and value. Unlike the other fill methods, it does not clear list first.
        /// </summary>
        public static void FillEtag(ListItemCollection list)
        {
            for (short i = -3; i <= 22; i++)
            {
                if (i != 0)
                {
                    list.Add(new ListItem(i.ToString(), i.ToString()));
                }
            }
        }
        /// <summary>
        /// Clears list, optionally adds def_text with the value "0", then adds one item per entry
        /// with SZNAME as text and NID as value. When the list is still empty, a blank item with
        /// the value "0" is added, so the list never ends up empty. With a default item present,
        /// that fallback cannot trigger.
        /// </summary>
        public static void FillNomenklatura(int id_group, ListItemCollection list, string def_text, string link_to)
        {
            string name;
            string id;

            list.Clear();
            if (def_text != string.Empty)
            {
                list.Add(new ListItem(def_text, "0"));
            }
            SqlDataSet ds = Nomenklatura.NomenklaturiList(id_group, link_to);
            foreach (DataRow dr in ds)
            {
                name = (string)dr["SZNAME"];
                id = ((int)dr["NID"]).ToString();
                list.Add(new ListItem(name, id));
            }
            if (list.Count == 0)
            {
                list.Add(new ListItem(string.Empty, "0"));
            }

        }

        /// <summary>
        /// Converts the group id to text and uses the string overload, which adds no default item.
        /// </summary>
        public static void FillNomenklatura(int id_group, ListItemCollection list, string link_to)
        {
            FillNomenklatura(id_group.ToString(), list, link_to);
        }

        /// <summary>
        /// id_group may hold several comma-separated group ids. An empty id_group together with an
        /// empty link_to lists every entry. The same blank "0" fallback keeps list non-empty.
        /// </summary>
        public static void FillNomenklatura(string id_group, ListItemCollection list, string link_to)
        {
            string name;
            string id;

            list.Clear();
            
            SqlDataSet ds = Nomenklatura.NomenklaturiList(id_group, link_to);
            foreach (DataRow dr in ds)
            {
                name = (string)dr["SZNAME"];
                id = ((int)dr["NID"]).ToString();
                list.Add(new ListItem(name, id));
            }
            if (list.Count == 0)
            {
                list.Add(new ListItem(string.Empty, "0"));
            }


        }
        
        /// <summary>
        /// Loads the whole entry, links included, only to return its name. An id of 0 or less
        /// yields an empty name from a new object.
        /// </summary>
        public static string NomenklaturaName(int id)
        {
            Nomenklatura n = new Nomenklatura(id);
            return n.SZNAME;
        }

        //наеменклатура с линк-и groups seporated by ','
        public static SqlDataSet NomenklaturiList(int id_group, string link_to)
        {
            return NomenklaturiList(id_group.ToString(), link_to);
        }
        //наеменклатура с линк-и groups seporated by ','
        public static SqlDataSet NomenklaturiList(string id_group, string link_to)
        {
            // Adds an SZGROUP column through a CASE over every item from Groups(), so each row
            // carries its group label and unknown groups get an empty string. nCanDel is the
            // constant 0 for every row. Example: id_group "2,3" with an empty link_to appends "
            // where nID_Group in (2,3)".
            ListItemCollection groups = Nomenklatura.Groups();
            SqlQuery sql = new SqlQuery();
            string cmdText = " select N.*, " +
                              " case N.nID_Group ";
            for (int i = 0; i < groups.Count; i++)
            {
                cmdText += " when " + groups[i].Value + " then '" + groups[i].Text + "' ";
            }
            cmdText +=        " else '' end as SZGROUP, " +
                              " 0 as nCanDel ";
            cmdText += " from Nomenklatura N ";
            // When link_to is set, the join to Nomenklatura_LinkTo keeps entries linked to any
            // listed id and opens the WHERE clause. That is why the group filter below starts with
            // and in that case, and with where otherwise.
            if (link_to != string.Empty)
            {
                cmdText += ", Nomenklatura_LinkTo NL " +
                            " where N.nID = NL.nid_nomenklatura " +
                                " and NL.nid_link_to in (" + SafeIdList(link_to) + ")";
            }
            if (id_group != string.Empty)
            {
                if (link_to != string.Empty)
                {
                    cmdText += " and nID_Group in (" + SafeIdList(id_group) + ") ";
                }
                else
                {
                    cmdText += " where nID_Group in (" + SafeIdList(id_group) + ") ";
                }
            }
            cmdText += " order by N.nID_Group, N.nOrder ";
            return sql.ExecDs(cmdText);
        }

        // keeps only the integer entries of a comma separated id list
        internal static string SafeIdList(string ids)
        {
            // Null or empty input is returned as it is. Otherwise each comma-separated part is
            // trimmed, kept only if it parses as an int, and written back in canonical form.
            // Example: " 5, x,+7,99999999999" gives "5,7", and input with no valid part gives an
            // empty string.
            if (string.IsNullOrEmpty(ids))
            {
                return ids;
            }
            List<string> parts = new List<string>();
            foreach (string part in ids.Split(','))
            {
                int value;
                if (int.TryParse(part.Trim(), out value))
                {
                    parts.Add(value.ToString());
                }
            }
            return string.Join(",", parts.ToArray());
        }

        public static string Request_ID_Nomenklatura
        {
            get
            {
                return "id";
            }
        }
        /// <summary>
        /// Table and Field_ID_GROUP are the names passed to Base.GetNextOrderID and the other Base
        /// ordering helpers.
        /// </summary>
        public static string Table
        {
            get { return "NOMENKLATURA"; }
        }
        public static string Field_ID_GROUP
        {
            get { return "NID_GROUP"; }
        }
        /// <summary>
        /// Swaps NORDER with the previous entry of the same group. Example: orders 4 and 2 become 2
        /// and 4. Both values are held in loaded objects before the first SetOrder, so the second
        /// call still uses the original order. A non-positive previous order leaves everything
        /// unchanged.
        /// </summary>
        public static void MoveUp(int id)
        {
            Nomenklatura n = new Nomenklatura(id);
            int order_prev = Base.GetPrevOrder(Nomenklatura.Table,
                                               Nomenklatura.Field_ID_GROUP,
                                               n.nID, n.nID_Group);
            if (order_prev > 0)
            {
                int id_table_prev = Base.GetID_by_Order(Nomenklatura.Table,
                                Nomenklatura.Field_ID_GROUP, order_prev, n.nID_Group);
                Nomenklatura np = new Nomenklatura(id_table_prev);

                Base.SetOrder(n.nID, np.NORDER, Nomenklatura.Table);

                Base.SetOrder(np.nID, n.NORDER, Nomenklatura.Table);
            }
        }
        /// <summary>
        /// Performs the same swap with the next entry in the group. A non-positive next order means
        /// no change.
        /// </summary>
        public static void MoveDown(int id)
        {
            Nomenklatura n = new Nomenklatura(id);

            int order_next = Base.GetNextOrder(Nomenklatura.Table,
                                               Nomenklatura.Field_ID_GROUP,
                                               n.nID, n.nID_Group);
            if (order_next > 0)
            {
                int id_table_next = Base.GetID_by_Order(Nomenklatura.Table,
                                Nomenklatura.Field_ID_GROUP, order_next, n.nID_Group);
                Nomenklatura nn = new Nomenklatura(id_table_next);
                Base.SetOrder(n.nID, nn.NORDER, Nomenklatura.Table);
                Base.SetOrder(nn.nID, n.NORDER, Nomenklatura.Table);
            }
        }
    }
}
