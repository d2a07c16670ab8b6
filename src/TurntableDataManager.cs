/// <summary>
/// 转盘数据: loaded on REFRESH_TURNTABLE_DATA and passed on with LOAD_TURNTABLE_DATA_SUCCESS.
/// </summary>
public class TurntableDataManager
{
    private static TurntableDataManager instance;
    private JSONObject turntableData;

    public static TurntableDataManager GetInstance()
    {
        if (instance == null)
        {
            instance = new TurntableDataManager();
        }
        return instance;
    }

    private TurntableDataManager()
    {
        EventBus.GetInstance().AddListener(EventDef.REFRESH_TURNTABLE_DATA, OnRefreshTurntableData);
    }

    /// <summary>
    /// Null until the first answer has come.
    /// </summary>
    public JSONObject GetTurntableData()
    {
        return turntableData;
    }

    void OnRefreshTurntableData(object obj)
    {
        RequestUtils.Request(Constant.TURNTABLE_DATA, null, (JSONObject res) =>
        {
            turntableData = res;
            EventBus.GetInstance().Emit(EventDef.LOAD_TURNTABLE_DATA_SUCCESS, res);
        });
    }
}
