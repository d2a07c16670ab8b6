/*
 * Runs the beginner guide from one instance. CheckHelp either puts the guide mask over the control
 * for a step, or for HelpOver hides the mask and reports the end to the server. GetTarget picks
 * that control from references GameMain holds. A successful report marks the guide done on
 * GameMain and refreshes every UI from the answer.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新手引导：shows the guide mask on the control the player must press next, and reports the end
/// of the guide to the server.
/// </summary>
public class HelpUI
{
    private static HelpUI instance;

    public enum HelpState
    {
        HelpStep1,
        HelpStep3,
        HelpStep4,
        HelpStep5,
        HelpOver
    }

    public static HelpUI GetInstance()
    {
        if (instance == null)
        {
            instance = new HelpUI();
        }
        return instance;
    }

    public void CheckHelp(HelpState state)
    {
        GameObject guideMask = GameCtrl.GetInstance().guideMask;
        if (state == HelpState.HelpOver)
        {
            guideMask.SetActive(false);
            SentGuideOver();
            return;
        }
        guideMask.SetActive(true);
        // The step goes to Guide as its enum position, not its name: HelpStep1 is 0, HelpStep3 is
        // 1, HelpStep4 is 2 and HelpStep5 is 3. The target must carry an Image.
        guideMask.GetComponent<Guide>().ShowHelp((int)state, GetTarget(state).GetComponent<Image>());
    }

    private GameObject GetTarget(HelpState state)
    {
        switch (state)
        {
            case HelpState.HelpStep1:
                return GameMain.GetInstance().accelerateVideoGuideBtn;
            case HelpState.HelpStep3:
                // 引导蛋所在的格子
                foreach (Egg egg in GameMain.GetInstance().eggArray)
                {
                    if (egg.GROW_STATE != Enum.GrowState.SPACE)
                    {
                        return egg.gameObject;
                    }
                }
                return GameMain.GetInstance().eggArray[0].gameObject;
            case HelpState.HelpStep4:
                return GameMain.GetInstance().multipleGetRewardGuideBtn;
            // HelpStep5, and any other value that is not a named case, points at the red packet
            // sure button.
            default:
                return GameMain.GetInstance().RedPacketSureGuideBtn;
        }
    }

    private void SentGuideOver()
    {
        JSONObject data = new JSONObject();
        data.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        data.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
        RequestUtils.Request(Constant.GUIDEINFO, data, (JSONObject res) =>
        {
            GameMain.GetInstance().isCompleteNoviceGuide = true;
            GameMain.GetInstance().RefreshAllUI(res, 0f);
            Debug.Log("新手引导完成");
        }, (int errCode, string msg) =>
        {
            Debug.Log("新手引导上报失败" + errCode);
        });
    }
}
