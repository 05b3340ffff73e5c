/*
 * NUnit tests of the chip data feed, the chip list page and the chip edit page, run through Site.
 * Chips are inserted straight into the tables with Site.Sql, and the pages are fetched as the
 * signed-in admin. Tests that change the admin's ManageAdmin row set it back in finally. Later
 * tests sign in as the same admin and expect its AdminLevel 0 and EditChip 1.
 */
using System;
using NUnit.Framework;

[TestFixture]
public class ChipTest
{
    // Adds a chip with the columns given; returns its sysid.
    private static string AddChip(string vTable, string vColumns)
    {
        // One sequence serves every chip table. Ids therefore rise across tmWin, D3Win and P3Win
        // together, which the feed's "after this sysid" tests rely on.
        string vId = Site.Sql("SELECT NEXT VALUE FOR ChipSeq").ToString();
        // Every chip gets TmTypePl 2 and tmje 10. vColumns is appended into the MariaDB "INSERT
        // ... SET" list, so it must be comma-separated assignments.
        Site.Sql("INSERT INTO " + vTable + " SET sysid = " + vId + ", TmTypePl = 2, tmje = 10, " + vColumns);
        return vId;
    }

    // The sysids of the feed's chips.
    private static string Ids(string vAnswer)
    {
        StringAssert.StartsWith("GetMessage=", vAnswer);
        // The text after "GetMessage=" (11 characters) holds one chip per "\n\r"-separated record.
        // The first tab field of each is its sysid. For example, "GetMessage=5\tx\n\r6\ty" gives
        // "5,6".
        string[] vChips = vAnswer.Substring(11).Split(new string[] { "\n\r" }, StringSplitOptions.None);
        for (int i = 0; i < vChips.Length; i++)
        {
            vChips[i] = vChips[i].Split('\t')[0];
        }
        return String.Join(",", vChips);
    }

    private static Site SignedIn()
    {
        Site vSite = new Site();
        vSite.SignIn("admin", "admin123");
        return vSite;
    }

    [Test]
    public void FeedAnswersChipsAfterSysidOfAdminsCompanyAndClass()
    {
        // vSeen is the Sysid threshold, so it does not appear in the answer. The chips that are
        // deleted, over, of company 2 or of class '0201' are expected to be left out. Only vOwn
        // and vUser remain, in sysid order.
        string vSeen = AddChip("tmWin", "CoNo = 1, class_id = '0101'");
        string vOwn = AddChip("D3Win", "CoNo = 1, class_id = '0102', UserId = 'u01'");
        AddChip("tmWin", "CoNo = 1, class_id = '0101', ManageDelete = 1");
        AddChip("tmWin", "CoNo = 1, class_id = '0101', manageover = 1");
        AddChip("tmWin", "CoNo = 2, class_id = '0101'");
        AddChip("tmWin", "CoNo = 1, class_id = '0201'");
        string vUser = AddChip("P3Win", "CoNo = 1, class_id = '0101', UserId = 'u77'");
        Site vSite = SignedIn();
        Assert.AreEqual(vOwn + "," + vUser, Ids(vSite.Get("ztoday_chip_Download_data.aspx?Sysid=" + vSeen)));
        // Adding Userid narrows the answer to that user's chips.
        Assert.AreEqual(vUser, Ids(vSite.Get("ztoday_chip_Download_data.aspx?Sysid=" + vSeen + "&Userid=u77")));
    }

    [Test]
    public void FeedAnswersNothingWithoutSession()
    {
        Site vSite = new Site();
        // The feed answers an empty body both before any sign-in and after signing out.
        Assert.AreEqual("", vSite.Get("ztoday_chip_Download_data.aspx?Sysid=0"));
        vSite.SignIn("admin", "admin123");
        vSite.Get("MainLogout.aspx");
        Assert.AreEqual("", vSite.Get("ztoday_chip_Download_data.aspx?Sysid=0"));
    }

