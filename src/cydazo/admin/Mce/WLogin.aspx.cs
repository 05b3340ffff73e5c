/*
 * Shows the login form and checks credentials. On first load, when the application's
 * exclusive-mode flag is "1", it asks ClsDataManage for company info and may send the user to the
 * update-notice page; otherwise the company name comes from the global resources. On submit, the
 * trimmed id and password are joined, encrypted with the configured key and passed with the page's
 * connection to SystemItemClass.Manage_Login, whose return code picks the redirect target.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using System.Data.OleDb;

public partial class adminZ_Mce_WLogin : System.Web.UI.Page
{
    /// <summary>
    /// Created on every request in Page_Load, so the click handler, which runs after Page_Load in
    /// the same request, finds it ready to open.
    /// </summary>
    private OleDbConnection myConnection;
    /// <summary>
    /// Public so the markup can show the company name; it stays empty when the company-info lookup
    /// returns false.
    /// </summary>
    public string mCoName = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        myConnection = new OleDbConnection(Application["MySqlConn"].ToString());

        if (!this.IsPostBack)
        {
            if (Application["ExclusiveModeUse"].ToString() == "1")
            {
                ClsDataManage DataM;
                DataM = new ClsDataManage(Application["TimeZone"].ToString());
                DataM.SqlConn = Application["MySqlConn"].ToString();
                DataM.load();
                string vCoName = "", vMessage = "";
                bool vWebUpdateNet = false;
                DateTime vUpdateTime;
                string vUpdataTime = "";
                // Returns whether the company info was read; the ref arguments bring back the
                // update flag, company name, message and update time as text. DataM is unloaded
                // right after, so only these copied values are used below.
                bool vCoInfoOk = DataM.CoInfo_UpateNet(1, ref vWebUpdateNet, ref vCoName, ref vMessage, ref vUpdataTime);
                DataM.Unload();
                DataM = null;
                if (vCoInfoOk == true)
                {
                    mCoName = vCoName;

                    string mManageLevel = System.Configuration.ConfigurationSettings.AppSettings["ManageLevel"].ToString();
                    // A ManageLevel setting of "00" never goes to the update page, even when an
                    // update is flagged.
                    if (mManageLevel != "00")
                    {

                        if (vWebUpdateNet == true)
                        {
                            // vUpdataTime must parse as a date and time here; only hour and minute
                            // are passed on, so a time of 14:05 gives UpdateTime=14:05.
                            vUpdateTime = DateTime.Parse(vUpdataTime);
                            // Passing false to Redirect does not abort the request thread, so the
                            // return below is what stops further work in Page_Load.
                            Response.Redirect("WebUpdateNet.aspx?UpdateTime=" + vUpdateTime.ToString("HH:mm") + "&Message=" + vMessage, false);
                            return;

                        }
                    }
                }
            }
            else
                mCoName = this.GetGlobalResourceObject("Resource", "CoName").ToString();

        }
    }

    protected void CmdLongin_Click(object sender, EventArgs e)
    {
        try
        {
            myConnection.Open();
            string vLoginId = TxtUsername.Value.Trim(), vLoginPwd = TxtPassword.Value.Trim();
            if (vLoginPwd == "")
            {
                Response.Redirect("WebMessagebox.aspx?MessageStr=0", false);
            }

            string vManageLevel = "9003";
            ClsEncrypt vEncrypt = new ClsEncrypt();
            // The id and password are joined before encrypting, so the value sent to Manage_Login
            // depends on both; the key comes from the EncryptKey app setting.
            string vAdminPassWord = vEncrypt.EncryptToNum(vLoginId + vLoginPwd, System.Configuration.ConfigurationSettings.AppSettings["EncryptKey"].ToString(), "1");

            SystemItemClass myItemClass = new SystemItemClass();
            string myLogin = myItemClass.Manage_Login(this.Page, vLoginId, vAdminPassWord, vManageLevel, myConnection);
            // The codes "0", "1" and "2" go to the message page with the same code, "ok" goes to
            // the bet-download page, and any other value sets no redirect.
            switch (myLogin)
            {
                case "0":
                    Response.Redirect("WebMessagebox.aspx?MessageStr=0", false);
                    break;
                case "1":
                    Response.Redirect("WebMessagebox.aspx?MessageStr=1", false);
                    break;
                case "2":
                    Response.Redirect("WebMessagebox.aspx?MessageStr=2", false);
                    break;
                case "ok":
                    Response.Redirect("ztoday_chip_Download.aspx", false);
                    break;
            }

            // The connection is closed and the session title set after a redirect is queued, which
            // works because these redirects do not abort the thread.
            myConnection.Close();
            Session["SysTitle"] = this.GetGlobalResourceObject("Resource", "SysTitle").ToString();
        }
        catch (Exception ex)
        {
            // Single quotes and line breaks in the error text are replaced by spaces so the
            // message stays inside the script's string literal.
            Response.Write("<script>alert('错误信息！ " + ex.Message.ToString().Replace("'", " ").Replace("\r\n", " ") + "')</script>");
        }
    }
}
