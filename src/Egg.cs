/*
 * Drives one egg slot: InitData takes the server item and sets the grow state, then ChangeState
 * picks the sprite, toggles the glow effects and registers ripe eggs with GameMain. A click is
 * routed by that state to a harvest request, a red packet panel or a collect panel, while before
 * the novice guide is done it shows a help step and opens the collect UI instead. Harvest posts
 * the slot position and egg type, then opens the collect UI with the returned price. The close
 * handlers built for those panels hide the egg and remove it from the ripe list.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

using UnityEngine.UI;

public class Egg : MonoBehaviour
{
    public Image imageEgg;
    public List<Sprite> eggSpriteArray;
    public Enum.GrowState GROW_STATE;
    public GameData.EggItem fItem;

    private bool isStopGrow = false;
    public GameObject effect1;
    public GameObject effect2;
    // Start is called before the first frame update
    void Start()
    {
        transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            OnClickEgg();
        });
        PlayEggScaleAnimation();
    }

    private void OnClickEgg()
    {
        
        Debug.Log("点击蛋" + GROW_STATE + "  pos:" + fItem.pos);


        if (GROW_STATE == Enum.GrowState.SPACE)
        {
            return;
        }
        if (!GameMain.GetInstance().isCompleteNoviceGuide)
        {
            HelpUI.GetInstance().CheckHelp(HelpUI.HelpState.HelpStep4);
            UIParams param = Params.GetParamsInstance();
            param.growState = (int)GROW_STATE;
            GameCtrl.GetInstance().OpenEggCollectUI(param);
            
            return;
        }
        if (GROW_STATE == Enum.GrowState.NORMALEGG || GROW_STATE == Enum.GrowState.GOLDEGG)
        {
            Harvest(GROW_STATE);
            return;
        }
        if (GROW_STATE == Enum.GrowState.REDPACKET)
        {
            // When isApprove is set, red packets act as normal eggs here, matching the normal-egg
            // sprite ChangeState shows for them.
            if (GameMain.GetInstance().isApprove)
            {
                Harvest(Enum.GrowState.NORMALEGG);
            }
            else
            {
                ShowRedOrRubPanel(GROW_STATE);
            }
        }
        // The red packet branch above has no return, but its state cannot also be RUBBISH, so only
        // one panel opens.
        if (GROW_STATE == Enum.GrowState.RUBBISH)
        {
            ShowRedOrRubPanel(GROW_STATE);
        }
    }

    void ShowRedOrRubPanel(Enum.GrowState growState)
    {
        if (growState == Enum.GrowState.REDPACKET)
        {
            UIParams param = SetRubbishParam();
            GameCtrl.GetInstance().OpenRedPacketUI(param, growState);
        }
        else if (growState == Enum.GrowState.RUBBISH)
        {
            UIParams param = SetRubbishParam();
            GameCtrl.GetInstance().OpenEggCollectUI(param);
        }
    }

    public void Harvest(Enum.GrowState growState)
    {

        JSONObject jo = new JSONObject();
        jo.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        jo.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
        jo.AddField("ip", "192.168.1.1");
        jo.AddField("pos", fItem.pos);
        jo.AddField("egg_type", (int)growState);
        SentManager.GetInstance().PostRequest(Constant.EGG_GAIN_INFO, jo, (obj) =>
        {
            // Code 0 is success; any other code, and a transport error, only refresh all UI with
            // no data.
            if (obj["code"].ToInt() == 0)
            {
                // Gold eggs also pass the server's ad_rate to the collect UI; a successful reply
                // for any other state opens nothing.
                if (growState == Enum.GrowState.GOLDEGG)
                {
                    UIParams param = SetEggCollectParam(obj);
                    GameCtrl.GetInstance().OpenEggCollectUI(param, obj["data"]["ad_rate"].ToFloat());
                }
                else if (growState == Enum.GrowState.NORMALEGG)
                {
                    UIParams param = SetEggCollectParam(obj);
                    GameCtrl.GetInstance().OpenEggCollectUI(param);
                }
            }
            else
            {
                GameMain.GetInstance().RefreshAllUI(null, 0);
            }
        }, (error) =>
        {
            Debug.LogError("FRUIT_GAIN_INFO error：" + error);
            GameMain.GetInstance().RefreshAllUI(null, 0);
        });
    }

    private UIParams SetEggCollectParam(JSONObject obj)
    {
        UIParams param = Params.GetParamsInstance();
        param.eggPrice = obj["data"]["egg_price"].ToFloat();
        param.pos = fItem.pos;
        // Mirrors the isApprove rule of ChangeState so the collect UI treats a red packet as a
        // normal egg.
        if (GameMain.GetInstance().isApprove && fItem.egg_type == (int)Enum.GrowState.REDPACKET)
        {
            param.growState = (int)Enum.GrowState.NORMALEGG;
        }
        else
        {
            param.growState = fItem.egg_type;
        }

        // Runs when the collect panel closes: shows the sold_packet amount, refreshes UI from the
        // reply data, then hides the egg and drops it from the ripe list.
        param._closeHandler = (AppleCollectUICloseType rt, JSONObject treeJo) =>
        {
            Debug.Log("---------------------OpenAppleCollectUI succ " + rt + " treeJo  " + treeJo);

            GameCtrl.GetInstance().OpenReceiveCompleteUI(treeJo["data"]["sold_packet"].ToString());
            GameMain.GetInstance().RefreshAllUI(treeJo["data"]);
            imageEgg.gameObject.SetActive(false);
            ClearEffect();
        };
        return param;
    }

    private UIParams SetRubbishParam()
    {
        UIParams param = Params.GetParamsInstance();
        param.pos = fItem.pos;
        param.growState = fItem.egg_type;
        // Same close steps as the egg collect handler, without the debug log.
        param._closeHandler = (AppleCollectUICloseType rt, JSONObject treeJo) =>
        {
            GameCtrl.GetInstance().OpenReceiveCompleteUI(treeJo["data"]["sold_packet"].ToString());
            GameMain.GetInstance().RefreshAllUI(treeJo["data"]);
            imageEgg.gameObject.SetActive(false);
            ClearEffect();
        };
        return param;
    }
    /// <summary>
    /// 蛋初始化
    /// </summary>
    /// <param name="fi"></param>
    public void InitData(GameData.EggItem fi)
    {
        fItem = fi;
        // The server egg_type is cast straight to GrowState, so both must share the same
        // numbering.
        GROW_STATE = (Enum.GrowState)fi.egg_type;
        ChangeState(GROW_STATE);
    }

    public void ChangeState(Enum.GrowState gs)
    {
        gameObject.SetActive(true);
        if (gs != Enum.GrowState.SPACE)
        {
            imageEgg.gameObject.SetActive(true);
            if (gs == Enum.GrowState.GOLDEGG || gs == Enum.GrowState.NORMALEGG)
            {
                ShowEffect();
            }
            else
            {
                ClearEffect();
            }
            // eggSpriteArray is indexed by the GrowState value, so it must list sprites in enum
            // order; red packets show the normal egg sprite when isApprove is set.
            if(gs == Enum.GrowState.REDPACKET && GameMain.GetInstance().isApprove)
            {
                imageEgg.sprite = eggSpriteArray[(int)Enum.GrowState.NORMALEGG];
            }
            else
            {
                imageEgg.sprite = eggSpriteArray[(int)gs];
            }

            imageEgg.SetNativeSize();
            // Every non-empty state except RUBBISH and REDPACKET joins GameMain's ripe list.
            if (gs != Enum.GrowState.RUBBISH && gs != Enum.GrowState.REDPACKET)
            {
                GameMain.GetInstance().AddRipeEggList(this);
            }
        }
        else
        {
            imageEgg.gameObject.SetActive(false);
            ClearEffect();
        }
    }

    void ShowEffect()
    {
        effect1.SetActive(true);
        effect2.SetActive(true);
    }

    void ClearEffect()
    {
        // Clearing effects also unregisters the egg from the ripe list, so every path that hides
        // the glow removes it.
        GameMain.GetInstance().RemoveRipeEggList(this);
        effect1.SetActive(false);
        effect2.SetActive(false);
    }
    #region

    void PlayEggScaleAnimation()
    {
        // Grows to 1.2 over one second, shrinks back over one, and restarts from the completion
        // callback, so the pulse repeats indefinitely; each restart is a new tween, not a deeper
        // call.
        LeanTween.scale(imageEgg.gameObject, Vector3.one * 1.2f, 1).setOnComplete(() =>
        {
            LeanTween.scale(imageEgg.gameObject, Vector3.one, 1).setOnComplete(() =>
            {
                PlayEggScaleAnimation();
            });
        });
    }
    #endregion
}