    [Test]
    public void ListPageIsGuarded()
    {
        Site vSite = new Site();
        vSite.Get("ztoday_chip_Download.aspx");
        // Without a session the list page redirects to MainLogout.aspx.
        StringAssert.EndsWith("/MainLogout.aspx", vSite.mLocation);
        StringAssert.Contains("function EChipOver()", SignedIn().Get("ztoday_chip_Download.aspx"));
        // AdminLevel 1 makes the list page answer a history.back() script instead of the list.
        Site.Sql("UPDATE ManageAdmin SET AdminLevel = 1 WHERE AdminId = 'admin'");
        try
        {
            StringAssert.StartsWith("<script>history.back()</script>", SignedIn().Get("ztoday_chip_Download.aspx"));
        }
        finally
        {
            Site.Sql("UPDATE ManageAdmin SET AdminLevel = 0 WHERE AdminId = 'admin'");
        }
    }

    [Test]
    public void EditPageShowsChipAndTypesOfItsClass()
    {
        string vId = AddChip("D3Win", "CoNo = 1, class_id = '0101', TmClassId = '30', TmTypeId = '302', UserId = 'u05'");
        string vPage = SignedIn().Get("admin_EditChip.aspx?ChipId=" + vId);
        StringAssert.Contains("u05", vPage);
        // tmje 10 is shown with two decimals.
        StringAssert.Contains("value=\"10.00\"", vPage);
        StringAssert.Contains("<option value=\"301\">直选</option>", vPage);
        // The type select lists the types of the chip's class 30, with its own type 302 selected.
        StringAssert.Contains("<option selected=\"selected\" value=\"302\">组选</option>", vPage);
    }

    [Test]
    public void SavingChangesChipAndKeepsOldValuesOnFirstEdit()
    {
        string vId = AddChip("P3Win", "CoNo = 1, class_id = '0101', TmClassId = '40', TmTypeId = '401', tmnoValue = 'v1'");
        Site vSite = SignedIn();
        string vPage = "admin_EditChip.aspx?ChipId=" + vId;
        // A saved edit answers a script calling the parent frame's EChipOver.
        StringAssert.StartsWith("<script>this.parent.EChipOver();</script>", vSite.Post(vPage, "SelectTm", "402", "Txttmwinje", "25"));
        // Asking for chips after sysid minus 1 makes this chip the first in the feed. The row
        // shows the new type 402, the new amount 25.00 and TmTypePl 2.
        StringAssert.Contains("\t402\t\t小\t\t25.00\t2\t", vSite.Get("ztoday_chip_Download_data.aspx?Sysid=" + (int.Parse(vId) - 1)));
        // The first edit stores the chip's earlier amount, rate and tmnoValue in validate.
        Assert.AreEqual("10.00/2.000/v1", Site.Sql("SELECT validate FROM P3Win WHERE sysid = ?", vId));
        vSite.Post(vPage, "Txttmwinje", "30");
        // A second edit changes tmje to 30 but leaves validate as it was after the first edit.
        Assert.AreEqual("10.00/2.000/v1", Site.Sql("SELECT validate FROM P3Win WHERE sysid = ? AND tmje = 30", vId));
    }

    [Test]
    public void EditPageRefusesUnknownChipAndAdminWithoutEditChip()
    {
        Site vSite = SignedIn();
        string vPage = vSite.Get("admin_EditChip.aspx?ChipId=999999");
        StringAssert.Contains("無註單號!", vPage);
        StringAssert.DoesNotContain("ButData", vPage);
        // "%20%3C%201" arrives as "999999 < 1". The page echoes it HTML-encoded.
        StringAssert.Contains(">999999 &lt; 1<", vSite.Get("admin_EditChip.aspx?ChipId=999999%20%3C%201"));
        Site.Sql("UPDATE ManageAdmin SET EditChip = 0 WHERE AdminId = 'admin'");
        try
        {
            // An admin whose EditChip is 0 gets a history.back() script.
            StringAssert.StartsWith("<script>history.back()</script>", SignedIn().Get("admin_EditChip.aspx?ChipId=1"));
        }
        finally
        {
            Site.Sql("UPDATE ManageAdmin SET EditChip = 1 WHERE AdminId = 'admin'");
        }
    }
}
