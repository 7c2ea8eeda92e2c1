/*
 * Reads, writes and searches contact rows, each holding a name, a mail and a list of activity ids
 * stored as link rows in Contact_Deinost. A Contact built with a positive id loads its row and
 * links at once; any other id gets a fresh one from Nomekl.Get_Next_ID. Save and Delete both call
 * the private Del on the SqlQuery whose transaction they began, so Save rewrites a contact by
 * deleting and reinserting it. The static queries build a semicolon-joined mail list and a paged,
 * filtered contact list.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Solnerel
{
    public class Contact
    {
        public int nID
        {
            get { return m_id; }
            set { m_id = value; }
        }
        public string SZNAME
        {
            get { return m_name; }
            set { m_name = value; }
        }
        public string SZMAIL
        {
            get { return m_mail; }
            set { m_mail = value; }
        }
        /// <summary>
        /// There is no setter, so callers add or remove activity ids in this list itself. Save
        /// writes whatever the list holds at that moment, one link row per entry, repeated ids
        /// included.
        /// </summary>
        public List<int> Deinost
        {
            get { return m_deinost; }
        }
        private int m_id = 0;
        private string m_name = string.Empty;
        private string m_mail = string.Empty;
        private List<int> m_deinost = new List<int>();


        public Contact()
        {
            this.nID = Nomekl.Get_Next_ID();
        }
        /// <summary>
        /// A positive id loads that contact's row and activity links. Zero or a negative id gives
        /// an unsaved contact with a fresh id, the same as the parameterless constructor.
        /// </summary>
        public Contact(int id)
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

        private void Load()
        {
            SqlQuery sql = new SqlQuery();
            string cmdText = "select SZNAME, SZMAIL from Contacts where NID = @nID";
            sql.AddParameter("@nID", nID);
            SqlDataSet ds = sql.ExecDs(cmdText);
            // The fields are set only when exactly one row matches. With no row, the name and mail
            // stay empty strings, and the activity query below still runs.
            if (ds.RecordsCount == 1)
            {
                this.SZNAME = (string)ds["SZNAME"];
                this.SZMAIL = (string)ds["SZMAIL"];
            }

            // Activity ids are appended to m_deinost, which starts empty on a new object; Load is
            // reached only from the constructor, so the list is filled once.
            cmdText = "select nID_Deinost from Contact_Deinost where NID_Contact = @nID";
            sql.AddParameter("@nID", nID);
            ds = sql.ExecDs(cmdText);
            foreach (DataRow dr in ds)
            {
                m_deinost.Add((int)dr["nID_Deinost"]);
            }

        }

        /// <summary>
        /// Takes the caller's SqlQuery, so both deletes run inside the transaction the caller has
        /// begun. Link rows go first so none is left pointing at the removed contact.
        /// </summary>
        private static void Del(SqlQuery sql, int id)
        {
            sql.AddParameter("@NID", id);
            string cmdText = " delete from Contact_Deinost where NID_Contact = @NID";
            sql.Exec(cmdText);

            sql.AddParameter("@NID", id);
            cmdText = " delete from Contacts where NID = @NID";
            sql.Exec(cmdText);
        }

        /// <summary>
        /// Acts as both insert and update. Any existing row and links for nID are deleted, then the
        /// current fields and every id in Deinost are inserted again, all between BeginTran and
        /// CommitTran on one SqlQuery.
        /// </summary>
        public void Save()
        {
            SqlQuery sql;
            string cmdText;
            using (sql = new SqlQuery())
            {
                sql.BeginTran();

                Del(sql, this.nID);

                sql.AddParameter("@NID", this.nID);
                sql.AddParameterString("@NAME", this.SZNAME);
                sql.AddParameterString("@MAIL", this.SZMAIL);
                cmdText = " insert into CONTACTS "
                         + " (NID,  SZNAME, SZMAIL) " +
                         " values "
                         + " (@NID, @NAME,  @MAIL)";
                sql.Exec(cmdText);

                foreach (int i in m_deinost)
                {
                    sql.AddParameter("@CONT", this.nID);
                    sql.AddParameter("@DEIN", i);
                    sql.Exec("insert into Contact_Deinost " +
                                  " (nID_CONTACT, nID_Deinost) " +
                                  " values " +
                                  " (@CONT, @DEIN)"
                              );
                }

                sql.CommitTran();
            }
        }

        /// <summary>
        /// Removes the contact and its activity links in one transaction; an id with no rows
        /// deletes nothing.
        /// </summary>
        public static void Delete(int id)
        {
            using (SqlQuery sql = new SqlQuery())
            {
                sql.BeginTran();
                Del(sql, id);
                sql.CommitTran();
            }
        }

        /// <summary>
        /// Returns the non-empty mails of the given contacts joined by semicolons, after ids is cut
        /// down to its integer entries. Example: rows with mails m1, empty and m2 give "m1;m2"; no
        /// rows, or only empty mails, give an empty string.
        /// </summary>
        public static string GetMails(string ids) 
        {
            string s = string.Empty;
            SqlQuery sql = new SqlQuery();
            string cmdText = " select * from Contacts where nID in ("+ Nomenklatura.SafeIdList(ids) +")";
            SqlDataSet ds = sql.ExecDs(cmdText);
            foreach (DataRow dr in ds) 
            {
                if ((string)dr["szMail"] != string.Empty)
                {
                    if (s == string.Empty)
                    {
                        s = (string)dr["szMail"];
                    }
                    else 
                    {
                        s += ";" + (string)dr["szMail"];
                    }
                }
            }
            return s;
        }

        /// <summary>
        /// Builds a filtered query on Contacts and passes it to ExecDs together with the paging
        /// arguments and the two ref counters, which ExecDs fills. The "1=1" start lets each
        /// optional filter be appended with a plain and.
        /// </summary>
        public static SqlDataSet ContactList(string deinosti, string name, string mail, int page_num, int page_size,
                                              ref int total, ref int total_page)
        {
            SqlQuery sql = new SqlQuery();
            string cmdText = " select * from Contacts where 1=1";
            if (deinosti != string.Empty)
            {
                // The value "0" selects contacts whose count from GET_CONTACT_COUNT_DEINOST is
                // zero. Any other value is treated as a list of activity ids and matched through
                // Contact_Deinost.
                if (deinosti !="0")
                {
                    cmdText += "and nID in (select nID_Contact from Contact_Deinost where nID_Deinost in("+ Nomenklatura.SafeIdList(deinosti) +"))";
                }
                else
                {
                    cmdText += "and (select nCount from GET_CONTACT_COUNT_DEINOST(nID)) = 0 ";
                }
            }
            if (name != string.Empty)
            {
                // Case-insensitive substring match: both sides are upper-cased, and single quotes
                // in the input are doubled so the value stays inside the SQL literal.
                cmdText += "and UPPER(szName collate WIN1251) like '%" + name.ToUpper().Replace("'", "''") + "%'";
            }
            if (mail != string.Empty)
            {
                cmdText += "and UPPER(szMail collate WIN1251) like '%" + mail.ToUpper().Replace("'", "''") + "%'";
            }
            cmdText += " order by szName ";
            return sql.ExecDs(cmdText, page_num, page_size, ref total, ref total_page);
        }

    }
}
