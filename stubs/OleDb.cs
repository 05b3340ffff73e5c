// Stand-in for the OLE DB provider, which Mono does not have ("OleDb is not implemented").
// These classes stand in the global namespace, which C# searches before the namespaces that
// "using System.Data.OleDb;" brings in, so the site's code compiles against them unchanged.
// Only the members that the site calls. Each statement goes to System.Data.Odbc (MariaDB's
// ODBC driver, the same "?" parameters in order); SQL Server's "SELECT top N ..." is sent as
// "SELECT ... LIMIT N", and an OdbcException comes out as an OleDbException.
using System;
using System.Data;
using System.Data.Odbc;
using System.Text.RegularExpressions;

public class OleDbException : Exception
{
    public OleDbException(OdbcException ex) : base(ex.Message, ex)
    {
    }
}

public class OleDbConnection
{
    public OdbcConnection mConnection;

    public OleDbConnection(string vConnectionString)
    {
        mConnection = new OdbcConnection(vConnectionString);
    }

    public void Open()
    {
        try
        {
            mConnection.Open();
        }
        catch (OdbcException ex)
        {
            throw new OleDbException(ex);
        }
    }

    public void Close()
    {
        mConnection.Close();
    }
}

public class OleDbCommand
{
    public string CommandText;
    public OleDbConnection Connection;
    private OdbcCommand mCommand = new OdbcCommand();

    public OleDbCommand()
    {
    }

    public OleDbCommand(string vCommandText, OleDbConnection vConnection)
    {
        CommandText = vCommandText;
        Connection = vConnection;
    }

    public OdbcParameterCollection Parameters
    {
        get { return mCommand.Parameters; }
    }

    public OdbcCommand ToOdbc()
    {
        // Unlike OleDb, which sends the text unchanged, this rewrites a leading top: "SELECT top 5
        // a FROM t" becomes "SELECT a FROM t LIMIT 5".
        mCommand.CommandText = Regex.Replace(CommandText, @"^\s*SELECT\s+top\s+(\d+)\s+(.*)$", "SELECT $2 LIMIT $1", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        mCommand.Connection = Connection.mConnection;
        return mCommand;
    }

    public OleDbDataReader ExecuteReader()
    {
        try
        {
            return new OleDbDataReader(ToOdbc().ExecuteReader());
        }
        catch (OdbcException ex)
        {
            throw new OleDbException(ex);
        }
    }

    public int ExecuteNonQuery()
    {
        try
        {
            return ToOdbc().ExecuteNonQuery();
        }
        catch (OdbcException ex)
        {
            throw new OleDbException(ex);
        }
    }
}

public class OleDbDataReader
{
    private OdbcDataReader mReader;

    public OleDbDataReader(OdbcDataReader vReader)
    {
        mReader = vReader;
    }

    public object this[string vName]
    {
        get { return mReader[vName]; }
    }

    public bool Read()
    {
        return mReader.Read();
    }

    public void Close()
    {
        mReader.Close();
    }

    public void Dispose()
    {
        mReader.Dispose();
    }
}

public class OleDbDataAdapter
{
    public OleDbCommand SelectCommand;

    public OleDbDataAdapter(string vSelectCommandText, OleDbConnection vConnection)
    {
        SelectCommand = new OleDbCommand(vSelectCommandText, vConnection);
    }

    public int Fill(DataSet vDataSet, string vSrcTable)
    {
        try
        {
            return new OdbcDataAdapter(SelectCommand.ToOdbc()).Fill(vDataSet, vSrcTable);
        }
        catch (OdbcException ex)
        {
            throw new OleDbException(ex);
        }
    }
}
