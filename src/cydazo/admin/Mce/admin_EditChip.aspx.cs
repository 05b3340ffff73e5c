/*
 * Lets an administrator edit one bet record named by the ChipId query string. Page_Load checks
 * session rights in a fixed order, then on first load ImageShow reads the record from v_ZhWin and
 * TypeShow fills the type list from the table for that bet's kind, keeping the kind in the hidden
 * TxtChipType. On save, ButData_Click picks the base table from that hidden value, reads the
 * current amount, odds and value, and writes the edited fields back, storing the earlier values in
 * validate only on the first edit. The shared connection is opened and closed around each unit of
 * work.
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

public partial class adminZ_Mce_admin_EditChip : System.Web.UI.Page
{
    /// <summary>
    /// Built per request in Page_Load; TypeShow and ImageShow expect their caller to have opened
    /// it, and ButData_Click opens it itself.
    /// </summary>
    private OleDbConnection myConnection;

    protected void Page_Load(object sender, EventArgs e)
    {
        myConnection = new OleDbConnection(Application["MySqlConn"].ToString());
        // The checks run in order: no AdminId goes to logout, a level other than "0" steps back,
        // and an EditChip value other than "1" or "2" steps back. Once AdminId is set, AdminLevel
        // and AdminHelper must also be in the session, or ToString throws.
        if (Session["AdminId"] == null)
        {
            string vLogout = System.Configuration.ConfigurationSettings.AppSettings["ManageLogout"].ToString();
            // An empty ManageLogout setting falls back to the local logout page.
            if (vLogout != "")
                Response.Redirect(vLogout);
            else
                Response.Redirect("../Mce/MainLogout.aspx");
            return;
        }
        else if (Session["AdminLevel"].ToString() != "0")
        {
            Response.Write("<script>history.back()</script>");
            return;
        }
        else if (Session["EditChip"] == null || (Session["EditChip"].ToString() != "1" && Session["EditChip"].ToString() != "2"))
        {
            Response.Write("<script>history.back()</script>");
            return;

        }
        else if (Session["AdminHelper"].ToString() != "0" && Session["ChipList"].ToString() == "0")
        {
            Response.Write("<script>history.back()</script>");
            return;
        }

        // The ChipId is HTML-encoded before it is shown as the table title.
        TableTit.Text = Server.HtmlEncode(Request.QueryString["ChipId"].ToString());
        if (!this.IsPostBack)
        {
            myConnection.Open();
            ImageShow();
            myConnection.Close();
        }
    }

    /// <summary>
    /// Fills SelectTm with the types of class vTmClassId for the current company and builds a
    /// string of their rate values, each followed by a dot, kept in TxtItemValue for page script.
    /// Chip type "0", "1" or "2" picks TmType, D3Type or P3Type.
    /// </summary>
    private void TypeShow(string vChipType, string vTmClassId)
    {
        OleDbCommand myCommand = new OleDbCommand();
        switch (vChipType)
        {
            case "0":
                myCommand.CommandText = "SELECT   TmTypeId, TmTypeName, TmTypeValue    FROM TmType  WHERE  TmClassId = ? and CoNo=?  ORDER BY sysid  ";
                break;
            case "1":
                myCommand.CommandText = "SELECT   TmTypeId, TmTypeName, TmTypeValue    FROM D3Type  WHERE  TmClassId = ? and CoNo=?  ORDER BY sysid  ";
                break;
            case "2":
                myCommand.CommandText = "SELECT   TmTypeId, TmTypeName, TmTypeValue    FROM P3Type  WHERE  TmClassId = ? and CoNo=?  ORDER BY sysid  ";
                break;
        }
        // OleDb parameters are bound by position, so they must be added in the same order as the
        // question marks: class id first, then company.
        myCommand.Parameters.AddWithValue("@TmClassId", Convert.ToString(vTmClassId));
        myCommand.Parameters.AddWithValue("@CoNo", Convert.ToString(Session["CoNo"]));

        myCommand.Connection = myConnection;
        OleDbDataReader myReader = myCommand.ExecuteReader();

        String TmTypeRateJavaScript = "";
        ListItem myListItem;
        SelectTm.Items.Clear();
        while (myReader.Read())
        {
            myListItem = new ListItem();
            myListItem.Text = myReader["TmTypeName"].ToString();
            myListItem.Value = myReader["TmTypeId"].ToString();
            SelectTm.Items.Add(myListItem);

            // Class "20" gets only the dot, so the string keeps one slot per list item; three
            // class-20 items give "...", while two items with rates 9 and 40 give "9.40.".
            if (vTmClassId != "20")
            {
                TmTypeRateJavaScript += myReader["TmTypeValue"].ToString() + ".";
            }
            else
            {
                TmTypeRateJavaScript += ".";
            }
        }
        myReader.Close();
        TxtItemValue.Value = TmTypeRateJavaScript;
    }

    /// <summary>
    /// Loads the bet named by ChipId into the form fields; if several rows matched, the last row's
    /// values would be the ones left in the fields.
    /// </summary>
    private void ImageShow()
    {
        OleDbCommand myCommand = new OleDbCommand("SELECT  sysid, ChipType, TmTypeId, tmno,tmnoMemo, tmje, TmTypePl,  tmnoValue,UserId ,manageover,TmClassId   FROM v_ZhWin  WHERE Sysid = ? and CoNo=? ORDER BY sysid DESC ", myConnection);
        myCommand.Parameters.AddWithValue("@Sysid", Convert.ToString(Request.QueryString["ChipId"]));
        myCommand.Parameters.AddWithValue("@CoNo", Convert.ToString(Session["CoNo"]));
        string dTmClassId = "", dTmTypeId = "", dChipType = "";

        OleDbDataReader myReader = myCommand.ExecuteReader();
        while (myReader.Read())
        {
            DLParentAdminId.Text = myReader["UserId"].ToString();
            TxttmnoMemo.Text = myReader["tmnoMemo"].ToString();
            TxttmnoValue.Text = myReader["tmnoValue"].ToString();
            Txttmwinje.Text = myReader["tmje"].ToString();
            TxttmplValue.Text = myReader["TmTypePl"].ToString();
            dTmTypeId = myReader["TmTypeId"].ToString();
            dTmClassId = myReader["TmClassId"].ToString();

            dChipType = myReader["ChipType"].ToString();
            TxtChipType.Value = dChipType;

        }
        myReader.Close();

        // An empty class id means no row matched, so the save button is hidden and an alert is
        // shown instead of filling the type list.
        if (dTmClassId == "")
        {
            ButData.Visible = false;
            Response.Write("<script>alert('無註單號!');</script>");
            return;
        }

        TypeShow(dChipType, dTmClassId);

        // The stored type can only be selected after TypeShow, because the option has to exist in
        // the freshly filled list.
        SelectTm.Value = dTmTypeId;
    }

    /// <summary>
    /// Saves the edited fields to the base table for the bet's kind, matched by the trimmed ChipId
    /// and the session's company.
    /// </summary>
    protected void ButData_Click(object sender, EventArgs e)
    {
        try
        {
            string vChipId = Request.QueryString["ChipId"].ToString();
            // Keeps the text after the first space; with no space IndexOf gives -1, so the whole
            // string is kept, e.g. "A 123" gives "123" and "123" stays "123".
            vChipId = vChipId.Substring(vChipId.IndexOf(" ") + 1);

            myConnection.Open();
            // The chip type comes from the hidden field set in ImageShow, since on postback the
            // record is not read again.
            string vChipType = TxtChipType.Value, vTblName = "";
            switch (vChipType)
            {
                case "0":
                    vTblName = "tmWin";
                    break;
                case "1":
                    vTblName = "D3Win";
                    break;
                case "2":
                    vTblName = "P3Win";
                    break;
            }

            string mySelectQuery = "";
            mySelectQuery = "SELECT  sysid,  TmTypeId, tmno,tmnoMemo, tmje, TmTypePl,  tmnoValue,UserId ,manageover,ChipEdit   FROM  " + vTblName + " WHERE Sysid = ? and CoNo=? ORDER BY sysid DESC ";
            OleDbCommand myCommand = new OleDbCommand(mySelectQuery, myConnection);
            myCommand.Parameters.AddWithValue("@Sysid", vChipId);
            myCommand.Parameters.AddWithValue("@CoNo", Convert.ToString(Session["CoNo"]));
            string tmje = "", tmTypePl = "", tmnoValue = "", sqlcmd = "", myEditChip = "", vValidate = "";

            OleDbDataReader myReader = myCommand.ExecuteReader();
            while (myReader.Read())
            {
                myEditChip = myReader["ChipEdit"].ToString();
                tmje = myReader["tmje"].ToString();
                tmTypePl = myReader["TmTypePl"].ToString();
                tmnoValue = myReader["tmnoValue"].ToString();
                
            }
            myReader.Close();
            myReader.Dispose();
            // The validate column is written only while ChipEdit is not "1", so the first edit
            // keeps the old amount, odds and value joined by "/", such as "100/9.5/950", and later
            // edits leave it as it is.
            if (myEditChip != "1")
            {
                vValidate = tmje + "/" + tmTypePl + "/" + tmnoValue;
                sqlcmd = ", validate = ? ";
            }

            OleDbCommand myUpdateCommand = new OleDbCommand();
            // ChipEdit is set to 1 on every save, which is what stops validate from being written
            // again.
            mySelectQuery = "Update " + vTblName + " set TmTypeId = ?,tmno= ?, tmnoMemo = ?, tmje = ? ,  TmTypePl = ? , tmnoValue = ? ,ChipEdit = 1 " + sqlcmd + " WHERE Sysid = ? and CoNo=?";

            myUpdateCommand.CommandText = mySelectQuery;
            myUpdateCommand.Parameters.AddWithValue("@TmTypeId", Convert.ToString(SelectTm.Value));
            myUpdateCommand.Parameters.AddWithValue("@tmno", Convert.ToString(SelectTm.Items[SelectTm.SelectedIndex].Text));
            myUpdateCommand.Parameters.AddWithValue("@tmnoMemo", Convert.ToString(TxttmnoMemo.Text));
            myUpdateCommand.Parameters.AddWithValue("@tmje", Convert.ToString(Txttmwinje.Text));
            myUpdateCommand.Parameters.AddWithValue("@TmTypePl", Convert.ToString(TxttmplValue.Text));
            myUpdateCommand.Parameters.AddWithValue("@tmnoValue", Convert.ToString(TxttmnoValue.Text));
            // The validate parameter is added only when its placeholder is in the SQL, keeping
            // positional order: six field values, then validate, Sysid and CoNo.
            if (sqlcmd != "")
                myUpdateCommand.Parameters.AddWithValue("@validate", vValidate);
            myUpdateCommand.Parameters.AddWithValue("@Sysid", vChipId);
            myUpdateCommand.Parameters.AddWithValue("@CoNo", Session["CoNo"].ToString());
            myUpdateCommand.Connection = myConnection;
            // The parent frame is told through EChipOver only when exactly one row changed; zero
            // rows gives no script at all.
            if (myUpdateCommand.ExecuteNonQuery() == 1)
            {
                Response.Write("<script>this.parent.EChipOver();</script>");
            }
            myConnection.Close();
        }
        catch (OleDbException ex)
        {
            // Database errors and other errors are shown with different alert prefixes, with
            // quotes and line breaks replaced as on the login page.
            Response.Write("<script>alert('提示信息！ " + ex.Message.ToString().Replace("'", " ").Replace("\r\n", " ") + " ')</script>");
        }

        catch (Exception ex)
        {
            Response.Write("<script>alert('错误信息！ " + ex.Message.ToString().Replace("'", " ").Replace("\r\n", " ") + "')</script>");
        }
    }

}
