/*
 * Holds one OLE DB connection, built from SqlConn and opened by load and closed by Unload.
 * CoInfo_UpateNet runs its query on that connection, so SqlConn has to be set and load called
 * before it.
 */
using System;
using System.Data.OleDb;

public class ClsDataManage
{
    public string SqlConn = "";
    private OleDbConnection myConnection;

    public ClsDataManage(string vTimeZone)
    {
    }

    public void load()
    {
        myConnection = new OleDbConnection(SqlConn);
        myConnection.Open();
    }

    public void Unload()
    {
        myConnection.Close();
    }

    // The company's row: whether the site is being updated, its name, the update message and time.
    public bool CoInfo_UpateNet(int vCoNo, ref bool vWebUpdateNet, ref string vCoName, ref string vMessage, ref string vUpdateTime)
    {
        OleDbCommand myCommand = new OleDbCommand("SELECT CoName, WebUpdateNet, Message, UpdateTime FROM CoInfo WHERE CoNo = ?", myConnection);
        myCommand.Parameters.AddWithValue("@CoNo", vCoNo);
        OleDbDataReader myReader = myCommand.ExecuteReader();
        // When no row matches vCoNo, the ref arguments keep the values the caller passed in, and
        // false is returned.
        bool vFound = myReader.Read();
        if (vFound)
        {
            vCoName = myReader["CoName"].ToString();
            // The result is true only when the column's text is exactly "1". Any other value, such
            // as "0", text or an empty database value, gives false.
            vWebUpdateNet = myReader["WebUpdateNet"].ToString() == "1";
            vMessage = myReader["Message"].ToString();
            vUpdateTime = myReader["UpdateTime"].ToString();
        }
        myReader.Close();
        return vFound;
    }
}
