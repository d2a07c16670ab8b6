/*
 * Makes the assigned button open the red packet UI with null parameters and GrowState.SPACE.
 */
using UnityEngine;
using UnityEngine.UI;
public class RandomRewardBtn : MonoBehaviour
{
    public Button randomRewardBtn;

    private void Start()
    {
        randomRewardBtn.onClick.AddListener(OnClickRandomRewardBtn);
    }

    void OnClickRandomRewardBtn()
    {
        GameCtrl.GetInstance().OpenRedPacketUI(null, Enum.GrowState.SPACE);
    }

    void RandomReward()
    {

        JSONObject jo = new JSONObject();
        jo.AddField("pos", "");
        jo.AddField("ui_type", "turntableLottery");
        // A watched ad runs RandomReward again, starting another ad and request; an ad error shows
        // as a toast.
        SentManager.GetInstance().ADVideo(jo, () =>
        {
            RandomReward();
        }, (string err) =>
        {
            GameCtrl.GetInstance().OpenToastUI(err);
        });


        RequestUtils.Request(Constant.RANDOM_REWARD, null, OnCallBackRandomRewardSuccess);

    }

    void OnCallBackRandomRewardSuccess(JSONObject obj)
    {
    }
    #region random_reward

    int param = 100;
    bool forward;
    float x;
    #endregion

}
