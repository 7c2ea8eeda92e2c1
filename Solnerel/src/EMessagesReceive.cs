/*
 * Reads, lists, creates, deletes, marks read and counts rows of the EMESSAGESRECEIVE table of
 * internal messages, each in its own short-lived SqlQuery opened and disposed in a using block.
 * Every method takes plain ids or text, binds them as parameters and runs one statement, so the
 * class holds no state and its calls can come in any order. A message is created with a receiver
 * id and HTML text, is read back singly or as a receiver's list, and SetMessageAsRead flips its
 * read flag once.
 */
using System;

namespace Solnerel
{
	public class EMessagesReceive
	{
		public static string GetEMessage(int id)
		{
			using (var q = new SqlQuery())
			{
				// NREAD 0 maps to the unread label and any other value to the read label;
				// ReadAfter is the gap between read and receive time.
				string sql = @"select NID, NID_RECEIVER, NREAD, DDATE_RECEIVED, SZTEXT, DDATE_READ,
                                          case NREAD
                                            when 0 then 'непрочетено'
                                            else 'прочетено'
                                          end as szRead,
                                          DDATE_READ-DDATE_RECEIVED as ReadAfter   
                                   from EMESSAGESRECEIVE 
                                   where nID = @nID";

				q.AddParameter("@nID", id);
				SqlDataSet ds = q.ExecDs(sql);

				// Only the receive date and text are used; SZTEXT is appended unchanged, so markup
				// stored through InsertMessage, such as the links built in OfferSendTo, renders as
				// HTML.
				return "получено на: " + ((DateTime)ds["DDATE_RECEIVED"]).ToShortDateString() + "<br>" + (string)ds["SZTEXT"];
			}
		}

		public static SqlDataSet UserMessages(int id)
		{
			using (var q = new SqlQuery())
			{
				// Sorting by nRead ascending puts unread (0) messages first, and within each group
				// the newest come first.
				string sql = @"select NID, NID_RECEIVER, NREAD, DDATE_RECEIVED, SZTEXT, DDATE_READ,
                                          case NREAD
                                            when 0 then 'непрочетено'
                                            else 'прочетено'
                                          end as szRead,
                                          DDATE_READ-DDATE_RECEIVED as ReadAfter   
                                   from EMESSAGESRECEIVE 
                                   where nID_Receiver = @nID 
                                   order by nRead, DDATE_RECEIVED desc";

				q.AddParameter("@nID", id);
				return q.ExecDs(sql);
			}
		}

		public static void InsertMessage(string message, int id_receiver)
		{
			using (var q = new SqlQuery())
			{
				q.AddParameter("@RECEIVER", id_receiver);
				q.AddParameterString("@TEXT", message);

				// The new NID comes from the GenID generator via Gen_ID, stepped by 1; DDATE_READ
				// starts equal to the receive time, so ReadAfter stays zero until SetMessageAsRead
				// overwrites it.
				string sql = @" insert into EMESSAGESRECEIVE  (NID, NID_RECEIVER, DDATE_RECEIVED, SZTEXT, DDATE_READ )  values  (Gen_ID(GenID,1),@RECEIVER, current_timestamp, @TEXT, current_timestamp)";
				q.Exec(sql);
			}
		}

		public static void Delete(int id)
		{
			using (var q = new SqlQuery())
			{
				q.AddParameter("@ID", id);
				string sql = @" delete from EMESSAGESRECEIVE where nID = @ID";
				q.Exec(sql);
			}
		}

		public static void SetMessageAsRead(int id)
		{
			using (var q = new SqlQuery())
			{
				q.AddParameter("@ID", id);
				// The NREAD = 0 condition keeps the first read time: calling this again on a read
				// message changes nothing.
				string sql = @" update EMESSAGESRECEIVE set NREAD = 1, DDATE_READ = current_timestamp where nID = @ID and NREAD = 0";
				q.Exec(sql);
			}
		}

		public static int CountUnreadMessage(int id_receiver)
		{
			using (var q = new SqlQuery())
			{
				string sql = @"select count(*) as CountUnRead from EMESSAGESRECEIVE where nID_Receiver = @nID and nRead = 0";
				q.AddParameter("@nID", id_receiver);
				SqlDataSet ds = q.ExecDs(sql);
				// count(*) always yields one row; Convert.ToInt32 accepts whatever integer type
				// the provider returns for it, where a direct cast would not.
				return Convert.ToInt32(ds["CountUnRead"]);
			}
		}
	}
}
