/*
 * Exercises GameCtrl's panels: the lucky wheel with its record, reset and completion pop-ups, and
 * the red packet and random reward flows. It also sweeps the open and close method pairs by
 * reflection and checks low-bar tab highlighting and the text screens. Panels are opened by
 * calling GameCtrl directly or by clicking through TestGame. Every check reads the scene, where a
 * closed panel is one that GameObject.Find no longer reaches because it is inactive. Short Run
 * calls after opening let the panels fill in their text over later frames before it is read.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 8, 10 and 11: red packets, the lucky wheel and GameCtrl's panels.</summary>
public class PanelTests
{
    /// <summary>
    /// Fetched on each use, because TestGame.Load clears statics and a new instance replaces the
    /// old one.
    /// </summary>
    static GameCtrl Ctrl { get { return GameCtrl.GetInstance(); } }

    [Fact]
    public void WheelLoadsItsDataOnFirstOpeningSpinsForFiveSecondsAndCloses()
    {
        using (var game = new TestGame())
        {
            // Wheel data stays empty until the panel first opens; once it has loaded, the count
            // text reads 5.
            Assert.Null(TurntableDataManager.GetInstance().GetTurntableData());
            Ctrl.OpenLuckyTurntableUI();
            game.Run(0.2f);
            Assert.Equal("5", game.Text("TurntableUI/surplusCountText"));
            // Timed from the first press: about 4.4 s in, the highlight is hidden and the wheel
            // has turned. About 5.9 s in, the highlight shows and the angle then holds for 1.5 s
            // more. The second press must still find the button clickable, as Click asserts.
            game.Click("TurntableUI/startTurnBackBtn");
            game.Run(1);
            game.Click("TurntableUI/startTurnBackBtn");
            game.Run(3);
            Assert.False(game.Active("TurntableUI/chooseImg"));
            Transform wheel = game.Find("TurntableUI/turntableitem").transform;
            Assert.NotEqual(0, wheel.localRotation.eulerAngles.z);
            game.Run(1.5f);
            Assert.True(game.Active("TurntableUI/chooseImg"));
            float stop = wheel.localRotation.eulerAngles.z;
            game.Run(1.5f);
            Assert.Equal(stop, wheel.localRotation.eulerAngles.z);
            game.Click("TurntableUI/btnBack");
            Assert.False(game.Active("TurntableUI"));
        }
    }

    [Fact]
    public void HistoryShowsARowPerRecordAndResetClearsItAndReloadsTheWheel()
    {
        using (var game = new TestGame())
        {
            Ctrl.OpenTurntableRecordUI();
            game.Run(0.2f);
            Transform list = game.Find("TurntableRecordUI/objRecordListSV/objRecordList").transform;
            // Three rows come from the record request. Rendering new JSON replaces them rather
            // than appending, leaving one row.
            Assert.Equal(3, list.childCount);
            var row = list.GetChild(0).GetComponent<TurntableRecordItem>();
            Assert.Equal(new[] { "红包", "x 5" }, new[] { row.nameText.text, row.countText.text });
            Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d$", row.timeText.text);
            var record = game.Find("TurntableRecordUI").GetComponent<TurntableRecordUI>();
            record.RenderTurntableRecordItems(new JSONObject("[{\"create_time\":0,\"name\":\"碎片\",\"count\":2}]"));
            Assert.Equal(1, list.childCount);
            Assert.Equal("碎片", list.GetChild(0).GetComponent<TurntableRecordItem>().nameText.text);
            game.Click("TurntableRecordUI/btnClose");
            Assert.False(game.Active("TurntableRecordUI"));

            // Passing false disables OK and shows spOkBtnDisable. Click refuses a non-interactable
            // button, so the panel is left through Cancel.
            Ctrl.OpenTurntableResetUI(false);
            Assert.False(game.Find("TurntableResetUI/btnOk").GetComponent<Button>().interactable);
            Assert.Same(game.Find("TurntableResetUI").GetComponent<TurntableResetUI>().spOkBtnDisable, game.Find("TurntableResetUI/btnOk").GetComponent<Image>().sprite);
            game.Click("TurntableResetUI/btnCancel");
            Ctrl.OpenTurntableResetUI(true);
            // The mark isolates the OK press, which posts a fresh wheel info request, raises a
            // single toast and closes the panel.
            int mark = game.Log.Length;
            game.Click("TurntableResetUI/btnOk");
            Assert.Equal("已为您重置抽奖周期，请记得按时来抽奖哦", UnityEngine.Object.FindObjectsOfType<ToastUI>().Single().msgText.text);
            Assert.Contains("PostRequest, url: game/turntable/info", game.Log.Substring(mark));
            Assert.False(game.Active("TurntableResetUI"));
            Ctrl.OpenTurntableRecordUI();
            game.Run(0.2f);
            // After a reset, the record list view is hidden when the record panel reopens.
            Assert.False(game.Active("TurntableRecordUI/objRecordListSV"));
        }
    }

    [Fact]
    public void CompletionPopUpShowsThePrizeAndCloses()
    {
        using (var game = new TestGame())
        {
            // The count comes from the first argument and the name from the second; 3 renders as x
            // 3.
            Ctrl.OpenTurntableCompleteUI(new JSONObject("{\"count\":3}"), new JSONObject("{\"name\":\"红包\"}"));
            game.Run(0.1f);
            Assert.Equal("红包", game.Text("TurntableCompleteUI/nameText"));
            Assert.Equal("x 3", game.Text("TurntableCompleteUI/countText"));
            game.Click("TurntableCompleteUI/sureBtn");
            Assert.False(game.Active("TurntableCompleteUI"));
        }
    }

    [Fact]
    public void RedPacketEggIsSoldAfterTheVideo()
    {
        using (var game = new TestGame(approve: false))
        {
            game.FinishGuide();
            // Egg objects are named by pos, so this addresses the slot of the first red-packet
            // egg.
            int pos = game.Slot(Enum.GrowState.REDPACKET);
            game.Click("GameMenu/eggArray/egg" + pos);
            game.Click("RedPacketUI/openBtn");
            // With approve off, the video plays before the sale; afterwards the egg in that slot
            // has become type 4.
            Assert.Contains("视频广告已看完", game.Log);
            Assert.False(game.Active("RedPacketUI"));
            Assert.Equal("x 60", game.Text("ReceiveCompleteUI/dlg/textReceiveNum"));
            Assert.Equal(4, game.Config.eggs[pos].egg_type);
        }
    }

    [Fact]
    public void RandomRewardCreditsThePlayerAndTheTimedRedPacketOpensAfterThirtySeconds()
    {
        using (var game = new TestGame(approve: false))
        {
            game.FinishGuide();
            // Random reward credits 8. About a second later the header shows 108, the guide's 100
            // plus 8, and reloading through SentEggInfo still reads 108.
            game.Click("MainUI/randomRewardBtn");
            game.Click("RedPacketUI/openBtn");
            Assert.Equal("x 8", game.Text("ReceiveUI/rewardText"));
            game.Click("ReceiveUI/sureBtn");
            Assert.False(game.Active("ReceiveUI"));
            game.Run(1.2f);
            Assert.Equal("108", game.Text("MainUI/redpacketText"));
            game.Main.SentEggInfo();
            game.Run(0.2f);
            Assert.Equal(108, game.Config.total_packet);

            // A further 29 s keeps the timed red packet hidden, and 1.2 s more shows it,
            // bracketing its thirty-second timer.
            game.Run(29);
            Assert.False(game.Active("RedPacketUI"));
            game.Run(1.2f);
            Assert.True(game.Active("RedPacketUI"));
            game.Click("RedPacketUI/closeBtn");
            Assert.False(game.Active("RedPacketUI"));
        }
    }

    [Fact]
    public void EachOpenClosePairShowsAndHidesItsPanel()
    {
        // Each entry is a stem, or stem:path when the panel object is not named stem plus UI.
        var pairs = new[]
        {
            "Setting", "SignIn", "LuckyTurntable:TurntableUI", "TurntableHelp:TurntableHelpUI", "Invite", "InviteRecord",
            "InviteHelp", "Share", "BuyProp", "ErrorInfo", "UserAgreement", "PrivacyPolicy", "ProtectionGuidelines",
            "WXLoading", "Accelerate:GameMenu/accelerateLayEgg", "HowToPlay", "WithdrawalsRecord", "AccountCancellation:AccountCancellationlUI",
            "Success", "Fail", "Loading", "Main", "LowBar:lowBar", "TurntableRecord", "RedPacket", "Receive", "EggCollect"
        };
        using (var game = new TestGame())
        {
            foreach (var pair in pairs)
            {
                string name = pair.Split(':')[0], panel = pair.Contains(":") ? pair.Split(':')[1] : name + "UI";
                // Takes the first method named Open<stem>UI or Open<stem>. Its Close twin is found
                // by renaming, except for TurntableHelp, and is invoked with no arguments.
                var open = typeof(GameCtrl).GetMethods().First(m => m.Name == "Open" + name + "UI" || m.Name == "Open" + name);
                var close = typeof(GameCtrl).GetMethod(name == "TurntableHelp" ? "CloseTurntableHelp" : open.Name.Replace("Open", "Close"));
                // JSONObject parameters get an object with a reward field, optional ones keep
                // their defaults, and the rest get null. EggCollect needs a real UIParams in its
                // first slot.
                object[] args = open.GetParameters().Select(p => p.ParameterType == typeof(JSONObject) ? new JSONObject("{\"reward\":1}") : p.HasDefaultValue ? p.DefaultValue : null).ToArray();
                if (name == "EggCollect") args[0] = new UIParams();
                open.Invoke(Ctrl, args);
                Assert.True(game.Active(panel), "open " + name);
                close.Invoke(Ctrl, null);
                Assert.False(game.Active(panel), "close " + name);
            }
        }
    }

    [Fact]
    public void TabsMoveTheHighlightAndWithdrawAndTheTaskPopUpWaitForApproveModeToEnd()
    {
        using (var game = new TestGame())
        {
            // Approve mode is on by default here, so withdraw and the task pop-up open nothing
            // until isApprove is cleared below.
            var task = new JSONObject("{\"name\":\"看视频\",\"reward\":{\"pay_ticket\":20}}");
            Ctrl.OpenWithdrawUI();
            Ctrl.OpenTaskSpecialUI(task);
            Assert.False(game.Active("WithdrawUI") || game.Active("TaskSpecialUI"));
            Ctrl.OpenTaskUI();
            Assert.True(game.Active("TaskUI"));
            // Each tab hides the home panels, gives its own button the choose sprite and resets
            // the previous tab to its normal sprite.
            Assert.False(game.Active("GameMenu") || game.Active("MainUI"));
            Assert.Same(Ctrl.taskbtnchoose, Ctrl.taskBtn.sprite);
            Assert.Same(Ctrl.homepagenormal, Ctrl.homePageBtn.sprite);
            FriendManager.GetInstance().AddProFriend(new JSONObject("{\"proFriends\":[]}"));
            Ctrl.OpenFriendUI();
            Assert.False(game.Active("TaskUI"));
            Assert.Same(Ctrl.stealeggbtnchoose, Ctrl.stealEggBtn.sprite);
            Assert.Same(Ctrl.taskbtnnormal, Ctrl.taskBtn.sprite);

            game.Main.isApprove = false;
            Ctrl.OpenWithdrawUI();
            Assert.True(game.Active("WithdrawUI") && !game.Active("FriendUI"));
            Assert.Same(Ctrl.withdrawchoose, Ctrl.withdrwaBtn.sprite);
            Ctrl.OpenHomeUI();
            Assert.True(game.Active("GameMenu") && game.Active("MainUI") && !game.Active("WithdrawUI"));
            Assert.Same(Ctrl.homepagechoose, Ctrl.homePageBtn.sprite);
            Ctrl.OpenTaskSpecialUI(task);
            game.Run(0.1f);
            Assert.Equal("看视频", game.Text("TaskSpecialUI/nameText"));
            Assert.Equal("x 20", game.Text("TaskSpecialUI/rewardText"));
            game.Click("TaskSpecialUI/sureBtn");
            Assert.False(game.Active("TaskSpecialUI"));
        }
    }

    [Fact]
    public void PrivacyPolicyProtectionGuidelinesAndAccountCancellation()
    {
        using (var game = new TestGame())
        {
            Ctrl.OpenPrivacyPolicyUI();
            // The displayed policy has its {gamename} placeholder filled in.
            Assert.StartsWith("一起来养鸡隐私政策", game.Text("PrivacyPolicyUI/infoText"));
            Assert.DoesNotContain("{gamename}", game.Text("PrivacyPolicyUI/infoText"));
            game.Click("PrivacyPolicyUI/closeBtns");
            Assert.False(game.Active("PrivacyPolicyUI"));

            Ctrl.OpenProtectionGuidelinesUI();
            // Opening sets showdProtocol at once, while isProtocolOK is checked only after OK is
            // pressed.
            Assert.Equal(1, PlayerPrefs.GetInt("showdProtocol"));
            game.Run(0.1f);
            game.Click("ProtectionGuidelinesUI/okBtn");
            Assert.Equal(1, PlayerPrefs.GetInt("isProtocolOK"));
            Assert.False(game.Active("ProtectionGuidelinesUI"));

            Ctrl.OpenAccountCancellationUI();
            game.Run(0.1f);
            // Cancellation first asks the native bridge whether the player is logged in. As a
            // guest, the single toast says guests cannot cancel the account.
            game.Click("AccountCancellationlUI/accountCancellationBtn");
            Assert.Contains("UnityBridge.isLogin()", game.Log);
            Assert.Equal("游客，不能注销账号", UnityEngine.Object.FindObjectsOfType<ToastUI>().Single().msgText.text);
        }
    }
}
