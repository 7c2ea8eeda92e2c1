/*
 * Page for a signed-in user's own offers: each first load binds the user's offers to the list, and
 * every request re-attaches the list's command handler. Edit, add and close only switch the edit
 * panel and pass an offer id to AccProp. Row commands change the database directly and then rebind
 * the list. Save copies every form field from AccProp into a Property, saves it and rebinds the
 * list.
 */
namespace Solnerel {
	using System;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	/// The user's own offers (ucMainMenu btnAddProp/btnMoiteImoti, AccountPropertyB btnAddProp/"AddProp"):
	/// lists them and adds, edits, deletes, activates and deactivates them through ucAccountProperty,
	/// which has no save of its own. ADDPROP opens a new offer, BUILD_ID presets its building.
	/// </summary>
	public class AccountProperty : Page {
		protected MyButton.BasicLinkButton btnAdd;
		protected HtmlGenericControl divEditProperty;
		protected user_controls.ucAccountProperty AccProp;
		protected MyButton.BasicLinkButton btnSave;
		protected MyButton.BasicLinkButton btnClose;
		protected DataList dlData;

		protected void Page_Load(object sender, EventArgs e) {
			// Handlers attached in code are not kept between requests, so this runs on postbacks
			// too; without it, row commands would not reach dlData_ItemCommand.
			dlData.ItemCommand += new DataListCommandEventHandler(dlData_ItemCommand);
			if (!IsPostBack) {
				LoadData();
				if (SessionManager.Value(SessionManager.ValueName.ADDPROP, Session) == "1") {
					// The flag is cleared before the form opens, so a later plain load of the page
					// does not open a new offer again.
					SessionManager.SetValueByName(SessionManager.ValueName.ADDPROP, string.Empty, Session);
					btnAdd_Click(null, null);
					AccProp.nID_Building = Nomekl.GetInteger(0, SessionManager.Value(SessionManager.ValueName.BUILD_ID, Session));
					// Cleared once read, so the preset building applies only to this one opening.
					SessionManager.SetValueByName(SessionManager.ValueName.BUILD_ID, string.Empty, Session);
				}
			}
		}
		protected void btnAdd_Click(object sender, EventArgs e) {
			divEditProperty.Visible = true;
			// Id 0 tells the control it is editing a new offer.
			AccProp.nID_Property = 0;
		}
		protected void btnClose_Click(object sender, EventArgs e) {
			divEditProperty.Visible = false;
		}
		private void dlData_ItemCommand(object source, DataListCommandEventArgs e) {
			// The key of the clicked row is its offer id, read by the row's index in the list.
			int id = (int)dlData.DataKeys[e.Item.ItemIndex];
			if (e.CommandName == "Edit") {
				divEditProperty.Visible = true;
				AccProp.nID_Property = id;
			} else if (e.CommandName == "Del") {
				Property.Del(id);
			} else if (e.CommandName == "Active" || e.CommandName == "DeActive") {
				Property prop = new Property(id);
				// "Active" stores 0 and "DeActive" stores 1.
				prop.nStatus = e.CommandName == "Active" ? 0 : 1;
				prop.Save();
			}
			LoadData();
		}
		private void LoadData() {
			using (SqlQuery sql = new SqlQuery()) {
				sql.AddParameter("@USER", UserSite.SessionUser(Session).nID);
				// All statuses are listed, newest update first; the appended "and" relies on the
				// base query already having a where clause.
				dlData.DataSource = sql.ExecDs(Property.SQL_Base(Property.PropertyStatus.All) + " and P.nID_UserSite = @USER order by P.DDATEUPDATE desc");
				dlData.DataBind();
			}
		}
		protected void btnSave_Click(object sender, EventArgs e) {
			UserSite user = UserSite.SessionUser(Session);
			Property prop = new Property(AccProp.nID_Property);
			prop.NID_USERSITE = user.nID;
			prop.NID_Building = AccProp.nID_Building;
			prop.NUSLUGA = AccProp.Usluga;
			prop.Raion1.nID_Atribut = AccProp.Raion1;
			prop.Raion2.nID_Atribut = AccProp.Raion2;
			prop.NTIPIMOT = AccProp.TipImot;
			prop.NTIPSTR = AccProp.StrSma;
			prop.NSTRETAP = AccProp.StrEtap;
			prop.NSYST = AccProp.Systoianie;
			prop.NCENA = AccProp.Cena;
			prop.NVAL = AccProp.Valuta;
			prop.NSIZETOTAL = AccProp.Plosht; // the form has one area; the lists and searches read NSIZETOTAL
			prop.NSIZECLEAR = AccProp.Plosht; // and the form loads NSIZECLEAR
			prop.NETAG = AccProp.Etag;
			prop.NETAGTOTAL = AccProp.EtagTotal;
			prop.NKOMISION = AccProp.Komision;
			prop.SZPROP_ID_CLIENT = AccProp.ClientNum;
			prop.SZDESC = AccProp.Desc;
			prop.SetExtras(AccProp.Extras);
			prop.SetOtoplenie(AccProp.Otopl);
			prop.nDays = AccProp.Days;
			prop.nStatus = AccProp.Status;
			prop.szMap = AccProp.szMap;
			prop.bAlarmMe = AccProp.AlarmMe;
			prop.nStatut = user.nStatut == 0 ? 0 : 2; // as AccountPropertyB: an offer of an untrusted user waits for the editor
			prop.Save();
			// The saved id is written back, so further saves and the form work on the stored
			// offer.
			AccProp.nID_Property = prop.nID;
			LoadData();
		}
	}
}
