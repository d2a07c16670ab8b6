namespace Enum
{
    /// <summary>
    /// egg_type of a slot; Egg uses the value as the sprite index.
    /// </summary>
    public enum GrowState
    {
        NORMALEGG = 0,
        GOLDEGG = 1,
        REDPACKET = 2,
        RUBBISH = 3,
        SPACE = 4
    }

    /// <summary>
    /// Read from EggConfigInfo.acc_tips_state; the numbers match AccTipsPage.
    /// </summary>
    public enum ManualAccelerateTipsType
    {
        NoInterface = 0,
        RewardRedPacket = 1,
        LayingProgress = 2,
        DontFrequentlyClick = 3
    }
}

/// <summary>
/// acc_tips_state pages that GameCtrl.OpenAccelerateTipsUI handles itself; the numbers match
/// Enum.ManualAccelerateTipsType.
/// </summary>
public enum AccTipsPage
{
    not_open = 0,
    did_close = 4
}

/// <summary>
/// 广告位
/// </summary>
public class AdPos
{
    public const string PREEN_PAGE_JZAD_2 = "preen_page_jzad_2";
    public const string PREEN_PAGE_HYPZZ_1 = "preen_page_hypzz_1";
    public const string PREEN_PAGE_HYPZZ_2 = "preen_page_hypzz_2";
    public const string COLUMN_JLSP = "column_jlsp";
}

public enum AppleCollectUICloseType
{
    sellSuccess
}
