namespace Solnerel.user_controls
{
    /// <summary>
    /// Stand-in for the ad block of the master page (an outside ad service): its markup shows a plain placeholder box.
    /// </summary>
    public class ucGoogleAdverts : System.Web.UI.UserControl
    {
    }
}
