// Drives the site over HTTP as a browser does, and reads or sets rows through ODBC.
using System;
using System.Collections;
using System.Data.Odbc;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

public class Site
{
    /// <summary>
    /// Page names passed to Get and Post are resolved relative to this address.
    /// </summary>
    public const string Root = "http://127.0.0.1:8080/admin/Mce/";
    /// <summary>
    /// The tests' own ODBC connection, used by Sql to set up and check rows directly.
    /// </summary>
    public const string Conn = "Driver={MariaDB Unicode};Server=localhost;Database=cydazo;User=cydazo;Password=cydazo;Option=2;";
    /// <summary>
    /// One cookie container per Site, so the session cookie carries a sign-in across requests.
    /// </summary>
    public CookieContainer mCookies = new CookieContainer();
    /// <summary>
    /// Location header of the last answer, or null when it was not a redirect.
    /// </summary>
    public string mLocation;

    // The answer's body; a redirect is not followed, its target is left in mLocation.
    public string Get(string vPage)
    {
        return Send(vPage, null);
    }

    // A postback of vPage: its inputs sent back as a browser does, with the given fields.
    public string Post(string vPage, params string[] vFields)
    {
        Hashtable vForm = new Hashtable();
        foreach (Match m in Regex.Matches(Get(vPage), "<input[^>]*>"))
        {
            // An input without a value attribute gets "", since a failed match's group value is
            // empty.
            Match vName = Regex.Match(m.Value, "name=\"([^\"]*)\""), vValue = Regex.Match(m.Value, "value=\"([^\"]*)\"");
            if (vName.Success)
                vForm[vName.Groups[1].Value] = HttpUtility.HtmlDecode(vValue.Groups[1].Value);
        }
        for (int i = 0; i < vFields.Length; i += 2)
        {
            // Fields come in name and value pairs and override the page's values. An odd count
            // makes vFields[i + 1] throw.
            vForm[vFields[i]] = vFields[i + 1];
        }
        StringBuilder vBody = new StringBuilder();
        foreach (DictionaryEntry d in vForm)
        {
            // Only the values are URL-encoded; the names are sent as they stand.
            vBody.Append(d.Key + "=" + HttpUtility.UrlEncode((string)d.Value) + "&");
        }
        return Send(vPage, vBody.ToString());
    }

    public string SignIn(string vId, string vPassword)
    {
        Post("WLogin.aspx", "TxtUsername", vId, "TxtPassword", vPassword);
        // Returns where the sign-in redirected, or null if it did not redirect.
        return mLocation;
    }

    public string SessionId()
    {
        // Throws when no ASP.NET_SessionId cookie has been received yet.
        return mCookies.GetCookies(new Uri(Root))["ASP.NET_SessionId"].Value;
    }

    private string Send(string vPage, string vBody)
    {
        HttpWebRequest vRequest = (HttpWebRequest)WebRequest.Create(new Uri(new Uri(Root), vPage));
        vRequest.CookieContainer = mCookies;
        // Redirects are left unfollowed so that tests can check mLocation.
        vRequest.AllowAutoRedirect = false;
        if (vBody != null)
        {
            vRequest.Method = "POST";
            vRequest.ContentType = "application/x-www-form-urlencoded";
            byte[] vBytes = Encoding.UTF8.GetBytes(vBody);
            vRequest.GetRequestStream().Write(vBytes, 0, vBytes.Length);
        }
        // GetResponse throws WebException for error status codes, so such an answer fails the
        // test.
        using (HttpWebResponse vResponse = (HttpWebResponse)vRequest.GetResponse())
        {
            mLocation = vResponse.Headers["Location"];
            return new StreamReader(vResponse.GetResponseStream(), Encoding.UTF8).ReadToEnd();
        }
    }

    /// <summary>
    /// Values bind in order to the "?" marks. The result is the first column of the first row, or
    /// null when there is none.
    /// </summary>
    public static object Sql(string vSql, params object[] vValues)
    {
        using (OdbcConnection vConnection = new OdbcConnection(Conn))
        {
            vConnection.Open();
            OdbcCommand vCommand = new OdbcCommand(vSql, vConnection);
            foreach (object v in vValues)
            {
                vCommand.Parameters.AddWithValue("@p", v);
            }
            return vCommand.ExecuteScalar();
        }
    }
}
