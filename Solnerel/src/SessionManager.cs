/*
 * Wraps ASP.NET session state behind the ValueName enum, whose member names serve as the keys, and
 * stores every value as a string. SetValueByName writes, Value reads with an empty string for a
 * missing entry, and Clear wipes the search and paging keys. GetCurrentPage and SetCurrentPage
 * keep the list page number under CURRENTPAGE, seeding it with "1" on first read. The List_
 * helpers keep a separate text list under the literal key "notes", converted to and from a
 * ListItemCollection by Nomekl on every call.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.SessionState;

namespace Solnerel
{
	public class SessionManager
	{
		/// <summary>
		/// Each member's ToString() is the session key, so renaming a member changes the key and
		/// loses values stored under the old name.
		/// </summary>
		public enum ValueName
		{
			USL,
			CURRENTPAGE,
			USERNAME,
			PASS,
			SELECTEDINDEX,
			RAION1,
			RAION2,
			RAION3,
			PROP,
			CENAOT,
			CENADO,
			ETAGOT,
			ETAGDO,
			VAL,
			PLOSHTOT,
			PLOSHTDO,
			STRETAP,
			TIPSTR,
			OTOPL,
			SYST,
			KOMISION,
			EXTRAS,
			LAST_MOVE_RAION,
			SORT,
			ADDPROP,
			MESSAGE,
			NOTE,
			TYPE_Account,
			ROLE,
			BUILD_ID
		}

		/// <summary>
		/// Leaves USERNAME, PASS, LAST_MOVE_RAION, ADDPROP, MESSAGE, NOTE, TYPE_Account, BUILD_ID
		/// and the "notes" list in place.
		/// </summary>
		public static void Clear(HttpSessionState pSession)
		{
			pSession.Remove(ValueName.ROLE.ToString());
			pSession.Remove(ValueName.USL.ToString());
			pSession.Remove(ValueName.CURRENTPAGE.ToString());
			pSession.Remove(ValueName.SELECTEDINDEX.ToString());
			pSession.Remove(ValueName.RAION1.ToString());
			pSession.Remove(ValueName.RAION2.ToString());
			pSession.Remove(ValueName.RAION3.ToString());
			pSession.Remove(ValueName.PROP.ToString());
			pSession.Remove(ValueName.CENAOT.ToString());
			pSession.Remove(ValueName.CENADO.ToString());
			pSession.Remove(ValueName.ETAGOT.ToString());
			pSession.Remove(ValueName.ETAGDO.ToString());
			pSession.Remove(ValueName.VAL.ToString());
			pSession.Remove(ValueName.PLOSHTOT.ToString());
			pSession.Remove(ValueName.PLOSHTDO.ToString());
			pSession.Remove(ValueName.STRETAP.ToString());
			pSession.Remove(ValueName.TIPSTR.ToString());
			pSession.Remove(ValueName.OTOPL.ToString());
			pSession.Remove(ValueName.KOMISION.ToString());
			pSession.Remove(ValueName.EXTRAS.ToString());
			pSession.Remove(ValueName.SORT.ToString());
			pSession.Remove(ValueName.SYST.ToString());
		}

		public static string SearchOptions(HttpSessionState pSession, string lang)
		{
			return string.Empty;
		}

		/// <summary>
		/// Any existing value under the key is removed first, so the result is a plain replacement.
		/// </summary>
		public static void SetValueByName(ValueName pName, string pValue, HttpSessionState pSession)
		{
			string key = pName.ToString();
			if (pSession[key] != null)
			{
				pSession.Remove(key);
			}
			pSession.Add(key, pValue);
		}

		/// <summary>
		/// A missing key and a stored empty string both return string.Empty; the cast expects a
		/// string, which SetValueByName always stores.
		/// </summary>
		public static string Value(ValueName pName, HttpSessionState pSession)
		{
			string res = string.Empty;
			string key = pName.ToString();
			if (pSession[key] != null)
			{
				res = (string)pSession[key];
			}
			return res;
		}

		public static string Value(ValueName pName, HttpSessionState pSession, bool remove)
		{
			// The value is read before any removal, so the caller gets it even when remove is
			// true.
			string res = SessionManager.Value(pName, pSession);
			if (remove)
			{
				pSession.Remove(pName.ToString());
			}
			return res;
		}

		public static int GetCurrentPage(HttpSessionState pSession)
		{
			// An empty or missing page is first stored as "1", so later reads find a value.
			if (SessionManager.Value(ValueName.CURRENTPAGE, pSession) == string.Empty)
			{
				SessionManager.SetValueByName(ValueName.CURRENTPAGE, "1", pSession);
			}
			// The stored text is parsed by Nomekl.GetInteger with 1 as its first argument.
			return Nomekl.GetInteger(1, SessionManager.Value(ValueName.CURRENTPAGE, pSession));
		}

		public static void SetCurrentPage(HttpSessionState pSession, int value)
		{
			SessionManager.SetValueByName(ValueName.CURRENTPAGE, value.ToString(), pSession);
		}

		public static int List_AddValue(string value, HttpSessionState session)
		{
			// An empty value skips the session entirely and returns -1.
			int res = -1;

			if (value != string.Empty)
			{
				string list = (string)session["notes"];
				System.Web.UI.WebControls.ListItemCollection lst = Nomekl.ConvertStringToList(list);

				System.Web.UI.WebControls.ListItem li = new System.Web.UI.WebControls.ListItem(value);

				// The index only decides whether to add; the result is then replaced by the new
				// count, e.g. a 2-item list returns 3 for a new value and 2 for one already
				// present.
				res = lst.IndexOf(li);

				if (res == -1)
				{
					lst.Add(new System.Web.UI.WebControls.ListItem(value));
				}
				res = lst.Count;

				list = Nomekl.ConvertListToString(lst);
				// The whole list is written back as text, so its state lives only in
				// session["notes"], not under the NOTE enum key.
				session["notes"] = list;
			}

			return res;
		}

		public static int List_Count(HttpSessionState session)
		{
			string list = (string)session["notes"];
			System.Web.UI.WebControls.ListItemCollection lst = Nomekl.ConvertStringToList(list);

			return lst.Count;
		}

		public static System.Web.UI.WebControls.ListItemCollection List_GetAll(HttpSessionState session)
		{
			string list = (string)session["notes"];
			return Nomekl.ConvertStringToList(list);
		}
	}
}
