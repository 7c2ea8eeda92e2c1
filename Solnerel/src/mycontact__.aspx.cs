/*
 * Answers plain-text requests chosen by the act parameter and writes every result into lblInfo.
 * "login" checks the user and password and stores the account in Session. "get_nom" returns the
 * activity-type list as text#value pairs joined by ';'. "get_data" answers only when
 * CheckSessionAccount accepts the session, and returns contacts filtered by nom: one header line
 * of column names, then rows of '#'-separated fields, each ending in '~'.
 */
namespace Solnerel {
	using System;
	using System.Data;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	public class MyContact : System.Web.UI.Page
	{
		protected System.Web.UI.HtmlControls.HtmlForm form1;
		protected System.Web.UI.WebControls.Label lblInfo;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			string act = Request["act"];
			int role = 0;
			if(act != null) {
				if(act == "login") {
					int uid = -1;
					string user = Request["user"];
					string pass = Request["pass"];
					// On success, uid is filled through ref and is stored in Session together with
					// the credentials.
					if(Nomekl.CheckPass(user, pass, ref uid)) {
						lblInfo.Text = "PASS OK";
						Nomekl.SetSessionAccount(user, pass, uid, Session);
					} else {
						lblInfo.Text = "PASS NOT OK";
					}
				} else if(act == "get_nom") {
					ListItemCollection li = new ListItemCollection();
					Nomenklatura.FillNomenklatura((int)Nomenklatura.Group.VidDeinost, li, "Без указана дейност", string.Empty);
					string res = string.Empty;
					foreach (ListItem l in li) {
						// A separator goes before every pair except the first, giving for example
						// "A#1;B#2".
						if (res != string.Empty) {
							res += ";" + l.Text + "#" + l.Value;
						} else {
                            res += l.Text + "#" + l.Value;
                        }
					}
                    lblInfo.Text = res;
				} else if(act == "get_data" && Nomekl.CheckSessionAccount(Session, ref role)) {
					int count_oferti = 0, page_numbers = 0;
					string nom = Request["nom"];
					SqlDataSet ds = Contact.ContactList(nom, string.Empty, string.Empty, 0, 0, ref count_oferti, ref page_numbers);
					short num_of_columns = 0;
					string res_title = string.Empty;
					foreach (DataColumn c in ds.Tables[0].Columns) {
						if (res_title != string.Empty) {
							res_title += "#" + c.ColumnName;
						} else {
                            res_title += c.ColumnName;
                        }
						num_of_columns++;
					}

					string result = string.Empty;
					foreach(DataRow r in ds) {
						string res = string.Empty;
						for(short i = 0; i < num_of_columns; i++) {
							// A '#' inside a value is replaced with a space so it cannot split a
							// field.
							string info = r[i].ToString().Replace('#',' ');;
							if (res != string.Empty) {
								res += "#" + info;
							} else {
                                res += info;
                            }
						}
                        res += "~";
						result += res;
					}
					// Columns ID and Name with one row (5, X) give "ID#Name~5#X~".
					result = res_title + "~" + result;
					lblInfo.Text = result;
				}
			}
		}
    }
}
