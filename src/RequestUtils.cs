/*
 * Wraps SentManager posts in a code/data/msg envelope. Code 0 sends "data" to the success
 * callback; any other code sends code and msg to the failure callback; a null reply or transport
 * error reports code -1.
 */
using System;

public class RequestUtils
{
    private RequestUtils()
    { }

    public static void Request(string uri, JSONObject data=null, Action<JSONObject> cbSuccess = null, Action<int, string> cbFail = null)
    {
    
		SentManager.GetInstance().PostRequest(uri,data,success:(JSONObject res) =>
		{
			if (res == null || res.IsNull)
			{
				cbFail?.Invoke(-1, "服务器错误");
				return;
			}

			// A non-zero code passes its value with res["msg"].str to cbFail.
			if (res["code"].i == 0)
			{
				cbSuccess?.Invoke(res["data"]);
			}
			else
			{
				cbFail?.Invoke((int)res["code"].i, res["msg"].str);
			}
		},fail:(string err) =>
		{
			cbFail?.Invoke(-1, err);
		});
    }
    public static void UpdateTaskCondition(string type,string pos)
    {
        JSONObject data = new JSONObject();
        data.AddField("type", type);
        data.AddField("pos", pos);
        // Fire-and-forget: with no callbacks, the outcome is discarded.
        RequestUtils.Request(Constant.CONDITION_UPDATE, data,cbSuccess:null,null);
    }
    public static void GetRewardType(string pos,Action<JSONObject> cbSuccess)
    {
        JSONObject data = new JSONObject();
        data.AddField("pos", pos);
        // On failure a toast is shown and cbSuccess never runs.
        Request(Constant.REWARD_AD_CONFIG, data, cbSuccess, (int errorCode, string err) =>
        {
            GameCtrl.GetInstance().OpenToastUI($"请求奖励配置失败: {err}");
        });
    }
    
}
