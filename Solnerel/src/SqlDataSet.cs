/*
 * Runs SQL through ODBC on a shared connection context and returns the results as SqlDataSet, a
 * DataSet that also acts as a forward-only cursor over its first table. SqlQuery collects
 * parameters, pastes their values into the SQL text and runs it on the connection and transaction
 * of SqlBag.Ctx, which it reads again before each run. After a successful run the command is
 * disposed and replaced with a fresh one, so parameters and command type last for one run only. On
 * failure the query and the context are disposed and the exception is rethrown. Callers read rows
 * through the cursor members or with foreach over DataRow.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.Odbc;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.SessionState;

namespace Solnerel
{
    /// <summary>
    /// A DataSet whose first table is read through a row cursor that starts at row 0. Every member
    /// assumes Tables[0] exists, which holds for sets filled by SqlQuery.ExecDs.
    /// </summary>
    public class SqlDataSet : DataSet, IEnumerable {

        /// <summary>
        /// Index of the current row in Tables[0]. Only MoveNext changes it, and only upward.
        /// </summary>
        private int m_nPosition = 0;

        /// <summary>
        /// The string indexer already maps DBNull to null, so a NULL field gives def_value: a NULL
        /// price with def_value 0 returns 0.
        /// </summary>
        public object GetFieldValue(string field, object def_value)
        {
            object val = def_value;
            if (this[field] != null && this[field] != System.DBNull.Value)
            {
                val = this[field];
            }
            return val;
        }

        /// <summary>
        /// Throws when the cursor is past the last row or the table is empty, so check IsEOF first.
        /// </summary>
        public DataRow CurrentRow
        {
            get
            {
                return Tables[0].Rows[m_nPosition];
            }
        }
        
        public int RecordsCount
        {
            get
            {
                return Tables[0].Rows.Count;
            }
        }

        /// <summary>
        /// Reads turn DBNull into null; writes store the value as given. Both act on the current
        /// row.
        /// </summary>
        public object this[string field]
        {
            get
            {
                if (Tables[0].Rows[m_nPosition][field] == System.DBNull.Value)
                    return null;
                return Tables[0].Rows[m_nPosition][field];
            }
            set
            {
                Tables[0].Rows[m_nPosition][field] = value;
            }
        }

        /// <summary>
        /// Unlike the string indexer, reads by position return DBNull unchanged.
        /// </summary>
        public object this[int index]
        {
            get
            {
                return Tables[0].Rows[m_nPosition][index];
            }
            set
            {
                Tables[0].Rows[m_nPosition][index] = value;
            }
        }

        /// <summary>
        /// Returns null for a NULL field, because the string indexer has already turned DBNull into
        /// null.
        /// </summary>
        public object TryGetValue(string field)
        {
            if (System.DBNull.Value != this[field])
            {
                return this[field];
            }
            return null;
        }

        /// <summary>
        /// Here the check matters, since the int indexer passes DBNull through.
        /// </summary>
        public object TryGetValue(int index)
        {
            if (System.DBNull.Value != this[index])
            {
                return this[index];
            }
            return null;
        }

        /// <summary>
        /// foreach in code picks this method, so loops get DataRow items, as in ucOffers.SetOffers.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return Tables[0].Rows.GetEnumerator();
        }

        // Mono binds a data source as IEnumerable before IListSource; this gives data-bound controls
        // DataRowView items as on .NET, while foreach in code keeps the DataRow method above.
        IEnumerator IEnumerable.GetEnumerator()
        {
            return Tables[0].DefaultView.GetEnumerator();
        }

        /// <summary>
        /// True once the cursor is at or past the row count, so it is true at once for an empty
        /// table.
        /// </summary>
        public bool IsEOF()
        {
            return (m_nPosition >= Tables[0].Rows.Count);
        }

        /// <summary>
        /// Advances first, then reports whether the new position is a row. With 3 rows, calls
        /// starting from position 0 return true, true, false and leave the cursor at 3, where IsEOF
        /// is true.
        /// </summary>
        public bool MoveNext()
        {
            return (++m_nPosition) < RecordsCount;
        }
    };




    /// <summary>
    /// Wraps one reusable ODBC command bound to the context from SqlBag.Ctx. Disposing it releases
    /// both.
    /// </summary>
    public class SqlQuery : IDisposable
    {
        const int c_nMaxRetries = 3;
        const int c_nTimeout = 2000;

        /// <summary>
        /// The context whose connection and transaction each run uses. It is read again from
        /// SqlBag.Ctx before every run and disposed by Close.
        /// </summary>
        private SqlBag.ConnCtx m_ctx = null;
        /// <summary>
        /// Holds the parameters added since the last run. It is replaced by a new command after
        /// each successful run.
        /// </summary>
        private IDbCommand m_cmd = new System.Data.Odbc.OdbcCommand();


        public SqlQuery()
        {
            m_ctx = SqlBag.Ctx;
        }
        
        public void Dispose()
        {
            Close();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Puts each parameter's value in place of its @name in one pass over the text, so a value
        /// already pasted is never searched again for another name; numbers are written with
        /// invariant decimals. Where two parameters share a name, the first one added is used.
        /// </summary>
        private string PasteParameters(string strQry)
        {
            System.Collections.Generic.Dictionary<string, string> values = new System.Collections.Generic.Dictionary<string, string>();
            foreach (IDbDataParameter p in m_cmd.Parameters)
            {
                if (!values.ContainsKey(p.ParameterName))
                    values.Add(p.ParameterName, Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture));
            }
            // With no parameters the text runs as it stands.
            if (values.Count == 0)
                return strQry;
            string[] names = new string[values.Count];
            values.Keys.CopyTo(names, 0);
            // Longest names come first, so in the alternation '@id' cannot match the start of
            // '@id2' before '@id2' is tried.
            Array.Sort(names, (a, b) => b.Length.CompareTo(a.Length));
            string pattern = string.Join("|", Array.ConvertAll(names, System.Text.RegularExpressions.Regex.Escape));
            // Matching is case-sensitive, a null value pastes as an empty string, and names absent
            // from the text are ignored.
            return System.Text.RegularExpressions.Regex.Replace(strQry, pattern, m => values[m.Value]);
        }

        /// <summary>
        /// Reads every row to count them but keeps only one 1-based page. nPageNum 3 with nPageSize
        /// 10 keeps rows 20 to 29 counted from 0, and nPageSize 0 keeps all rows.
        /// </summary>
        public SqlDataSet ExecDs(string strQry, int nPageNum, int nPageSize, ref int total_count, ref int total_pages)
        {
            SqlDataSet ds = new SqlDataSet();
            IDataReader dr = null;
            try
            {
                strQry = PasteParameters(strQry);
                // The parameters are cleared after pasting, so the driver gets plain text with no
                // bound parameters.
                m_cmd.Parameters.Clear();
                m_ctx = SqlBag.Ctx;
                m_cmd.CommandText = strQry;
                m_cmd.Connection = m_ctx.Conn;
                m_cmd.Transaction = m_ctx.Tran;
                dr = m_cmd.ExecuteReader();
                // The columns copy the reader's names and types so the arrays from GetValues fit
                // them.
                DataTable tbl = ds.Tables.Add();
                for (int i = 0; i < dr.FieldCount; ++i)
                {
                    tbl.Columns.Add(dr.GetName(i), dr.GetFieldType(i));
                }
                int nStartRow = nPageNum * nPageSize - nPageSize;
                int nCounter = 0;
                while (dr.Read())
                {
                    // A start row of 0 covers page 1, and every page when nPageSize is 0. nPageNum
                    // 0 gives a negative start, so the first nPageSize rows are kept.
                    if (nStartRow == 0)
                    {
                        if ((nCounter < nPageSize) || (nPageSize == 0))
                        {
                            object[] vals = new object[dr.FieldCount];
                            dr.GetValues(vals);
                            ds.Tables[0].Rows.Add(vals);
                        }
                    }
                    else
                        if ((nCounter >= nStartRow) && (ds.Tables[0].Rows.Count < nPageSize))
                        {
                            object[] vals = new object[dr.FieldCount];
                            dr.GetValues(vals);
                            ds.Tables[0].Rows.Add(vals);

                        }

                    nCounter++;
                }

                // The total counts every row read, not just the page kept. Pages round up: 25 rows
                // at 10 per page give 2, then 3. nPageSize 0 gives 0 pages.
                total_count = nCounter;
                int nTotPages = 0;
                if (nPageSize > 0)
                    nTotPages = total_count / nPageSize;
                if ((nPageSize > 0) && ((total_count % nPageSize) > 0))
                    nTotPages++;
                total_pages = nTotPages;
                // A fresh command drops the parameters and any command type set for this run.
                m_cmd.Dispose();
                m_cmd = new System.Data.Odbc.OdbcCommand();

            }
            catch
            {
                // Disposes this query's command and context, then the current SqlBag.Ctx as well,
                // before rethrowing.
                Close();
                SqlBag.Ctx.Dispose();
                throw;
            }
            finally
            {
                // The reader is closed on both the success and the failure path.
                if (dr != null)
                    dr.Close();
            }
            return ds;
        }


        /// <summary>
        /// Same as the paged overload, but keeps every row and reports no totals.
        /// </summary>
        public SqlDataSet ExecDs(string strQry)
        {
            SqlDataSet ds = new SqlDataSet();
            IDataReader dr = null;

            try
            {
                strQry = PasteParameters(strQry);
                m_cmd.Parameters.Clear();
                m_ctx = SqlBag.Ctx;
                m_cmd.CommandText = strQry;
                m_cmd.Connection = m_ctx.Conn;
                m_cmd.Transaction = m_ctx.Tran;
                dr = m_cmd.ExecuteReader();
                DataTable tbl = ds.Tables.Add();
                for (int i = 0; i < dr.FieldCount; ++i)
                {
                    tbl.Columns.Add(dr.GetName(i), dr.GetFieldType(i));
                }
                
           
                while (dr.Read())
                {
                  
                        object[] vals = new object[dr.FieldCount];
                        dr.GetValues(vals);
                        ds.Tables[0].Rows.Add(vals);
                }

                m_cmd.Dispose();
                m_cmd = new System.Data.Odbc.OdbcCommand();

            }
            catch
            {
                Close();
                SqlBag.Ctx.Dispose();
                throw;
            }
            finally
            {
                if(dr!=null)
                dr.Close();
            }
            return ds;
        }


        /// <summary>
        /// Page numbers are 0-based here: nPageNum 0 with nPageSize 10 gives rows 1 to 10, and
        /// nPageNum 2 gives rows 21 to 30.
        /// </summary>
        public SqlDataSet ExecDs(string strQry, string strOrder, int nPageNum, int nPageSize)
        {
            strQry = PasteParameters(strQry);
            m_cmd.Parameters.Clear();
            AddParameter("@Select", strQry);
            AddParameter("@OrderBy", strOrder);
            AddParameter("@StartRow", nPageSize * nPageNum + 1);
            AddParameter("@EndRow", nPageSize * nPageNum + nPageSize);
            // The command type stays on m_cmd until a successful run replaces the command.
            SetCommandType(CommandType.StoredProcedure);
            return ExecDs("pr_ReturnPage");
        }

        /// <summary>
        /// Runs the text as given without pasting or clearing parameters, so parameters added
        /// beforehand stay on the command for the driver.
        /// </summary>
        public void ExecBinary(string strQry)
        {
            try
            {
                m_ctx = SqlBag.Ctx;
                m_cmd.CommandText = strQry;
                m_cmd.Connection = m_ctx.Conn;
                m_cmd.Transaction = m_ctx.Tran;
                m_cmd.ExecuteNonQuery();
            }
            catch
            {
                Close();
                SqlBag.Ctx.Dispose();
                throw;
            }
            m_cmd.Dispose();
            m_cmd = new System.Data.Odbc.OdbcCommand();
        }

        /// <summary>
        /// Runs a statement that returns no rows, after pasting the parameters into its text.
        /// </summary>
        public void Exec(string strQry)
        {
            try
            {
                strQry = PasteParameters(strQry);
                m_cmd.Parameters.Clear();
                m_ctx = SqlBag.Ctx;
                m_cmd.CommandText = strQry;
                m_cmd.Connection = m_ctx.Conn;
                m_cmd.Transaction = m_ctx.Tran;
                m_cmd.ExecuteNonQuery();
            }
            catch
            {
                Close();
                SqlBag.Ctx.Dispose();
                throw;
            }
            m_cmd.Dispose();
            m_cmd = new System.Data.Odbc.OdbcCommand();
        }

        public void BeginTran()
        {
            BeginTran(IsolationLevel.ReadCommitted);
        }

        /// <summary>
        /// Opens the transaction on the current context. Later runs pick it up through the
        /// context's Tran.
        /// </summary>
        public void BeginTran(IsolationLevel level)
        {
            try
            {
                m_ctx = SqlBag.Ctx;
                m_ctx.BeginTran(level);
            }
            catch
            {
                Close();
                SqlBag.Ctx.Dispose();
                throw;
            }
        }

        /// <summary>
        /// True only when a context is held and it has an open transaction.
        /// </summary>
        public bool IsInTransaction()
        {
            return ((m_ctx != null) && (null != m_ctx.Tran));
        }

        /// <summary>
        /// Commits on the context this query last read. On failure both the query and the context
        /// are disposed.
        /// </summary>
        public void CommitTran()
        {
            try
            {
                m_ctx.CommitTran();
            }
            catch
            {
                Close();
                SqlBag.Ctx.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Removes every single quote and wraps the rest in quotes, so the pasted text is a SQL
        /// string literal: it's becomes 'its'. A null value throws on IndexOf.
        /// </summary>
        public OdbcParameter AddParameterString(string paramName, string paramValue)
        {
            OdbcParameter p = new OdbcParameter();
            while (paramValue.IndexOf("'") >= 0)
            {
                paramValue = paramValue.Remove(paramValue.IndexOf("'"), 1);
            }
            p.Value = "'" + paramValue + "'";
            p.ParameterName = paramName;
            m_cmd.Parameters.Add(p);
            return p;
        }

        /// <summary>
        /// The value is pasted as its invariant string with no quotes, which suits numbers: 1.5 is
        /// written as 1.5 under any culture.
        /// </summary>
        public OdbcParameter AddParameter(string paramName, object paramValue)
        {
            OdbcParameter p = new OdbcParameter();
            p.Value = paramValue;
            p.ParameterName = paramName;
            m_cmd.Parameters.Add(p);
            return p;
        }

        public OdbcParameter AddParameterDateTime(string paramName, DateTime paramValue)
        {
            OdbcParameter p = new OdbcParameter();
            // The value is pasted into the text like the others, so it is given as a quoted literal.
            p.Value = "'" + paramValue.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "'";
            p.DbType = DbType.DateTime;
            p.ParameterName = paramName;
            m_cmd.Parameters.Add(p);
            return p;
        }

        public void SetCommandType(CommandType cmdType)
        {
            m_cmd.CommandType = cmdType;
        }


        
        /// <summary>
        /// Set in finally, so even a failing Close marks the query closed and later calls do
        /// nothing.
        /// </summary>
        private bool m_Closed = false;

        /// <summary>
        /// Errors during disposal are swallowed; Close runs inside catch blocks that go on to
        /// rethrow the first exception.
        /// </summary>
        private void Close()
        {
            try
            {
                if (!m_Closed)
                {
                    lock (this)
                    {
                        if (null != m_cmd)
                        {
                            m_cmd.Dispose();
                        }
                        if (null != m_ctx)
                        {
                            m_ctx.Dispose();
                        }
                    }
                }
            }
            catch
            {
            }
            finally
            {
                m_Closed = true;
            }
        }
    };

}
