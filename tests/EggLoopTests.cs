/*
 * Tests that drive the home-screen egg loop as a player past the guide: the laying countdown, the
 * eight-tap accelerate bar and its tips by stage, the ripen-now video, harvesting each egg type,
 * and the idle hints. Laying sells all six slots so the chicken starts laying, Post sends a route
 * directly without script callbacks, and Tap presses the accelerate button. Answers come from
 * TestGame's server and are read back from game.Config, scene text and game.Log, often after a
 * mark so only the newest log lines count.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 3 to 7 and 12: the egg loop on the home screen, as a player who finished the guide.</summary>
public class EggLoopTests
{
    /// <summary>A player past the guide whose eggs are all sold, so the chicken is laying.</summary>
    static TestGame Laying(int growSeconds = 600, int matureUses = 0)
    {
        // growSeconds sets the server's grow time.
        var game = new TestGame(growSeconds);
        game.FinishGuide();
        // Each mature request uses one ripen-now use, so matureUses = 3 leaves none.
        for (int i = 0; i < matureUses; i++) SentManager.GetInstance().PostRequest("game/egg/mature", null);
        game.Run(0.2f);
        // Slots 0 to 5 are sold so no egg lies on the board.
        for (int pos = 0; pos < 6; pos++) Post("game/egg/gainsell", pos);
        game.Run(0.2f);
        // SentEggInfo fetches the empty board, which starts the laying countdown.
        game.Main.SentEggInfo();
        game.Run(0.5f);
        return game;
    }

    /// <summary>Posts a request the way the scripts do, without the scripts' callbacks.</summary>
    static void Post(string route, int pos, bool isAd = false)
    {
        var jo = new JSONObject();
        jo.AddField("pos", pos);
        jo.AddField("is_ad", isAd);
        // No callbacks are passed, so the scripts' own UI is left unchanged by these requests.
        SentManager.GetInstance().PostRequest(route, jo);
    }

    static void Tap(TestGame game, int times)
    {
        for (int i = 0; i < times; i++) game.Click("MainUI/accelerateBtn");
    }

    [Fact]
    public void CountdownShowsProgressAndFetchesTheEggsAtZero()
    {
        using (var game = Laying(2))
        {
            Assert.False(game.Config.is_layed);
            Assert.True(game.Active("GameMenu/accelerateLayEgg"));
            // The local countdown is overwritten to 600 s total with 151 s left. One second later
            // 150 s remain, shown as "02:30", and (600 − 150) / 600 = 75%.
            game.Config.egg_grow_time = 600;
            game.Config.egg_now_grow_time = 151;
            game.Run(1);
            Assert.Equal("02:30", game.Text("GameMenu/accelerateLayEgg/matureTimeText"));
            Assert.Equal("75%", game.Main.layProgressText.text);
            Assert.Equal(0.75f, game.Main.energySlider.value, 3);
            // The real-time sleep lets the server's 2 s grow time pass. With 2 s left locally, the
            // 3 s run reaches zero, fetches the eggs and finds them laid.
            System.Threading.Thread.Sleep(2100);
            game.Config.egg_now_grow_time = 2;
            game.Run(3);
            Assert.True(game.Config.is_layed);
            Assert.True(game.Active("GameMenu/eggArray/egg0"));
            Assert.False(game.Active("GameMenu/accelerateLayEgg"));
        }
    }

    [Fact]
    public void TapsFillTheBarAndTheEighthCutsTheGrowTime()
    {
        using (var game = Laying())
        {
            var manager = AccelerateManager.GetInstance();
            // With random value 3 and tips state 3 on the stage, the third tap opens the tips
            // dialog.
            manager.manual_random_value = 3;
            manager.CurEggConfigInfo.acc_tips_state = 3;
            Tap(game, 3);
            // Three taps fill 3/8 of the bar, and the count is saved to PlayerPrefs.
            Assert.Equal(3f / 8, game.Find("MainUI").GetComponent<MainUI>().manualaccelerateslider.size);
            Assert.Equal(3, PlayerPrefs.GetInt("manual_add_energy_value"));
            Assert.True(game.Active("AccelerateTipsUI/tipObj"));
            game.Click("AccelerateTipsUI/sureBtn");
            game.Config.config[1].rewards = 9;
            // Five more taps reach eight: the log shows a red packet of 5, the energy flight and a
            // 60-second accelerate. The count goes back to 0, and 600 − 60 = 540 s is left, less
            // the frames run, with one use counted.
            Tap(game, 5);
            Assert.Contains("\"red_packet\":\"5\"", game.Log);
            Assert.Contains("MoveToAccelerateSunBtn", game.Log);
            Assert.Contains("PostRequest, url: game/egg/accelerate", game.Log);
            Assert.Contains("\"accelerate_times\":60", game.Log);
            Assert.Equal(0, manager.manual_add_energy_value);
            Assert.InRange(game.Config.egg_now_grow_time, 530, 540);
            Assert.Equal(1, game.Config.egg_accelerate_used_times);
            // The taps so far and the video button outlast a restart while the chicken lays.
            Tap(game, 2);
            // Load restarts the scene. The bar comes back at 2/8 from the saved taps, with the
            // video button shown instead of its guide version.
            game.Load();
            Assert.Equal(2f / 8, game.Find("MainUI").GetComponent<MainUI>().manualaccelerateslider.size);
            Assert.True(game.Active("GameMenu/accelerateLayEgg/accelerateVideoBtn"));
            Assert.False(game.Active("GameMenu/accelerateLayEgg/accelerateVideoGuideBtn"));
        }
    }

    [Fact]
    public void CountdownOnTheServersOwnTimeEndsInItsLaying()
    {
        // Here the client is never edited, so its countdown starts from the server's 2 s.
        using (var game = new TestGame(2))
        {
            game.FinishGuide();
            game.Run(0.2f);
            for (int pos = 0; pos < 6; pos++) Post("game/egg/gainsell", pos);
            game.Run(0.2f);
            game.Main.SentEggInfo();
            // Frames in real time from here, so the countdown and the server's clock run alike.
            for (int i = 0; i < 70; i++)
            {
                game.Run(0.05f);
                System.Threading.Thread.Sleep(50);
            }
            Assert.True(game.Config.is_layed);
            Assert.True(game.Active("GameMenu/eggArray/egg0"));
        }
    }

    [Fact]
    public void TipsPopUpFollowsTheStagesState()
    {
        using (var game = Laying())
        {
            var manager = AccelerateManager.GetInstance();
            var stage = manager.CurEggConfigInfo;

            // Random value 1 with state 1: the first tap opens tips showing 5, and taking them
            // adds 5 to the total after 2.5 s.
            manager.manual_random_value = 1;
            stage.acc_tips_state = 1;
            int total = int.Parse(game.Main.redPacketText.text);
            Tap(game, 1);
            Assert.Equal("5", game.Text("AccelerateTipsUI/tipsTypeValueText"));
            game.Click("AccelerateTipsUI/sureGetBtn");
            game.Run(2.5f);
            Assert.Equal((total + 5).ToString(), game.Main.redPacketText.text);

            // State 2 posts a 120-second accelerate: 600 − 120 = 480 s, less the frames run.
            manager.manual_random_value = 2;
            stage.acc_tips_state = 2;
            Tap(game, 1);
            game.Click("AccelerateTipsUI/sureGetBtn");
            Assert.Contains("\"accelerate_times\":120", game.Log);
            game.Run(0.5f);
            Assert.InRange(game.Config.egg_now_grow_time, 470, 480);

            // State 4 shows the interstitial for position preen_page_jzad_2 and opens no tips
            // dialog.
            manager.manual_random_value = 3;
            stage.acc_tips_state = 4;
            Tap(game, 1);
            Assert.Contains("showInsterAd(preen_page_jzad_2)", game.Log);
            Assert.False(game.Active("AccelerateTipsUI"));

            // After a laying-progress stage the full bar still moves on to the server's next stage.
            manager.manual_random_value = 4;
            // The 1 + 1 + 1 + 1 + 4 taps in this test reach eight. After that, CurEggConfigInfo is
            // the config entry at egg_accelerate_used_times.
            stage.acc_tips_state = 2;
            Tap(game, 1);
            game.Click("AccelerateTipsUI/sureGetBtn");
            Tap(game, 4);
            Assert.Same(game.Config.config[game.Config.egg_accelerate_used_times], manager.CurEggConfigInfo);
        }
    }

    [Fact]
    public void TapWhileEggsLieToastsAndOnlyOneToastStaysAWhile()
    {
        // Without Laying, eggs still lie after the guide, so a tap only shows a toast.
        using (var game = new TestGame())
        {
            game.FinishGuide();
            Tap(game, 1);
            Assert.Equal("清理完所有格子才能下蛋!!!", Assert.Single(Object.FindObjectsOfType<ToastUI>()).msgText.text);
            // A new toast replaces the old one, so only one exists. Both are gone after 2.5 s.
            GameCtrl.GetInstance().OpenToastUI("second");
            Assert.Equal("second", Assert.Single(Object.FindObjectsOfType<ToastUI>()).msgText.text);
            game.Run(2.5f);
            Assert.Empty(Object.FindObjectsOfType<ToastUI>());
        }
    }

    [Fact]
    public void RipenNowToastsInApproveModeAndOtherwiseLaysAfterTheVideo()
    {
        using (var game = Laying())
        {
            // Three ripen-now uses remain. In approve mode, the default here, the button only
            // shows a toast.
            Assert.Equal("3次", game.Text("GameMenu/accelerateLayEgg/accelerateVideoTimeText"));
            game.Click("GameMenu/accelerateLayEgg/accelerateVideoBtn");
            Assert.Equal("功能暂未开放", Assert.Single(Object.FindObjectsOfType<ToastUI>()).msgText.text);
            game.Main.isApprove = false;
            // Waiting 1.1 s lets the button's throttle pass before the second click.
            game.Run(1.1f);
            // Out of approve mode the video runs, the eggs are laid, one use is counted and the
            // egg array shows.
            game.Click("GameMenu/accelerateLayEgg/accelerateVideoBtn");
            Assert.Contains("视频广告已看完", game.Log);
            Assert.True(game.Config.is_layed);
            Assert.Equal(1, game.Config.egg_mature_used_times);
            Assert.False(game.Active("GameMenu/accelerateLayEgg"));
            Assert.True(game.Active("GameMenu/eggArray/egg0"));
        }
    }

    [Fact]
    public void RipenNowIsGreyWithNoUsesLeftAndAServerRefusalLaysNothing()
    {
        using (var game = Laying(matureUses: 3))
        {
            var button = game.Find("GameMenu/accelerateLayEgg/accelerateVideoBtn").GetComponent<Button>();
            Assert.Equal("0次", game.Text("GameMenu/accelerateLayEgg/accelerateVideoTimeText"));
            // With no uses left the count reads 0 and the button is disabled.
            Assert.False(button.interactable);
            // Resetting the local count and re-initialising the UI enables the button. The server
            // still has no uses, so it refuses: nothing is laid and no eggs show.
            game.Config.egg_mature_used_times = 0;
            GameCtrl.GetInstance().accelerateUI.Init(game.Config);
            game.Main.isApprove = false;
            game.Click("GameMenu/accelerateLayEgg/accelerateVideoBtn");
            Assert.Contains("今日次数已用完", game.Log);
            Assert.False(game.Config.is_layed);
            Assert.False(game.Active("GameMenu/eggArray"));
        }
    }

    [Fact]
    public void EighthTapThatEndsTheGrowTimeFetchesTheEggsWithoutTheEnergyFlight()
    {
        using (var game = Laying())
        {
            // The random value is set to 9, beyond the eight taps of the bar.
            AccelerateManager.GetInstance().manual_random_value = 9;
            Tap(game, 7);
            // With 60 s left, the eighth tap's 60-second cut ends the grow time. The log from the
            // mark shows the egg fetch and the accelerate but no energy flight.
            game.Config.egg_now_grow_time = 60;
            int mark = game.Log.Length;
            Tap(game, 1);
            string log = game.Log.Substring(mark);
            Assert.Contains("PostRequest, url: game/egg,", log);
            Assert.Contains("PostRequest, url: game/egg/accelerate", log);
            Assert.DoesNotContain("MoveToAccelerateSunBtn", log);
        }
    }

    [Fact]
    public void HarvestingANormalEggSellsItAndCountsTheTotalUp()
    {
        using (var game = new TestGame())
        {
            game.FinishGuide();
            // Slot returns a slot that holds the given state.
            int pos = game.Slot(Enum.GrowState.NORMALEGG);
            int total = int.Parse(game.Main.redPacketText.text);
            game.Click("GameMenu/eggArray/egg" + pos);
            // Selling closes the collect UI, opens the receive dialog with "x 10" and hides the
            // egg image. The dialog is gone by 2.8 s, and the shown total is 10 higher 2.2 s
            // later.
            Assert.Equal("X 10", game.Text("EggCollectUI/normalEggPanel/normalRedpacketpriceText"));
            game.Click("EggCollectUI/normalEggPanel/normalSellBtn");
            Assert.False(game.Active("EggCollectUI"));
            Assert.Equal("x 10", game.Text("ReceiveCompleteUI/dlg/textReceiveNum"));
            Assert.False(game.Active("GameMenu/eggArray/egg" + pos + "/imageEgg"));
            game.Run(2.8f);
            Assert.False(game.Active("ReceiveCompleteUI"));
            game.Run(2.2f);
            Assert.Equal((total + 10).ToString(), game.Main.redPacketText.text);
        }
    }

    [Fact]
    public void InApproveModeGoldSellsOnceRedPacketSellsAsNormalAndRubbishOnlyCloses()
    {
        using (var game = new TestGame())
        {
            game.FinishGuide();
            game.Click("GameMenu/eggArray/egg" + game.Slot(Enum.GrowState.GOLDEGG));
            // In approve mode the multiple-get button only toasts, and the normal get pays the
            // listed 30.
            Assert.Equal(" 30", game.Text("EggCollectUI/goldEggPanel/goldRedpacketpriceText"));
            game.Click("EggCollectUI/goldEggPanel/goldMultipleGetBtn");
            Assert.Equal("功能暂未开放", Assert.Single(Object.FindObjectsOfType<ToastUI>()).msgText.text);
            game.Click("EggCollectUI/goldEggPanel/goldNormalGetBtn");
            Assert.Equal("x 30", game.Text("ReceiveCompleteUI/dlg/textReceiveNum"));

            game.Click("GameMenu/eggArray/egg" + game.Slot(Enum.GrowState.REDPACKET));
            // A red-packet egg uses the normal panel with its own price, 20.
            Assert.Equal("X 20", game.Text("EggCollectUI/normalEggPanel/normalRedpacketpriceText"));
            game.Click("EggCollectUI/normalEggPanel/normalSellBtn");
            Assert.Equal("x 20", game.Text("ReceiveCompleteUI/dlg/textReceiveNum"));

            game.Click("GameMenu/eggArray/egg" + game.Slot(Enum.GrowState.RUBBISH));
            Assert.True(game.Active("EggCollectUI/rubbishPanel"));
            // Cleaning rubbish only toasts here, and closing hides the collect UI.
            game.Click("EggCollectUI/rubbishPanel/nowCleanRubbishBtn");
            Assert.Equal("功能暂未开放", Assert.Single(Object.FindObjectsOfType<ToastUI>()).msgText.text);
            game.Click("EggCollectUI/rubbishPanel/closeRubbishBtn");
            Assert.False(game.Active("EggCollectUI"));
        }
    }

    [Fact]
    public void OutOfApproveModeGoldMultipliesByTheAdRateAndRubbishIsCleanedAfterTheVideo()
    {
        using (var game = new TestGame())
        {
            game.FinishGuide();
            game.Main.isApprove = false;
            game.Click("GameMenu/eggArray/egg" + game.Slot(Enum.GrowState.GOLDEGG));
            // The label's 3 is the ad rate. The ad claim posts is_ad true and pays 30 × 3 = 90.
            Assert.Equal("3倍领取", game.Text("EggCollectUI/goldMultipleText"));
            game.Click("EggCollectUI/goldEggPanel/goldMultipleGetBtn");
            Assert.Contains("\"is_ad\":true", game.Log);
            Assert.Equal("x 90", game.Text("ReceiveCompleteUI/dlg/textReceiveNum"));

            int rubbish = game.Slot(Enum.GrowState.RUBBISH);
            game.Click("GameMenu/eggArray/egg" + rubbish);
            // After the video the rubbish slot pays 0 and its egg_type becomes 4.
            game.Click("EggCollectUI/rubbishPanel/nowCleanRubbishBtn");
            Assert.Equal("x 0", game.Text("ReceiveCompleteUI/dlg/textReceiveNum"));
            Assert.Equal(4, game.Config.eggs[rubbish].egg_type);
        }
    }

    [Fact]
    public void RefusedHarvestOpensNothingAndRefreshes()
    {
        using (var game = new TestGame())
        {
            game.FinishGuide();
            int pos = game.Slot(Enum.GrowState.NORMALEGG);
            // Selling the slot on the server first leaves the client showing an egg the server no
            // longer has.
            Post("game/egg/gainsell", pos);
            game.Run(0.2f);
            int mark = game.Log.Length;
            // Clicking the stale slot opens no collect UI. The only sign is a pay/info request
            // after the mark.
            game.Click("GameMenu/eggArray/egg" + pos);
            Assert.False(game.Active("EggCollectUI"));
            Assert.Contains("PostRequest, url: pay/info", game.Log.Substring(mark));
        }
    }

    [Fact]
    public void FingerPointsAtTheRipeEggInSlotZeroAndAThrottledPressRestartsTheCount()
    {
        using (var game = new TestGame())
        {
            game.FinishGuide();
            // Only slot 0 gets egg_type 0 and every other slot gets 3. After 3 s the hand is
            // scaled in over egg 0.
            foreach (var egg in game.Config.eggs) egg.egg_type = egg.pos == 0 ? 0 : 3;
            game.Run(3);
            Assert.True(game.Main.hand.transform.localScale.x >= 1);
            Assert.Equal(game.Main.eggArray[0].transform.position, game.Main.hand.transform.position);
            // A throttled press hides the hand within 3 s, and it returns after 3 more.
            game.Click("MainUI/accelerateBtn");
            game.Run(3);
            Assert.Equal(Vector3.zero, game.Main.hand.transform.localScale);
            game.Run(3);
            Assert.True(game.Main.hand.transform.localScale.x >= 1);
        }
    }

    [Fact]
    public void ARipeEggSwaysEveryFiveSeconds()
    {
        using (var game = new TestGame())
        {
            game.FinishGuide();
            bool swayed = false;
            // Polls up to 60 frames of 0.1 s, six seconds in all, until any egg's effect1 shows a
            // z rotation.
            for (int i = 0; i < 60 && !swayed; i++)
            {
                game.Run(0.1f);
                swayed = game.Main.eggArray.Any(e => e.effect1.transform.localRotation.eulerAngles.z != 0);
            }
            Assert.True(swayed);
        }
    }
}
