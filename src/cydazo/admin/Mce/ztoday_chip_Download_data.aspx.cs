/*
 * Serves pending bets as plain text. Page_Load writes nothing unless the session belongs to a
 * level-0 admin, then reads Sysid and Userid from the query string and calls ImageShow, which
 * queries up to 60 open bets after that Sysid and adds each as one tab-separated line to mChipArr.
 * Page_Load then writes "GetMessage=" followed by those lines joined by a separator, or
 * "Error-info" and the message when anything throws. sLongin checks an admin id and password and
 * on success stores the admin's class, id, name and company in the session.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
public partial class adminZ_Mce_ztoday_chip_Download_Data : System.Web.UI.Page
{
    private OleDbConnection myConnection;
    public string[] mChipStr;

    protected void Page_Load(object sender, EventArgs e)
    {
        // These two bytes make the separator used between output lines and after "Error-info".
        byte[] vBuff = { 10, 13 };
        string vBuff_str = System.Text.Encoding.ASCII.GetString(vBuff);


        try
        {
            #region

            // Without a level-0 admin session the response is empty, with no redirect.
            if (Session["AdminId"] == null)
                return;
            else if (Session["AdminLevel"].ToString() != "0")
                return;

            myConnection = new OleDbConnection(Application["MySqlConn"].ToString());
            myConnection.Open();

            string vXmlNo = "0", vUserid = "";

            // Sysid defaults to "0", so without it every open bet with a positive sysid qualifies;
            // passing the last sysid received returns only later bets.
            if (Request.QueryString["Sysid"] != null)
                vXmlNo = Request.QueryString["Sysid"].ToString();

            if (Request.QueryString["Userid"] != null)
                vUserid = Request.QueryString["Userid"].ToString();

          


            //將下注單找出來
            ImageShow(vXmlNo, vUserid);
            myConnection.Close();
            // The ArrayList is turned into a string array for String.Join; with no rows the output
            // is just "GetMessage=".
            Response.Write("GetMessage=" + String.Join(vBuff_str, (String[])mChipArr.ToArray(typeof(System.String))));
            #endregion
        }
        catch (OleDbException ex)
        {
            // Database and other errors give the same output shape, so the reader only has to
            // check for the "Error-info" prefix.
            mMessagebox = "提示信息！" + ex.Message.ToString().Replace("'", " ");
            Response.Write("Error-info" + vBuff_str + mMessagebox);
        }

        catch (Exception ex)
        {
            mMessagebox = "提示信息！" + ex.Message.ToString().Replace("'", " ");
            Response.Write("Error-info" + vBuff_str + mMessagebox);
        }

    }


    /// <summary>
    /// Runs the bet query and formats each row into mChipArr; it also builds a URL-encoded block of
    /// all lines as its return value, which Page_Load does not use.
    /// </summary>
    private string ImageShow(string vSysid, string vUserid)
    {
        // The parameters must be added in the order of the question marks: CoNo, Userid when
        // given, class_id, then Sysid last because this clause ends the filter.
        String determineSql = "and Sysid > ?";
        string mySelectQuery = "";

        // "top 60" with "ORDER BY sysid" returns the 60 lowest ids above the given one, so a large
        // backlog comes back oldest first in batches of 60.
        if (vUserid == "")
            mySelectQuery = "SELECT  top 60 sysid, tmDateNo, TmTypeId, TmTypeName,  tmno,tmnoMemo, tmje, TmTypePl, TmTypeFs, UserId,UserName, userDate,CoNo,TmClassId ,TmClassName,IpAddress,tmnouser,UserLevel, RateMoney,PercentNumD,PercentNumC,PercentNumB,PercentNumA, AdminIdB,AdminnameB,AdminIdC,AdminnameC,AdminId,Adminname,TmTypeFsA, TmTypeFsC, TmTypeFsB   FROM v_ZhWin  WHERE ManageDelete =0 and manageover = 0  and CoNo=? and class_id like ?  " + determineSql + " ORDER BY sysid  ";
        else
        {
            mySelectQuery = "SELECT  top 60 sysid, tmDateNo, TmTypeId, TmTypeName,  tmno,tmnoMemo, tmje, TmTypePl, TmTypeFs, UserId,UserName, userDate,CoNo,TmClassId ,TmClassName,IpAddress,tmnouser,UserLevel, RateMoney,PercentNumD,PercentNumC,PercentNumB,PercentNumA, AdminIdB,AdminnameB,AdminIdC,AdminnameC,AdminId,Adminname,TmTypeFsA, TmTypeFsC, TmTypeFsB   FROM v_ZhWin  WHERE ManageDelete =0 and manageover = 0  and CoNo=? and Userid=? and class_id like ?  " + determineSql + " ORDER BY sysid  ";

        }

        OleDbDataAdapter dsCommand = new OleDbDataAdapter(mySelectQuery, myConnection);
        dsCommand.SelectCommand.Parameters.AddWithValue("@CoNo", Convert.ToString(Session["CoNo"]));
        if (vUserid != "")
            dsCommand.SelectCommand.Parameters.AddWithValue("@Userid", vUserid);
        // Adding "%" makes this a prefix match, so a session class of "A1" also matches bets whose
        // class_id is "A1B".
        dsCommand.SelectCommand.Parameters.AddWithValue("@class_id", Session["class_id"].ToString() + "%");
        dsCommand.SelectCommand.Parameters.AddWithValue("@Sysid", Convert.ToString(vSysid));
        DataSet myDataSet = new DataSet();
        dsCommand.Fill(myDataSet, "tmWin");

        string mwin_txt = "";
        byte[] vBuff = { 10, 13 }, vBuffTAB = { 9 };
        string xBuff_str = System.Text.Encoding.ASCII.GetString(vBuff);
        string vBuffTAB_str = System.Text.Encoding.ASCII.GetString(vBuffTAB);

        for (int i = 0; i < myDataSet.Tables["tmWin"].Rows.Count; i++)
        {
            DataRow myDataRow = myDataSet.Tables["tmWin"].Rows[i];
            string mwin_str;
            // Field order here is what the reader of the output relies on: 32 fields, with the A,
            // B and C commission columns placed after the B admin, C admin and top admin pairs.
            // Odds are formatted "0.###", so 9.5000 becomes "9.5" and 40 stays "40"; userDate
            // keeps only day and time.
            mwin_str = myDataRow["sysid"].ToString() + vBuffTAB_str +
                    myDataRow["tmDateNo"].ToString() + vBuffTAB_str +
                    myDataRow["TmTypeId"].ToString() + vBuffTAB_str +
                    myDataRow["TmTypeName"].ToString() + vBuffTAB_str +
                    myDataRow["tmno"].ToString() + vBuffTAB_str +
                    myDataRow["tmnoMemo"].ToString() + vBuffTAB_str +
                    myDataRow["tmje"].ToString() + vBuffTAB_str +
                    decimal.Parse(myDataRow["TmTypePl"].ToString()).ToString("0.###") + vBuffTAB_str +
                    myDataRow["TmTypeFs"].ToString() + vBuffTAB_str +
                    myDataRow["UserId"].ToString() + vBuffTAB_str +
                    myDataRow["userName"].ToString() + vBuffTAB_str +
                    DateTime.Parse(myDataRow["userDate"].ToString()).ToString("dd HH:mm:ss") + vBuffTAB_str +
                    myDataRow["Cono"].ToString() + vBuffTAB_str +
                    myDataRow["TmClassId"].ToString() + vBuffTAB_str +
                    myDataRow["TmClassName"].ToString() + vBuffTAB_str +
                    myDataRow["IpAddress"].ToString() + vBuffTAB_str +
                    myDataRow["tmnouser"].ToString() + vBuffTAB_str +
                    myDataRow["UserLevel"].ToString() + vBuffTAB_str +
                    myDataRow["RateMoney"].ToString() + vBuffTAB_str +
                    myDataRow["PercentNumD"].ToString() + vBuffTAB_str +
                    myDataRow["PercentNumC"].ToString() + vBuffTAB_str +
                    myDataRow["PercentNumB"].ToString() + vBuffTAB_str +
                    myDataRow["PercentNumA"].ToString() + vBuffTAB_str +
                    myDataRow["AdminIdB"].ToString() + vBuffTAB_str +
                    myDataRow["AdminnameB"].ToString() + vBuffTAB_str +
                    myDataRow["TmTypeFsA"].ToString() + vBuffTAB_str +
                    myDataRow["AdminIdC"].ToString() + vBuffTAB_str +
                    myDataRow["AdminnameC"].ToString() + vBuffTAB_str +
                    myDataRow["TmTypeFsB"].ToString() + vBuffTAB_str +
                    myDataRow["AdminId"].ToString() + vBuffTAB_str +
                    myDataRow["Adminname"].ToString() + vBuffTAB_str +
                    myDataRow["TmTypeFsC"].ToString();

            // Each line is also added to mChipArr, which is what Page_Load writes out.
            mwin_txt += mwin_str + xBuff_str;
            mChipArr.Add(mwin_str);
        }

        mwin_txt = HttpUtility.UrlEncodeUnicode( mwin_txt);
        return mwin_txt;
    }


    /// <summary>
    /// Returns true only for an active level-0 admin whose id and password match a row; on failure
    /// mMessagebox holds the reason and the session is left as it was.
    /// </summary>
    private bool sLongin(string vUsername, string vUserPassword)
    {
        OleDbDataAdapter dsCommand = new OleDbDataAdapter("select class_id, AdminId, Adminname, pwd,CoNo, flag,  xynd,xyndyy, PercentNum,unpass, AdminLevel, AdminHelper FROM v_ManageAdmin_login where AdminLevel = 0 AND AdminId = ? and pwd = ?", myConnection);
        dsCommand.SelectCommand.Parameters.AddWithValue("@AdminId", Convert.ToString(vUsername));
        dsCommand.SelectCommand.Parameters.AddWithValue("@pwd", Convert.ToString(vUserPassword));
        DataSet myDataSet = new DataSet();
        dsCommand.Fill(myDataSet, "ManageAdmin");

        DataView thisDataView = myDataSet.Tables["ManageAdmin"].DefaultView;
        // No row means the id or password did not match.
        if (myDataSet.Tables["ManageAdmin"].Rows.Count == 0)
        {
            mMessagebox = "错误信息！用户名或密码错误!  ";
            return false;
        }
        DataRow myDataRow = myDataSet.Tables["ManageAdmin"].Rows[0];
        // The stored id must also equal the given id under exact C# string comparison, or login
        // fails with a message.
        if (myDataRow["AdminId"].ToString() == vUsername)
        {
            // An unpass value of "1" marks the account frozen and stops here, before any session
            // key is set.
            if ("1" == myDataRow["unpass"].ToString())
            {
                mMessagebox = "错误信息！用户帐号冻结，不能提交  ";
                return false;
            }
            else
            {
                // The class id is trimmed because ImageShow appends "%" to it for its prefix
                // match.
                Session["class_id"] = myDataRow["class_id"].ToString().Trim();
                Session["Manager"] = vUsername;
                Session["AdminId"] = myDataRow["AdminId"].ToString();
                Session["AdminName"] = myDataRow["Adminname"].ToString();
                Session["CoNo"] = myDataRow["CoNo"].ToString();
                return true;
            }
        }
        else
        {
            mMessagebox = "错误信息！用户名或密码错误，不能提交  ";
            return false;
        }
    }

    /// <summary>
    /// One formatted line per bet, filled by ImageShow and joined by Page_Load; each request gets a
    /// new list with its page instance.
    /// </summary>
    public ArrayList mChipArr = new ArrayList();

    /// <summary>
    /// Error text set by sLongin and by the catch blocks, which write it after "Error-info".
    /// </summary>
    private string mMessagebox = "";
}
