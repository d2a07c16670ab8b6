/*
 * Holds display colours as hex strings without "#" and Chinese UI text templates, some with Unity
 * rich-text color and size tags, whose {n}, {rate} and {count} placeholders callers replace.
 */
using UnityEngine;

public class StrConfig {

    public const string STR_S_COLOR = "ABE2FC";
    public const string STR_S_IMPORTANT_COLOR = "FFEC75";

    public const string STAGE_NUM_TEXT_STR = "第<color=#FFFFFF><size=30> {n} </size></color>关";
    public const string TOP_STAGE_NUM_TEXT_STR = "历史最高{n}关";
    public const string POOL_GOLD_NUM_TEXT_STR = "昨日存钱罐:{n}";
    public const string TODAY_POOL_GOLD_NUM_TEXT_STR = "今日存钱罐:{n}";

    public const string BALL_NUM_TEXT_STR = "剩{n}球";


    public const string REWARD_BTN_STR = "{rate}倍领取\n剩余:{count}次";

    /// <summary>
    /// The colours here are written out literally, so changing STR_S_COLOR or STR_S_IMPORTANT_COLOR
    /// does not change these strings.
    /// </summary>
    public const string FAIL_RECICE_TIMES_STR = "<color=#ABE2FC>剩余次数：<color=#FFEC75>{n}次</color></color>";
    public const string SUCCESS_AD_TIMES_STR = "<color=#ABE2FC>今日剩余次数：<color=#FFEC75>{n}次</color></color>";
    
    public const string SUCCESS_VIDEO_TIME_STR = "约{n}秒";
}
