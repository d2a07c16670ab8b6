/// <summary>
/// Names the event keys passed to EventBus; nothing here sends or listens. The bus matches names by
/// string equality, so each value must stay unique, and most are wrapped in double dashes.
/// </summary>
public class EventDef
{
    public static readonly string WX_LOGIN_SUCCESS = "--wx-login-success--";
    public static readonly string WX_LOGIN_FAIL = "--wx-login-fail--";
    public static readonly string UPDATE_USER_WX_INFO = "--update-user-wx-info--";
    /// <summary>
    /// The UPDATE_ keys here and the RENDER_ keys further down are separate strings, so they reach
    /// separate listeners.
    /// </summary>
    public static readonly string UPDATE_USER_COIN = "--update-user-coin--";
    public static readonly string UPDATE_USER_MONEY = "--update-user-money--";
    public static readonly string UPDATE_MONEY_EXCHANGE_RATE = "--update-money-exchange-rate--";
    public static readonly string UPDATE_CLOCK_IN_INFO = "--update-clock-in-info--";
    public static readonly string REFRESH_ALL_UI = "--refresh-all-ui--";
    public static readonly string UPDATE_CASH_PAD = "--update-cash-pad--";

    /// <summary>
    /// 调整提现滚动区参数
    /// </summary>
    public static readonly string RELAYOUT_CASH_SV = "--relayout-cash-scrollview--";

    /// <summary>
    /// Task, cash and turntable each have a refresh key and a separate load-success key.
    /// </summary>
    public static readonly string REFRESH_TASK_DATA = "--refresh-task-data--";
    public static readonly string LOAD_TASK_DATA_SUCCESS = "--load-task-data-success--";

    public static readonly string REFRESH_CASH_DATA = "--refresh-cash-data--";
    public static readonly string LOAD_CASH_DATA_SUCCESS = "--load-cash-data-success--";

    public static readonly string REFRESH_TURNTABLE_DATA = "--refresh-turntable-data--";
    public static readonly string LOAD_TURNTABLE_DATA_SUCCESS = "--load-turntable-data-success--";
    /// <summary>
    /// Declared const, so unlike the static readonly keys it can serve as a switch case label.
    /// </summary>
    public const string H5_CALLBACK_REFRESHALLUI = "--h5-callback-refreshallui--";
    public static readonly string NATIVE_TASK_SUCCESS = "--native-task-success--";
    public static readonly string NATIVE_TASK_FAIL = "--native-task-fail--";
    /// <summary>
    /// 播放插屏
    /// </summary>
    public static readonly string PLAY_INSTER_AD = "play-inster-ad";
    public static readonly string START_GAME = "--start-game--";
    public static readonly string RENDER_USER_COIN = "--render-user-coin--";
    public static readonly string RENDER_USER_MONEY = "--render-user-money--";
    public static readonly string RENDER_MONEY_EXCHANGE_RATE = "--render-money-exchange-rate--";
    public static readonly string RENDER_CLOCK_IN_INFO = "--render-clock-in-info--";
    public static readonly string RENDER_CASH_PAD = "--render-cash-pad--";
    public static readonly string LOAD_INVITE_DATA_SUCCESS = "--load-invite-data-success--";

    /// <summary>
    /// 检测当前是否打开了2级界面
    /// </summary>
    public const string CHECK_HAS_OPEN_2LEVEL_UI = "--check-has-open-2level-ui--";
    /// <summary>
    /// 刷新摇奖状态
    /// </summary>
    public const string REFRESH_LAY_EGG_STATE = "--refresh-lay-egg-state--";

    public const string NOTICE_IS_PLAY = "--notice-is-play--";
    /// <summary>
    /// 刷新金额
    /// </summary>
    public const string REFRESH_MONEY_COUNT = "--refresh-money-count--";
}
