<%@ Application Language="C#" %>
<script runat="server">
    void Application_Start(object sender, EventArgs e)
    {
        foreach (string vKey in new string[] { "MySqlConn", "ExclusiveModeUse", "TimeZone", "MyShowPageRowNumber" })
        {
            Application[vKey] = System.Configuration.ConfigurationSettings.AppSettings[vKey];
        }
    }
</script>
