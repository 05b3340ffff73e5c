<%@ Page Language="C#" AutoEventWireup="true" CodeFile="ztoday_chip_Download.aspx.cs" Inherits="adminZ_Mce_ztoday_chip_Download" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>今日注单</title>
</head>
<body>
    <p>会员帐号 <input type="text" id="TxtUserid" onchange="ShowAnew()" /> <a href="MainLogout.aspx">退出</a></p>
    <p id="Message"></p>
    <iframe id="EditFrame" name="EditFrame" style="display:none" width="640" height="320"></iframe>
    <table border="1">
        <tr><th>注单号</th><th>时间</th><th>会员</th><th>类别</th><th>类型</th><th>号码</th><th>金额</th><th>赔率</th></tr>
        <tbody id="ChipList"></tbody>
    </table>
    <script type="text/javascript">
        var mLastId = 0, mRequest = null, mTimer = null;

        // Asks the feed for the chips after the last one shown, then again every few seconds.
        function GetChips()
        {
            var vUrl = "ztoday_chip_Download_data.aspx?Sysid=" + mLastId;
            var vUserid = document.getElementById("TxtUserid").value;
            if (vUserid != "")
                vUrl += "&Userid=" + encodeURIComponent(vUserid);
            mRequest = new XMLHttpRequest();
            mRequest.open("GET", vUrl, true);
            mRequest.onload = function ()
            {
                ShowChips(this.responseText);
                mTimer = setTimeout(GetChips, 5000);
            };
            mRequest.send();
        }

        // The answer: GetMessage= and the chips, by the code's line break, their fields by TAB.
        function ShowChips(vText)
        {
            if (vText.indexOf("Error-info") == 0)
            {
                document.getElementById("Message").textContent = vText.substring(12);
                return;
            }
            if (vText.indexOf("GetMessage=") != 0)
                return;
            var vChips = vText.substring(11).split("\n\r");
            for (var i = 0; i < vChips.length; i++)
            {
                if (vChips[i] == "")
                    continue;
                var vField = vChips[i].split("\t");
                var vRow = document.getElementById("ChipList").insertRow(-1);
                var vLink = document.createElement("a");
                vLink.href = "admin_EditChip.aspx?ChipId=" + vField[0];
                vLink.target = "EditFrame";
                vLink.textContent = vField[0];
                vLink.onclick = function () { document.getElementById("EditFrame").style.display = ""; };
                vRow.insertCell(-1).appendChild(vLink);
                var vShow = [11, 9, 14, 3, 4, 6, 7];
                for (var j = 0; j < vShow.length; j++)
                    vRow.insertCell(-1).textContent = vField[vShow[j]];
                mLastId = vField[0];
            }
        }

        function ShowAnew()
        {
            if (mRequest != null)
                mRequest.abort();
            clearTimeout(mTimer);
            document.getElementById("ChipList").innerHTML = "";
            mLastId = 0;
            GetChips();
        }

        // Called by admin_EditChip.aspx when a chip is saved.
        function EChipOver()
        {
            document.getElementById("EditFrame").style.display = "none";
            ShowAnew();
        }

        GetChips();
    </script>
</body>
</html>
