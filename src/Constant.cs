/*
 * Collects shared keys, mode switches, server endpoint paths and static helpers used across the
 * game. The helpers cover number shortening with K/M/G/T units, hex-to-Color parsing, Unix
 * timestamp conversion and clock-style formatting, string and number checks, a weighted random
 * index, and LeanTween-driven countdowns, fades and sway animations. Timestamps come from
 * DateTime.UtcNow, and GetServerTimeStamp adds the public offset serverTSSub, which starts at 0,
 * to the local seconds value. CountDownTimer and the sway helpers cancel every tween on the target
 * object, so they also stop fades or other tweens running on it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 定义常量
/// </summary>
public static class Constant 
{
    /// <summary>
    /// 奖励类型
    /// </summary>
    public class RewardKey {
        /// <summary>
        /// 金币
        /// </summary>
        public const string Gold = "gold";
        public const string Coin = "coin";
        public const string PaySign = "pay_sign";
    }
    /// <summary>
    /// 资源类型
    /// </summary>
    public struct ConditionType {
        public const string ad = "ad";
        public const string adset = "adset";
        public const string special = "special";
        public const string share = "share";
    }
    /// <summary>
    /// 测试模式
    /// </summary>
    public enum TestMode
    {
        /// <summary>
        /// would enter debug mode with client mode
        /// </summary>
        open = 0,
        /// <summary>
        /// otherwise at release version must be closed
        /// </summary>
        close = 1       
    }
    /// <summary>
    /// 连接模式
    /// </summary>
    public enum ConnectMode
    {
        /// <summary>
        /// 本地模式
        /// </summary>
        local = 0,
        /// <summary>
        /// 线上模式
        /// </summary>
        onlien = 1
    }
    /// <summary>
    /// 安卓prop处理方式
    /// </summary>
    public enum AndroidPost
    {
        unity = 0,
        android = 1,
    }

    public enum RECEIVE_STATE {
        success = 0,
        fail = 1,
        close =2
    }

    #region 游戏名称
    public const string GAME_NAME = "一起来养鸡";
    #endregion
    #region 服务器URL地址

    /// <summary>
    /// 定位服务器地址，包含http；设置 GAME_SERVER_URL 可替换
    /// </summary>
     public static string URL => Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://203.0.113.10:19930/";
    #endregion


    public const string TestToken = "YOUR_TEST_TOKEN";
    public const string TestUID = "229";

    #region 接口请求协议内容
    public const string VISIT = "user/visit";
    public const string CHICKEN = "game/egg";
    public const string GUIDEINFO = "game/egg/tutorial/finish";
    public const string CONDITION_UPDATE = "condition/update";
    public const string REWARD_AD_CONFIG = "reward/ad";
    public const string CONFIG = "client/conf";
    public const string VERSION = "client/version";
    public const string PAYINFO = "pay/info";
    public const string PAYLIST = "pay/list";
    public const string PAYSTART = "pay/start";
    public const string PAYHISTORY = "pay/history";
    public const string REWARD = "reward";
    public const string REWARDAD = "rewardad";
    public const string TASKLIST = "task/list";


    //转盘协议
    public const string TURNTABLE_DATA = "game/turntable/info";
    public const string TURNTABLE_RUN = "game/turntable/lottery/info";
    public const string TURNTABLE_RECEIVE = "game/turntable/lottery/reward";
    public const string TURNTABLE_HISTORY = "game/turntable/history";
    public const string TURNTABLE_RESET = "game/turntable/reset";


    //加速相关协议
   public const string ACCELERATE_MATURE = "game/egg/mature";
    public const string ACCELERATE_EGG = "game/egg/accelerate";

    //鸡蛋相关协议
    public const string EGG_GAIN_INFO = "game/egg/gain/info";
    public const string EGG_GAINSELL = "game/egg/gainsell";

    /// <summary>
    /// 坏鸡蛋相关接口
    /// </summary>
    public const string CLEAN_UP_BAD_EGG = "game/egg/cleanup";

   /// <summary>
   ///偷蛋相关接口
   /// </summary>
    public const string FRIENDS = "game/egg/friends";
    public const string STEAL_INFO = "game/egg/stealegg/info";
    public const string STEALEGG = "game/egg/stealegg";

    /// <summary>
    /// 体力相关接口
    /// </summary>
    public const string ADD_PRO_FRIEND = "game/egg/addprofriend";
    public const string ADD_PER_FRIEND = "game/egg/addperfriend";

    /// <summary>
    /// 签到
    /// </summary>
    public const string SIGNIN = "game/egg/signin";

    public const string ONLINE = "game/egg/online";
    /// <summary>
    /// 红包
    /// </summary>
    public const string RANDOM_REWARD = "game/egg/randomreward";
    /// <summary>
    /// 十倍幸运时间
    /// </summary>
    public const int WindFallTimeInterval = 30;
    #endregion

    /// <summary>
    /// 体力开关
    /// </summary>
    public static string[] PROP_NAMES = { "xxx", "xx" };
    /// <summary>
    /// 加速次数
    /// </summary>
    public const int AccelerateEnergyTotalCount = 8;

    #region 测试服务器
    /// <summary>
    /// These switches are const, so comparisons against them are resolved at compile time and
    /// changing one needs a rebuild.
    /// </summary>
    public const TestMode TestModeState = TestMode.close;
    public const ConnectMode ConnectModeState = ConnectMode.onlien;
    public const AndroidPost AndroidPostState = AndroidPost.android;
    #endregion

    public const bool IS_HIGH= false;
   
	/// <summary>
	/// 对应的Android类名
	/// </summary>
	public const string ANDROIDCLASS = "com.meltadex.game.XXXX.UnityBridge";

    /// <summary>
    /// 中国
    /// </summary>
    public const string CN="china";
    /// <summary>
    /// 美国
    /// </summary>
    public const string US="usa";

    /// <summary>
	/// 字符串转化为kmg单位
	/// </summary>
	public static string ConvertToKMG(decimal data, int decimalPlaces = 2)
    {
        // Picks the unit from the absolute value in steps of 1000 and rounds with decimal
        // Math.Round, which rounds halves to even: 1234567 becomes 1.234567, then "1.23M", while
        // 999 stays "999". Anything from 1000^4 up is expressed in T with no larger unit. The
        // number is turned into text with the current culture's decimal separator.
        string unit = "";
        //数值/单位 保留几位小数
        int unitInterval = 1000;
        if (Math.Abs(data) < unitInterval)
        {
            unit = "";
            return Math.Round(data, decimalPlaces) + unit;
        }
        else if (Math.Abs(data) < (decimal)Math.Pow(unitInterval, 2))
        {
            unit = "K";
            return Math.Round(data / unitInterval, decimalPlaces) + unit;
        }
        else if (Math.Abs(data) < (decimal)Math.Pow(unitInterval, 3))
        {
            unit = "M";
            return Math.Round(data / ((decimal)Math.Pow(unitInterval, 2)), decimalPlaces) + unit;
        }
        else if (Math.Abs(data) < (decimal)Math.Pow(unitInterval, 4))
        {
            unit = "G";
            return Math.Round(data / ((decimal)Math.Pow(unitInterval, 3)), decimalPlaces) + unit;
        }
        else
        {
            unit = "T";
            return Math.Round(data / ((decimal)Math.Pow(unitInterval, 4)), decimalPlaces) + unit;
        }
    }

    /// <summary>
    /// Hexs to color.
    /// </summary>
    public static Color HexToColor(string hex)
    {
        // Removes "0x" and "#" wherever they occur, then reads RRGGBB, and AA only when exactly 8
        // digits remain; "#FF8000" gives (1, 0.502, 0, 1). Fewer than 6 digits makes Substring
        // throw, and non-hex characters make byte.Parse throw.
        hex = hex.Replace("0x", string.Empty);
        hex = hex.Replace("#", string.Empty);
        byte r, g, b;
        byte a = 255;//透明度
        r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
        g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
        b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
        if (hex.Length == 8)//8位16进制表示的颜色
        {
            a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);
        }
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }
    /// <summary>
    /// 时间戳的配置
    /// </summary>
    public static DateTime TimeStampToDateTime(string timeStamp)
    {
        // The epoch is converted to local time first, so the returned DateTime is local; timeStamp
        // is read as seconds by double.Parse, which throws on text that is not a number.
        DateTime dateTimeStart = TimeZoneInfo.ConvertTime(new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc), TimeZoneInfo.Local);
        return dateTimeStart.AddSeconds(double.Parse(timeStamp));
    }
    /// <summary>
    /// 格式化显示：传入秒 格式化为00:00:00
    /// </summary>
    public static string FormatTime(float s)
    {
        // Casts to int before dividing, so fractions are dropped: 3725.9 gives h=1, m=2, sec=5 and
        // "1:02:05" with unpadded hours, 125 gives "02:05" and 7 gives "00:07". Inputs of -1 or
        // below return an empty string, while values between -1 and 0 truncate to "00:00".
        int h = (int)s / 3600;
        s -= h * 3600;
        int m = (int)s / 60;
        s -= m * 60;
        int sec = (int)s;
        string time = "";
        if (h > 0)
        {
            time = h.ToString() + ":" + m.ToString("00") + ":" + sec.ToString("00");
        }
        if (h == 0 && m > 0)
        {
            time = m.ToString("00") + ":" + sec.ToString("00");
        }
        if (h == 0 && m == 0)
        {
            time = "00:" + sec.ToString("00");
        }
        if (sec < 0)
        {
            return "";
        }
        return time;
    }

    /// <summary>
    /// 格式化显示：传入秒 格式化为00:00:00
    /// </summary>
    public static string AccCDFormatTime(float s)
    {
        // Always pads all three fields, with no wrap at 24 hours: 59 gives "00:00:59" and 90061
        // gives "25:01:01".
        int h = (int)s / 3600;
        s -= h * 3600;
        int m = (int)s / 60;
        s -= m * 60;
        int sec = (int)s;
        string time = "";
        time = h.ToString("00") + ":" + m.ToString("00") + ":" + sec.ToString("00");
        if (sec < 0)
        {
            return "";
        }
        return time;
    }

    /// <summary>
    /// 格式化显示：传入克 /1000 格式化为kg
    /// </summary>
    public static int FormatMass(float m) {
        // Scales grams to kilograms and rounds to the nearest whole number: 1499 gives 1 and 1500
        // gives 2.
        m = m * 0.001f;

        return Mathf.RoundToInt(m);
    }

    /// <summary>
    /// 添加时间戳，防止从cdn拿到旧文件
    /// </summary>
    public static string GetTimeStampStr(bool bflag = false)
    {
        // Passes false by default, so the suffix carries milliseconds, unlike GetTimeStamp, whose
        // own default of true gives seconds.
        return "?v=" + GetTimeStamp(bflag);
    }

    /// <summary>
    /// Offset in seconds that GetServerTimeStamp adds to the local Unix time; it starts at 0, so
    /// until it is assigned the server time equals the local clock.
    /// </summary>
    public static long serverTSSub = 0;

    public static long GetServerTimeStamp() {
        return GetTimeStamp() + serverTSSub;
    }

    public static long GetTimeStamp(bool bflag = true)
    {
        // The epoch has unspecified kind and subtraction compares ticks only, so the span from
        // UtcNow is the Unix time. Convert.ToInt64 rounds to nearest rather than truncating, so
        // 12.6 seconds becomes 13.
        TimeSpan cha = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0));
        long t;
        if (bflag)
        {
            t = Convert.ToInt64(cha.TotalSeconds);
        }
        else
        {
            t = Convert.ToInt64(cha.TotalMilliseconds);
        }
        return t;
    }

    /// <summary>
    /// 换取唯一的存储KEY
    /// </summary>
    public static string GetEventKay() {
        // Joins the current Unix milliseconds with keyL, which grows by Rad2Deg (about 57.3) on
        // every call, so two keys made in the same millisecond still differ in their suffix.
        TimeSpan cha = (DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0));
        keyL += UnityEngine.Mathf.Rad2Deg;
        long t = Convert.ToInt64(cha.TotalMilliseconds);

        return t + keyL.ToString();
    }

    private static float keyL = 0;

    /// <summary>
    /// 是否为URL
    /// </summary>
    public static bool IsURLStr(string s)
    {
        return s.Contains("https://");
    }
    /// <summary>
    /// 是否为空
    /// </summary>
    public static bool IsNullStr(string s)
    {
        // Returns true for null, the empty string and the literal text null in the three casings
        // shown; whitespace or other casings such as "nULL" count as non-empty.
        if (s != null && !s.Equals("null") && !s.Equals("Null") && !s.Equals("NULL") && !s.Equals(string.Empty) && !string.IsNullOrEmpty(s))
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// bool转换为int
    /// </summary>
    public static int BoolToInt(bool v)
    {
        if (v)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }
    /// <summary>
    /// int转换为bool
    /// </summary>
    public static bool IntToBool(int v)
    {
        // Only 1 maps to true; 0 and every other value, such as 2 or -1, give false.
        if (v == 0)
        {
            return false;
        }
        if (v == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    /// <summary>
    /// 是否为数字
    /// </summary>
    public static bool IsNumber(string message)
    {
        try
        {
            // Any text Convert.ToInt32 rejects counts as not a number, including decimals like
            // "1.5" and values beyond int range like "3000000000".
            Convert.ToInt32(message);
            return true;
        }
        catch
        {
            return false;
        }
    }
    /// <summary>
    /// 倒计时
    /// </summary>
    public static void CountDownTimer(GameObject obj, float startTime, Action<float> callBack, bool isCountDown = true)
    {

        // Rounds the start value and cancels every tween on obj before starting. The callback
        // fires immediately, then every second through an endlessly repeating delayed call; the
        // tick that reaches the end cancels the repeat but still invokes the callback.
        startTime = Mathf.Round(startTime);

        LeanTween.cancel(obj);
        if (isCountDown)
        {
            // Counting down from 3 delivers 3 now, then 2, 1 and 0 one second apart; the tick that
            // finds startTime at 0 cancels and sends 0.
            callBack(startTime--);
            LeanTween.delayedCall(obj, 1, () =>
            {
                if (startTime <= 0)
                {
                    LeanTween.cancel(obj);
                }
                callBack(startTime--);
               

            }).setRepeat(-1);
        }
        else
        {
            int time = 0;
            // Counting up to 3 delivers 0 now, then 1, 2 and 3; the tick where time has reached 3
            // cancels and sends 3.
            callBack(time++);
            LeanTween.delayedCall(obj, 1, () =>
            {
                if (time >= startTime)
                {
                    LeanTween.cancel(obj);
                }
                callBack(time++);
            }).setRepeat(-1);
        }

    }
    /// <summary>
    /// 淡入
    /// </summary>
    public static LTDescr FadeIn(GameObject obj, float time, Action callBack = null)
    {
        // Eases alpha from 0 to 1 and runs callBack when done; the LTDescr is returned so callers
        // can chain or cancel it.
        return LeanTween.value(obj, (float val) =>
        {
            // Looks up the CanvasGroup on every step and never adds one, so obj must already have
            // it, unlike FadeOut, which adds one when missing.
            var cGroup = obj.GetComponent<CanvasGroup>();
            cGroup.alpha = val;
        }, 0f, 1f, time).setEaseOutQuart().setOnComplete(() =>
       {
           if (callBack != null) { callBack(); }
       });
    }
    /// <summary>
    /// 淡出
    /// </summary>
    public static LTDescr FadeOut(GameObject obj, float time, Action callBack = null)
    {
        // The CanvasGroup is found or added once before the tween, then alpha eases from 1 to 0.
        CanvasGroup cGroup = obj.GetComponent<CanvasGroup>();
        if (cGroup == null)
        {
            cGroup = obj.AddComponent<CanvasGroup>();
        }
        return LeanTween.value(obj, (float val) =>
        {
            cGroup.alpha = val;
        }, 1f, 0f, time).setEaseOutQuart().setOnComplete(() =>
         {

             if (callBack != null) { callBack(); }
         });
    }

    readonly static float  shakingTime = 0.2f;
    readonly static float shakingAngle = 5f;
    /// <summary>
    /// 开始晃动效果
    /// </summary>
    public static void StartSwayAnimation(GameObject obj) {
        if (obj != null) {
            // Clearing earlier tweens and resetting rotation first means a repeated call restarts
            // the sway from upright. The chain then rotates to -5 degrees in 0.1 s, to 5 in 0.2 s,
            // to -5 in 0.2 s and back to 0 in 0.1 s, 0.6 s in all.
            StopSwayAnimation(obj);

            obj.gameObject.LeanRotateZ(-shakingAngle, 0.1f).setOnComplete(() => {
                obj.gameObject.LeanRotateZ(shakingAngle, shakingTime).setOnComplete(() => {
                    obj.gameObject.LeanRotateZ(-shakingAngle, shakingTime).setOnComplete(() => {
                        obj.gameObject.LeanRotateZ(0, 0.1f);
                    });
                });
            });
        }
    }
    /// <summary>
    /// 停止晃动效果
    /// </summary>
    public static void StopSwayAnimation(GameObject obj)
    {
        if (obj != null) {
            LeanTween.cancel(obj.gameObject);
            // Resets the whole world rotation to identity, not only the Z angle the sway changed.
            obj.gameObject.transform.rotation = Quaternion.identity;
        }
    }
    /// <summary>
    /// 按照小数位数舍去
    /// </summary>
    /// <param name="num">Number.</param>
    /// <param name="digits">Digits.</param>
    public static string ToFixedFloor(float num, int digits)
    {
        
        // Scales, floors and reformats: 3.789 with 2 digits gives 378.9, floored to 378, so
        // "3.78"; Math.Floor goes toward negative infinity, so -1.234 gives "-1.24".
        int pow = (int)Math.Pow(10, digits);
        double v = Math.Floor(num * pow) / pow;
        return String.Format("{0:F" + digits + "}", v);
    }

    /// <summary>
    /// 秒级时间戳[long]转[string]
    /// </summary>
    /// <param name="unixTimestamp">秒级时间戳，eg.1547454516</param>
    /// <param name="fmt">转换格式，eg.yyyy-MM-dd</param>
    /// <returns>eg.2019-01-14 17:08:36</returns>
    public static string unix2Str(long unixTimestamp, string fmt)
    {
        // Same result as Unix2Str: seconds from the epoch, shown in local time with the given
        // format string.
        DateTime dt = TimeZoneInfo.ConvertTime(new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc), TimeZoneInfo.Local);
        return dt.AddSeconds(unixTimestamp).ToString(fmt);
    }
    /// <summary>
    /// 二进制指数函数
    /// </summary>
    /// <param name="n">底数</param>
    /// <param name="v">几次方</param>
    public static decimal Pow(decimal n, decimal v)
    {
        // Multiplies n by itself in a loop that treats v as a repeat count: v = 3 gives n*n*n, and
        // v = 0 returns 1 before the loop.
        decimal nV = n;

        if (v == decimal.Zero)
        {
            return decimal.One;
        }
        for (decimal i = decimal.Zero; i < v-decimal.One; i++)
        {
            nV *= n;
        }
        return nV;
    }
    /// <summary>
    /// 秒级时间戳[long]转[string]
    /// </summary>
    /// <param name="unixTimestamp">秒级时间戳，eg.1547454516</param>
    /// <param name="fmt">转换格式，eg.yyyy-MM-dd</param>
    /// <returns>eg.2019-01-14 17:08:36</returns>
    public static string Unix2Str(long unixTimestamp, string fmt)
    {
        DateTime dt = TimeZoneInfo.ConvertTime(new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc), TimeZoneInfo.Local);
        return dt.AddSeconds(unixTimestamp).ToString(fmt);
    }
    /// <summary>
    /// 按照概率返回索引
    /// </summary>
    public static int GetIndex(List<int> list)
    {
        // Draws an integer from 1 to the sum of the weights and returns the first index whose
        // running total reaches it. With weights 10, 30, 60 the draw is 1 to 100: 1 to 10 picks 0,
        // 11 to 40 picks 1, and 41 to 100 picks 2. Zero weights are never chosen; an empty or
        // all-zero list draws 1, matches nothing and returns 0.
        int index = 0;
        int count = 0;
        for (int i = 0; i < list.Count; i++)
        {
            count += list[i];
        }
        int randomValue = UnityEngine.Random.Range(1, count + 1);
        int tempValue = 0;
        for (int i = 0; i < list.Count; i++)
        {
            tempValue += list[i];
            if (randomValue <= tempValue)
            {
                index = i;
                break;
            }
        }
        Debug.Log("randomValue   " + randomValue + "    index   " + index);
        return index;
    }
}
