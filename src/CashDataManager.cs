/// <summary>
/// 提现数据: loaded on REFRESH_CASH_DATA and passed on with LOAD_CASH_DATA_SUCCESS.
/// </summary>
public class CashDataManager
{
    private static CashDataManager instance;

    public static CashDataManager GetInstance()
    {
        if (instance == null)
        {
            instance = new CashDataManager();
        }
        return instance;
    }

    /// <summary>
    /// The listener is registered in the constructor, so refresh events are answered only after
    /// GetInstance has been called once. Because the instance is kept, the listener is registered a
    /// single time.
    /// </summary>
    private CashDataManager()
    {
        EventBus.GetInstance().AddListener(EventDef.REFRESH_CASH_DATA, OnRefreshCashData);
    }

    void OnRefreshCashData(object obj)
    {
        RequestUtils.Request(Constant.PAYINFO, null, (JSONObject res) =>
        {
            EventBus.GetInstance().Emit(EventDef.LOAD_CASH_DATA_SUCCESS, res);
        });
    }
}
