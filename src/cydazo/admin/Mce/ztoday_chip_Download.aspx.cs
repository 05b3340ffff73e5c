/*
 * Guards the bet-download page. It loads the rows-per-page setting and the connection, then sends
 * anyone without an AdminId to logout and anyone whose level is not "0" back a page.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;

public partial class adminZ_Mce_ztoday_chip_Download : System.Web.UI.Page
{
    private OleDbConnection myConnection;
    /// <summary>
    /// PageRow starts at 10 but is replaced by the MyShowPageRowNumber application setting on every
    /// load.
    /// </summary>
    private int PageRow = 10, PageCol = 1, NowPage;

    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            // int.Parse throws on a missing or non-numeric setting; that lands in the general
            // catch, which shows an alert and skips the session checks.
            PageRow = int.Parse(Application["MyShowPageRowNumber"].ToString());
            myConnection = new OleDbConnection(Application["MySqlConn"].ToString());
            if (Session["AdminId"] == null)
            {
                string vLogout = System.Configuration.ConfigurationSettings.AppSettings["ManageLogout"].ToString();
                // An empty ManageLogout setting falls back to the local logout page.
                if (vLogout != "")
                { Response.Redirect(vLogout); }
                else
                { Response.Redirect("../Mce/MainLogout.aspx"); }
                return;
            }
            else if (Session["AdminLevel"].ToString() != "0")
            {
                Response.Write("<script>history.back()</script>");
                return;
            }
        }
        catch (OleDbException ex)
        {
            Response.Write("<script>alert('提示信息！ " + ex.Message.ToString().Replace("'", " ").Replace("\r\n", " ") + " ')</script>");
        }

        catch (Exception ex)
        {
            Response.Write("<script>alert('错误信息！ " + ex.Message.ToString().Replace("'", " ").Replace("\r\n", " ") + "')</script>");
        }
    }
}
