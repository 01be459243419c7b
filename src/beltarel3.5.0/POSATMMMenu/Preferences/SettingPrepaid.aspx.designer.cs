// Controls of SettingPrepaid.aspx used by the code-behind.

public partial class Preferences_SettingPrepaid
{
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl headerHTML;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl lbLastUpdate;
    protected global::System.Web.UI.HtmlControls.HtmlAnchor lbLinkAddDialog;
    protected global::System.Web.UI.WebControls.Label lbErrorMessage;
    protected global::System.Web.UI.HtmlControls.HtmlGenericControl resultHTML;
}
