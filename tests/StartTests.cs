/*
 * Covers start-up against a fresh TestGame: the first visit with an empty uid, and the novice
 * guide through to its finish request. It also covers a returning player reloading under the
 * stored uid, and the toasts for a server that answers 500 or is not listening. PlayerPrefs live
 * in a temporary file kept across Load calls, so a second Load acts as a restart.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 1 and 2: start-up, the novice guide, the server setting.</summary>
public class StartTests
{
    [Fact]
    public void NewPlayerVisitsAndLandsOnTheGuideInApproveMode()
    {
        using (var game = new TestGame())
        {
            Assert.Contains("PostRequest, url: user/visit", game.Log);
            // A new player visits with an empty uid; the uid and token from the answer end up in
            // PlayerPrefs.
            Assert.Contains("\"uid\":\"\"", game.Log);
            Assert.False(game.Active("LoadingUI"));
            Assert.Equal(1f, game.Find("MainUI").transform.parent.Find("LoadingUI").GetComponentInChildren<UnityEngine.UI.Scrollbar>().size);
            Assert.Equal(game.Main.GetGameData().playerInfo.uid, PlayerPrefs.GetString("uid"));
            Assert.Equal(game.Main.GetGameData().playerInfo.token, PlayerPrefs.GetString("token"));
            // On a first start, the low bar and reward buttons are hidden and the guide mask
            // points at the accelerate video button.
            foreach (var hidden in new[] { "lowBar", "MainUI/highRewardBtn", "MainUI/turnTableBtn", "MainUI/withdrawBtn", "MainUI/randomRewardBtn", "MainUI/signInBtn", "MainUI/onLineRewardBtn" })
                Assert.False(game.Active(hidden), hidden);
            // Unity objects convert to false when absent, so this asserts the halo is not found.
            Assert.False(GameObject.Find("HorseRaceLamp/haloImg"));
            Assert.True(game.Active("GuideMask"));
            Assert.Same(game.Main.accelerateVideoGuideBtn, game.Find("GuideMask").GetComponent<Guide>().target1.gameObject);
        }
    }

    [Fact]
    public void GuideRunsFromStepOneToOverAndHandsOverToTheServersEggs()
    {
        using (var game = new TestGame())
        {
            var guide = game.Find("GuideMask").GetComponent<Guide>();
            // Each step moves target1 on: accelerate button, egg slot 1, multiple-get, then
            // receive confirm. After confirm, the mask is gone and the dialog closes itself within
            // three seconds.
            game.Click("GameMenu/accelerateLayEgg/accelerateVideoGuideBtn");
            game.Run(1.2f);
            Assert.True(game.Active("GameMenu/eggArray/egg1/imageEgg"));
            Assert.Same(game.Main.eggArray[1].gameObject, guide.target1.gameObject);
            game.Click("GameMenu/eggArray/egg1");
            // The gold egg price of 10 is shown with a leading space. Multiple-get credits 100,
            // which becomes the starting total.
            Assert.Equal(" 10", game.Text("EggCollectUI/goldEggPanel/goldRedpacketpriceText"));
            Assert.Same(game.Main.multipleGetRewardGuideBtn, guide.target1.gameObject);
            game.Click("EggCollectUI/goldEggPanel/goldMultipleGetBtn");
            Assert.Equal("x 100", game.Text("ReceiveCompleteUI/dlg/textReceiveNum"));
            Assert.Same(game.Main.RedPacketSureGuideBtn, guide.target1.gameObject);
            game.Click("ReceiveCompleteUI/dlg/sureBtn");
            Assert.False(game.Active("GuideMask"));
            Assert.True(game.Active("ReceiveCompleteUI"));
            game.Run(3);
            Assert.False(game.Active("ReceiveCompleteUI"));
            Assert.True(game.Main.isCompleteNoviceGuide);
            Assert.Contains("PostRequest, url: game/egg/tutorial/finish", game.Log);
            Assert.Equal(100, game.Config.total_packet);
            Assert.Equal("100", game.Main.redPacketText.text);
            // After the finish request, the egg list is the server's: six eggs not of type 4.
            Assert.Equal(6, game.Config.eggs.Count(e => e.egg_type != 4));
        }
    }

    [Fact]
    public void ReturningPlayerVisitsWithTheSameUidAndLoadsTheServersEggs()
    {
        using (var game = new TestGame())
        {
            game.FinishGuide();
            string uid = PlayerPrefs.GetString("uid");
            // Load resets statics and the scene but keeps the server and PlayerPrefs, so the
            // stored uid is sent again and the guide stays done.
            game.Load();
            Assert.Equal(uid, game.Main.GetGameData().playerInfo.uid);
            Assert.True(game.Main.isCompleteNoviceGuide);
            Assert.False(game.Active("GuideMask"));
            Assert.Contains("PostRequest, url: game/egg,", game.Log);
            Assert.Equal("100", game.Main.redPacketText.text);
            // Repoints the game at a listener answering 500 with an empty body; the HTTP status
            // line comes back as the single toast.
            game.Answer(500, "");
            game.Main.SentEggInfo();
            game.Run(0.2f);
            Assert.Equal("HTTP/1.1 500 Internal Server Error", Object.FindObjectsOfType<ToastUI>().Single().msgText.text);
        }
    }

    [Fact]
    public void UnreachableServerIsLoggedWithoutACrash()
    {
        using (var game = new TestGame(load: false))
        {
            // The port from FreePort has been released, so nothing listens there. The failed post
            // is logged with its URL, and no player info is set.
            System.Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + TestGame.FreePort() + "/");
            game.Load();
            Assert.Contains("SendPost fail, URL: http://127.0.0.1:", game.Log);
            Assert.StartsWith("Cannot connect", Object.FindObjectsOfType<ToastUI>().Single().msgText.text);
            Assert.Null(game.Main.GetGameData().playerInfo);
        }
    }
}
