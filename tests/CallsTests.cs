/*
 * Tests for the calls other scripts, scene buttons and the Android shell make. Most tests open a
 * TestGame in a using block, script server answers with game.Answer, advance frame time with
 * game.Run so queued callbacks and coroutines fire, and check results through callbacks, scene
 * objects or the text in game.Log. The tests cover handler routing in SentManager, request
 * outcomes through PostRequest and RequestUtils.Request, native bridge calls, GameCtrl listener
 * helpers, DataManager tables, Constant helpers, EventBus order and texture scaling. EventBus and
 * the Constant formatters are also tested without a TestGame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Job 13: the calls other scripts, scene buttons and the Android shell use.</summary>
public class CallsTests
{
    [Fact]
    public void OnMessageReceiveHandsDataOrErrorToItsHandlerAndDropsAnAutoRemoveOne()
    {
        using (var game = new TestGame())
        {
            var sent = SentManager.GetInstance();
            var got = new List<string>();
            // AddMessageHandler returns the id a message must carry in its handler field. The
            // handler registered without a third argument is the one the test expects to be
            // dropped after one delivery, and false keeps it registered.
            string once = sent.AddMessageHandler(d => got.Add(d["x"].ToString()), e => got.Add("fail " + e));
            string kept = sent.AddMessageHandler(d => got.Add("kept"), e => got.Add("fail " + e), false);
            // The data object goes to the success callback, so d["x"] gives 7 and the list gets
            // "7".
            sent.OnMessageReceive("{\"handler\":\"" + once + "\",\"data\":{\"x\":7}}");
            // The same id now throws, which shows the handler was removed after its first
            // delivery.
            Assert.Throws<Exception>(() => sent.OnMessageReceive("{\"handler\":\"" + once + "\",\"data\":{}}"));
            // An error field routes its text to the error callback ("fail no"), and the kept
            // handler stays registered afterwards.
            sent.OnMessageReceive("{\"handler\":\"" + kept + "\",\"error\":\"no\"}");
            sent.OnMessageReceive("{\"handler\":\"" + kept + "\",\"data\":{}}");
            Assert.Equal(new[] { "7", "fail no", "kept" }, got);
            // An id that was never registered throws as well.
            Assert.Throws<Exception>(() => sent.OnMessageReceive("{\"handler\":\"unknown\",\"data\":{}}"));
        }
    }

    [Fact]
    public void SendPostReachesTheCallbacksOnEachOutcomeAndRequestSortsThem()
    {
        using (var game = new TestGame())
        {
            var got = new List<string>();
            // Each round queues one answer with status and body, sends it through both request
            // APIs, then runs 0.1 s of frames so both callbacks fire before the next round.
            void Post(int status, string body)
            {
                game.Answer(status, body);
                SentManager.GetInstance().PostRequest("any", null, d => got.Add("ok " + d), e => got.Add("fail " + e));
                RequestUtils.Request("any", null, d => got.Add("data " + d), (code, msg) => got.Add(code + " " + msg));
                game.Run(0.1f);
            }
            // With code 0, PostRequest passes the whole body and Request passes only the data
            // object, {"a":1}.
            Post(200, "{\"code\":0,\"data\":{\"a\":1}}");
            // A non-zero code is still success for PostRequest, while Request hands the code and
            // msg to its error callback as "3 bad".
            Post(200, "{\"code\":3,\"msg\":\"bad\"}");
            // A body of "null" passes PostRequest, but Request reports -1 with its fixed
            // server-error text.
            Post(200, "null");
            // Any status other than 200, here 201, fails both paths with the status in brackets.
            Post(201, "{}");
            // The server URL now points at a free local port with nothing listening, so the
            // connection itself fails. The error text is cut at its first colon to keep only the
            // message head.
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:" + TestGame.FreePort() + "/");
            SentManager.GetInstance().PostRequest("any", null, null, e => got.Add("fail " + e.Split(':')[0]));
            game.Run(0.1f);
            Assert.Equal(new[]
            {
                "ok {\"code\":0,\"data\":{\"a\":1}}", "data {\"a\":1}",
                "ok {\"code\":3,\"msg\":\"bad\"}", "3 bad",
                "ok null", "-1 服务器错误",
                "fail [201]", "-1 [201]",
                "fail Cannot connect to destination host"
            }, got);
        }
    }

    [Fact]
    public void UpdateTaskConditionPostsAndARewardTypeReachesItsCallbackOrToasts()
    {
        using (var game = new TestGame())
        {
            // The log records the route and the JSON body built from the type and pos arguments.
            RequestUtils.UpdateTaskCondition("ad", "pos1");
            game.Run(0.1f);
            Assert.Contains("PostRequest, url: condition/update, data: {\"type\":\"ad\",\"pos\":\"pos1\"}", game.Log);
            JSONObject reward = null;
            // With no scripted answer, the test server sends back the pos it was given and a Coin
            // reward type.
            RequestUtils.GetRewardType("p1", d => reward = d);
            game.Run(0.1f);
            Assert.Equal("p1", reward["pos"].str);
            Assert.Equal(Constant.RewardKey.Coin, reward["type"].str);
            reward = null;
            // With a non-zero code the callback is skipped, and a toast shows the server msg after
            // a fixed prefix.
            game.Answer(200, "{\"code\":3,\"msg\":\"no config\"}");
            RequestUtils.GetRewardType("p1", d => reward = d);
            game.Run(0.1f);
            Assert.Null(reward);
            Assert.Equal("请求奖励配置失败: no config", UnityEngine.Object.FindObjectsOfType<ToastUI>().Single().msgText.text);
        }
    }

    [Fact]
    public void NativeCallsReachTheDeviceWithTheirActionsAndParameters()
    {
        using (var game = new TestGame())
        {
            var sent = SentManager.GetInstance();
            // Some calls are logged as JSON with action_name and params_data, and the others as
            // UnityBridge.method(args). shareApp adds content_type 2 next to the given type and
            // icon.
            sent.ShareApp(1, "/a.png");
            sent.CopyText("hi");
            sent.SaveImageToAlbum("/b.png");
            sent.TaskJump("app", "open", "p1");
            sent.ShowInsterAd("p2");
            sent.SetVibrator(100);
            sent.ReportAppLog("evt", "d");
            sent.RemoveAccount();
            bool loggedIn = false;
            EventBus.GetInstance().AddListener(EventDef.WX_LOGIN_SUCCESS, o => loggedIn = true);
            sent.LoginWX();
            string log = game.Log;
            foreach (var call in new[] { "\"action_name\":\"shareApp\"", "\"params_data\":{\"icon\":\"/a.png\",\"type\":1,\"content_type\":2}",
                "\"action_name\":\"copyText\"", "{\"text\":\"hi\"}", "\"action_name\":\"saveImageToAlbum\"", "{\"pic_path\":\"/b.png\"}",
                "UnityBridge.taskJump({\"action_type\":\"app\",\"action\":\"open\",\"pos\":\"p1\"", "UnityBridge.showInsterAd(p2)",
                "UnityBridge.setVibrator(100)", "UnityBridge.reportAppLog(evt, d)", "\"action_name\":\"removeAccount\"" })
                Assert.Contains(call, log);
            // loginWx registers a handler and logs its id. The regex takes that id so the test can
            // answer as the shell would, and the answer must raise WX_LOGIN_SUCCESS.
            string handler = Regex.Match(log, "\"action_name\":\"loginWx\",\"handler\":\"([^\"]+)\"").Groups[1].Value;
            sent.OnMessageReceive("{\"handler\":\"" + handler + "\",\"data\":{}}");
            Assert.True(loggedIn);
            // In the test scene, GetConfig and GetUserInfo both return null JSON objects.
            Assert.True(sent.GetConfig().IsNull);
            Assert.True(sent.GetUserInfo().IsNull);
        }
    }

    [Fact]
    public void InterstitialListenerIsAddedOnlyWhenShowInstlIsTrue()
    {
        using (var game = new TestGame())
        {
            // show_instl false adds nothing, a missing key only logs "no show_instl", and true
            // adds a PLAY_INSTER_AD listener that shows the interstitial for the given position.
            GameCtrl.CheckAddListenerInsterAD(new JSONObject("{\"show_instl\":false}"), "a");
            GameCtrl.CheckAddListenerInsterAD(new JSONObject("{}"), "b");
            GameCtrl.CheckAddListenerInsterAD(new JSONObject("{\"show_instl\":true}"), "c");
            // A single emit reaches only the listener added for "c".
            EventBus.GetInstance().Emit(EventDef.PLAY_INSTER_AD);
            Assert.Contains("no show_instl", game.Log);
            Assert.Contains("showInsterAd(c)", game.Log);
            Assert.DoesNotContain("showInsterAd(a)", game.Log);
        }
    }

    [Fact]
    public void DataManagerTablesLevelsAndImageAssets()
    {
        using (var game = new TestGame())
        {
            // The error table is already loaded with code 20000. A code it lacks returns null.
            Assert.Equal("网络异常，请稍后再试", DataManager.GetErrorData("20000"));
            Assert.Null(DataManager.GetErrorData("99999"));
            // The level table text is tab separated, with a header row and CRLF row ends, and is
            // stored under the "levelData" name that LoadAllLevelData reads.
            DataManager.LoadString("id\tname\tres_name\tres_path\tsuction\r\n1\t第一关\tlevel12\tab/level12\t5\r\n", "levelData");
            DataManager.LoadAllLevelData();
            Assert.Equal(1, DataManager.GetLevelMax());
            // Index 0 gives res_path as the bundle name, res_name as the model, the id column as
            // the server id, and 12 as the level id, the number in "level12".
            Assert.Equal(new object[] { "ab/level12", "level12", 1, 12, "第一关" },
                new object[] { DataManager.GetABName(0), DataManager.GetModelName(0), DataManager.GetLevelServerID(0), DataManager.GetLevelID(0), DataManager.GetLevelName(0) });
            var bundle = new AssetBundle();
            // The key stored for "image/egg-gold" is found as "egggold", without the folder or the
            // hyphen.
            DataManager.SetImageAsset("image/egg-gold", bundle);
            Assert.True(DataManager.GetImageAsset("egggold", out AssetBundle found));
            Assert.Same(bundle, found);
            // Clear unloads the bundle (Unity's == reports it as destroyed) and empties the image,
            // error and level tables.
            DataManager.Clear();
            Assert.True(bundle == null);
            Assert.False(DataManager.GetImageAsset("egggold", out found));
            Assert.Null(DataManager.GetErrorData("20000"));
            Assert.Equal(0, DataManager.GetLevelMax());
        }
    }

    [Fact]
    public void ConstantFormatsAndConverts()
    {
        // 3725 s is 1 h 2 min 5 s, which gives "1:02:05" with an unpadded hour. Under an hour only
        // mm:ss shows, and a negative time gives an empty string.
        Assert.Equal(new[] { "1:02:05", "02:05", "00:05", "" }, new[] { 3725f, 125f, 5f, -5f }.Select(Constant.FormatTime));
        // Unlike FormatTime, this format pads the hour to two digits.
        Assert.Equal("01:02:05", Constant.AccCDFormatTime(3725));
        // 1234.5 / 1000 = 1.2345 gives "1.23K", and 1225 / 1000 = 1.225 gives "1.22K", so the
        // digit is not rounded half up. Whole results such as 5M drop their decimals.
        Assert.Equal(new[] { "999", "1.23K", "1.22K", "5M", "2G", "3T" },
            new[] { 999m, 1234.5m, 1225m, 5000000m, 2e9m, 3e12m }.Select(d => Constant.ConvertToKMG(d)));
        // 0x80 = 128, and 128 / 255 ≈ 0.502 for green. With no alpha digits, alpha is 1.
        Color c = Constant.HexToColor("#FF8000");
        Assert.Equal(new[] { 1f, 0.502f, 0f, 1f }, new[] { c.r, c.g, c.b, c.a }.Select(v => (float)Math.Round(v, 3)));
        // The "0x" prefix is accepted, and the eighth digit pair is alpha: 0x80 gives about 0.5.
        Assert.Equal(0.5f, Constant.HexToColor("0x00000080").a, 2);
        // The value is floored to the given decimals: 3.459 becomes 3.45, and -1.231 becomes
        // -1.24, toward negative infinity. Expected strings are built with ToString so the
        // culture's separator matches.
        Assert.Equal(3.45.ToString("F"), Constant.ToFixedFloor(3.459f, 2));
        Assert.Equal((-1.24).ToString("F"), Constant.ToFixedFloor(-1.231f, 2));
        Assert.Equal(1.234.ToString("F3"), Constant.ToFixedFloor(1.2345f, 3));
        // The conversion uses local time, so the expected string is built the same way.
        Assert.Equal(DateTimeOffset.FromUnixTimeSeconds(1547454516).LocalDateTime.ToString("yyyy-MM-dd HH:mm:ss"), Constant.Unix2Str(1547454516, "yyyy-MM-dd HH:mm:ss"));
        // Only null, empty and the literal "NULL" count as null. Whitespace does not.
        Assert.Equal(new[] { true, true, true, false, false }, new[] { null, "", "NULL", " ", "a" }.Select(Constant.IsNullStr));
        // Only 1 maps to true, so 2 is false.
        Assert.Equal(new[] { false, true, false }, new[] { 0, 1, 2 }.Select(Constant.IntToBool));
        // Only integer text counts, so "1.5" is rejected.
        Assert.Equal(new[] { true, false, false }, new[] { "12", "1.5", "x" }.Select(Constant.IsNumber));
        Assert.Equal(new[] { 8m, 1m }, new[] { Constant.Pow(2, 3), Constant.Pow(2, 0) });
        // Each expected value is the position of the first non-zero entry, and an empty list gives
        // 0.
        Assert.Equal(new[] { 1, 0, 2 }, new[] { new List<int> { 0, 5 }, new List<int>(), new List<int> { 0, 0, 1 } }.Select(Constant.GetIndex));
        // Two calls in a row must give different keys.
        Assert.NotEqual(Constant.GetEventKay(), Constant.GetEventKay());
    }

    [Fact]
    public void CountDownTimerFadesAndSwayRunOnTheFrameClock()
    {
        using (var game = new TestGame())
        {
            var obj = new GameObject("timer");
            var down = new List<float>();
            // 3.4 s counting down reports whole seconds 3, 2, 1, 0, and the fraction is dropped.
            Constant.CountDownTimer(obj, 3.4f, down.Add);
            game.Run(5);
            Assert.Equal(new[] { 3f, 2f, 1f, 0f }, down);
            var up = new List<float>();
            // Passing false counts up instead, from 0 to the given 2.
            Constant.CountDownTimer(obj, 2, up.Add, false);
            game.Run(4);
            Assert.Equal(new[] { 0f, 1f, 2f }, up);

            bool faded = false;
            // The fade works through a CanvasGroup on the object. Halfway through its 1 s, alpha
            // is near 0.5, and the callback fires after the end.
            Constant.FadeOut(obj, 1, () => faded = true);
            game.Run(0.5f);
            Assert.InRange(obj.GetComponent<CanvasGroup>().alpha, 0.4f, 0.6f);
            game.Run(0.6f);
            Assert.True(faded);
            Constant.FadeIn(obj, 1);
            game.Run(1.1f);
            Assert.Equal(1, obj.GetComponent<CanvasGroup>().alpha);

            // The sway turns the z rotation. Stopping it brings z back to 0 within 0.5 s.
            Constant.StartSwayAnimation(obj);
            game.Run(0.15f);
            Assert.NotEqual(0, obj.transform.localRotation.eulerAngles.z);
            Constant.StopSwayAnimation(obj);
            game.Run(0.5f);
            Assert.Equal(0, obj.transform.localRotation.eulerAngles.z);
        }
    }

    [Fact]
    public void EventBusEmitsInOrderOnceAndRemoves()
    {
        // EventBus is a process-wide singleton, so the event name here is used by this test alone.
        var bus = EventBus.GetInstance();
        var got = new List<object>();
        Action<object> a = o => got.Add("a" + o), b = o => got.Add("b" + o);
        bus.AddListener("e1", a);
        bus.AddOnceListener("e1", b);
        // The expected list has a single "b1", so adding the same once-listener twice does not
        // double its first call.
        bus.AddOnceListener("e1", b);
        bus.Emit("e1", 1);
        bus.RemoveListener("e1", a);
        bus.EmitOnce("e1", 2);
        bus.Emit("e1", 3);
        // Expected order: a and b on the first Emit, only b on EmitOnce after a is removed, and
        // nothing from the final Emit.
        Assert.Equal(new object[] { "a1", "b1", "b2" }, got);
    }

    [Fact]
    public void HandlersFirstRegistrationWinsAndInvokeKeyAndRemoveRunsOnce()
    {
        using (var game = new TestGame())
        {
            var got = new List<string>();
            // The JSON passed at registration supplies the type stored on the entry.
            GameCtrl.Handlers.AddStaticListener("k", d => got.Add("first " + d), e => got.Add("err " + e), new JSONObject("{\"type\":\"ad\"}"));
            // A second registration under the same key is ignored, so "second" never appears.
            GameCtrl.Handlers.AddStaticListener("k", d => got.Add("second " + d));
            Assert.Equal("ad", GameCtrl.GetInstance().eventDictionary["k"].type);
            GameCtrl.Handlers.InvokeKey("k", "1");
            // ErrorInvoke on the stored entry reaches the first registration's error callback.
            GameCtrl.GetInstance().eventDictionary["k"].ErrorInvoke("x");
            // InvokeKeyAndRemove returns true when the key exists, calls it once and removes it.
            // The next call returns false, and InvokeKey then does nothing.
            Assert.True(GameCtrl.Handlers.InvokeKeyAndRemove("k", "2"));
            Assert.False(GameCtrl.Handlers.InvokeKeyAndRemove("k", "3"));
            GameCtrl.Handlers.InvokeKey("k", "4");
            Assert.Equal(new[] { "first 1", "err x", "first 2" }, got);
        }
    }

    [Fact]
    public void ScaleTextureSamplesBilinearly()
    {
        var source = new Texture2D(2, 2);
        for (int y = 0; y < 2; y++)
        {
            source.SetPixel(0, y, new Color(0, 0, 0));
            source.SetPixel(1, y, new Color(1, 1, 1));
        }
        Texture2D result = TextureUtils.ScaleTexture(source, 4, 4);
        Assert.Equal(new[] { 4, 4 }, new[] { result.width, result.height });
        // The source is a black left column and a white right column. In a 4-wide row, the two
        // left pixels stay black, the third lands midway at 0.5, and the fourth is white.
        Assert.Equal(new[] { 0f, 0f, 0.5f, 1f }, Enumerable.Range(0, 4).Select(x => result.GetPixel(x, 1).r));
    }
}
