/*
 * Signs a manager in. It looks up the id and password in v_ManageAdmin_login, checks the row,
 * copies its fields into the page's session and records the session in SessionInfo. DelSessionInfo
 * removes such a record. Both use the connection the caller passes, which must already be open for
 * the INSERT and DELETE commands to run.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web.UI;

public class SystemItemClass
{
    // Decides as the private sLongin of ztoday_chip_Download_data.aspx.cs: "0" no such id and
    // password, "1" account frozen, "2" id not as typed; "ok" when signed in.
    public string Manage_Login(Page vPage, string vAdminId, string vPwd, string vManageLevel, OleDbConnection vConnection)
    {
        OleDbDataAdapter dsCommand = new OleDbDataAdapter("select class_id, AdminId, Adminname, CoNo, unpass, AdminLevel, AdminHelper, ChipList, EditChip FROM v_ManageAdmin_login where AdminId = ? and pwd = ?", vConnection);
        dsCommand.SelectCommand.Parameters.AddWithValue("@AdminId", vAdminId);
        dsCommand.SelectCommand.Parameters.AddWithValue("@pwd", vPwd);
        DataSet myDataSet = new DataSet();
        dsCommand.Fill(myDataSet, "ManageAdmin");

        if (myDataSet.Tables["ManageAdmin"].Rows.Count == 0)
            return "0";
        DataRow myDataRow = myDataSet.Tables["ManageAdmin"].Rows[0];
        // The query may match a row under a looser comparison than this ordinal check, for example
        // one that ignores case. In that case the answer is "2".
        if (myDataRow["AdminId"].ToString() != vAdminId)
            return "2";
        // A frozen account is reported only after the id and password have matched. A wrong
        // password on a frozen account still gives "0".
        if ("1" == myDataRow["unpass"].ToString())
            return "1";

        // DataRow column names are looked up without regard to case, so "AdminName" finds the
        // Adminname column. Each value is stored trimmed.
        foreach (string vName in new string[] { "AdminId", "AdminName", "AdminLevel", "CoNo", "class_id", "AdminHelper", "ChipList", "EditChip" })
        {
            vPage.Session[vName] = myDataRow[vName].ToString().Trim();
        }
        // Unlike Session["AdminId"], this holds the id exactly as typed, without trimming.
        vPage.Session["Manager"] = vAdminId;

        OleDbCommand myCommand = new OleDbCommand("INSERT INTO SessionInfo (SessionID, IdName, IdValue, ManageLevel, LoginTime) VALUES (?, ?, ?, ?, CURRENT_TIMESTAMP)", vConnection);
        // OLE DB parameters bind by position, not by name. They must be added in the order of the
        // "?" marks.
        myCommand.Parameters.AddWithValue("@SessionID", vPage.Session.SessionID);
        myCommand.Parameters.AddWithValue("@IdName", "Adminid");
        myCommand.Parameters.AddWithValue("@IdValue", vPage.Session["AdminId"]);
        myCommand.Parameters.AddWithValue("@ManageLevel", vManageLevel);
        myCommand.ExecuteNonQuery();
        return "ok";
    }

    // The session is already cleared when this is called; its ID stays for this request.
    public void DelSessionInfo(Page vPage, string vIdName, OleDbConnection vConnection)
    {
        // Deleting a SessionID and IdName pair that has no row is not an error; it removes
        // nothing.
        OleDbCommand myCommand = new OleDbCommand("DELETE FROM SessionInfo WHERE SessionID = ? AND IdName = ?", vConnection);
        myCommand.Parameters.AddWithValue("@SessionID", vPage.Session.SessionID);
        myCommand.Parameters.AddWithValue("@IdName", vIdName);
        myCommand.ExecuteNonQuery();
    }
}
