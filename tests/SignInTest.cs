/*
 * NUnit tests of signing in at WLogin.aspx and out at MainLogout.aspx. They check the company name
 * and maintenance redirect taken from CoInfo, where each sign-in outcome leads, and the
 * SessionInfo row that is added and then deleted.
 */
using NUnit.Framework;

[TestFixture]
public class SignInTest
{
    [Test]
    public void ShowsCompanyNameOfCoInfo()
    {
        Site.Sql("UPDATE CoInfo SET CoName = '测试公司' WHERE CoNo = 1");
        try
        {
            StringAssert.Contains("测试公司", new Site().Get("WLogin.aspx"));
        }
        finally
        {
            // Sets the company name back to the value the other tests expect.
            Site.Sql("UPDATE CoInfo SET CoName = '赛达娱乐' WHERE CoNo = 1");
        }
    }

    [Test]
    public void SiteBeingUpdatedSendsToWebUpdateNet()
    {
        // With WebUpdateNet 1 the sign-in page redirects to WebUpdateNet.aspx. Only the hour and
        // minute of UpdateTime ("23:45") appear in the link, and the message appears on that page.
        Site.Sql("UPDATE CoInfo SET WebUpdateNet = 1, UpdateTime = '2026-12-11 23:45:10', Message = 'back soon' WHERE CoNo = 1");
        try
        {
            Site vSite = new Site();
            vSite.Get("WLogin.aspx");
            StringAssert.Contains("WebUpdateNet.aspx?UpdateTime=23:45&", vSite.mLocation);
            string vPage = vSite.Get(vSite.mLocation);
            StringAssert.Contains("23:45", vPage);
            StringAssert.Contains("back soon", vPage);
        }
        finally
        {
            // Clears the maintenance flag so later tests reach the sign-in form.
            Site.Sql("UPDATE CoInfo SET WebUpdateNet = 0 WHERE CoNo = 1");
        }
    }

    [Test]
    public void RightSignInGoesToChipsAndAddsSessionInfo()
    {
        Site vSite = new Site();
        StringAssert.EndsWith("/ztoday_chip_Download.aspx", vSite.SignIn("admin", "admin123"));
        // Sign-in adds a SessionInfo row keyed by the browser's session cookie, with IdName
        // 'Adminid' and the admin's id.
        Assert.AreEqual("admin", Site.Sql("SELECT IdValue FROM SessionInfo WHERE SessionID = ? AND IdName = 'Adminid'", vSite.SessionId()));
    }

    [Test]
    public void FailedSignInEndsOnMessagebox()
    {
        // An empty password and a wrong one both end on MessageStr=0.
        StringAssert.EndsWith("/WebMessagebox.aspx?MessageStr=0", new Site().SignIn("admin", ""));
        Site vSite = new Site();
        StringAssert.EndsWith("/WebMessagebox.aspx?MessageStr=0", vSite.SignIn("admin", "wrong"));
        StringAssert.Contains("用户名或密码错误!", vSite.Get(vSite.mLocation));
        // REPLACE creates or overwrites 'frozen' with unpass 1 and a stored pwd that the site
        // accepts for "admin123". Because the id and password then match, the answer reaches the
        // frozen check and gives MessageStr=1.
        Site.Sql("REPLACE INTO ManageAdmin (AdminId, pwd, CoNo, class_id, unpass) VALUES ('frozen', '173170061120226254157031135094128091233083063175', 1, '01', 1)");
        StringAssert.EndsWith("/WebMessagebox.aspx?MessageStr=1", vSite.SignIn("frozen", "admin123"));
        StringAssert.Contains("用户帐号冻结", vSite.Get(vSite.mLocation));
    }

    [Test]
    public void SignOutDeletesSessionInfo()
    {
        Site vSite = new Site();
        vSite.SignIn("admin", "admin123");
        StringAssert.Contains("WLogin.aspx", vSite.Get("MainLogout.aspx"));
        // ExecuteScalar gives null when no row remains for the session.
        Assert.IsNull(Site.Sql("SELECT IdValue FROM SessionInfo WHERE SessionID = ?", vSite.SessionId()));
    }
}
