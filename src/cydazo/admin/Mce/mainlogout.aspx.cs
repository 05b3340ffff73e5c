/*
 * Logs the admin out: it clears and abandons the session, then has SystemItemClass.DelSessionInfo
 * remove the stored session entry for "Adminid" over a connection opened and closed here.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;


public partial class adminZ_Mce_mainlogout : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {
        Session.Clear();
        Session.RemoveAll();
        Session.Abandon();

        OleDbConnection myConnection = new OleDbConnection(Application["MySqlConn"].ToString()); 
        myConnection.Open();
        SystemItemClass mySysClass = new SystemItemClass();
        mySysClass.DelSessionInfo(this.Page,"Adminid",myConnection);
        myConnection.Close();

    }
}
