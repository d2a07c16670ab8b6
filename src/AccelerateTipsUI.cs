/*
 * Shows the manual-acceleration tips popup. InitUI reads acc_tips_state from an EggConfigInfo and
 * shows one of two panels: the reward/progress panel with matching sprites and the reward number,
 * or the tip panel. Both buttons close the popup through GameCtrl. The confirm-get button then
 * acts on the stored type: it plays coin effects with the saved reward, or it takes energy off the
 * egg's remaining grow time and sends that energy through AccelerateManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccelerateTipsUI : MonoBehaviour
{
    public Image titleImg;
    public Image tipsTypeImg;
    public Text tipsTypeValueText;
    public Button sureGetBtn;
    public Button sureBtn;
    public Sprite titleGetRedPacketSp;
    public Sprite titleLayingProgressSp;
    public Sprite contentGetRedPacketSp;
    public Sprite contentLayingProgressSp;
    /// <summary>
    /// InitUI sets this from the config's acc_tips_state, and the confirm-get button reads it when
    /// clicked.
    /// </summary>
    [HideInInspector]
    public Enum.ManualAccelerateTipsType manualAcceletateTipsType;
    
    public GameObject redOrProObj;
    public GameObject tipObj;
    
    /// <summary>
    /// InitUI saves the reward amount here; only the red-packet branch of OnClickSureGetBtn uses
    /// it, for the coin animations.
    /// </summary>
    private int value;

    private void Start()
    {
        sureGetBtn.onClick.AddListener(OnClickSureGetBtn);
        sureBtn.onClick.AddListener(OnClickSureBtn);
    }

    private void OnClickSureGetBtn()
    {
        GameCtrl.GetInstance().CloseAccelerateTipsUI();
        switch (manualAcceletateTipsType)
        {
            case Enum.ManualAccelerateTipsType.RewardRedPacket:
                EffectsManager.GetInstance().PlayFlyEggOrCoin(transform.position, true, ()=>
                {
                    GameMain.GetInstance().PlayCoinNumTextJumpAnimation(value, ()=>{});
                    EffectsManager.GetInstance().PlayAddCoinTextEffect(this.transform, value);
                });
                break;
            case Enum.ManualAccelerateTipsType.LayingProgress:
                // Energy is egg_grow_time divided by manual_add_energy_total_value, rounded, then
                // doubled. For 600 and 50 that gives 12, so 24 comes off the remaining grow time
                // and is sent.
                var energy = Mathf.RoundToInt(GameMain.GetInstance().GetGameData().gameConfig.egg_grow_time / AccelerateManager.GetInstance().manual_add_energy_total_value) * 2;
                GameMain.GetInstance().GetGameData().gameConfig.egg_now_grow_time -= energy;
                // The lay progress display is refreshed only while the remaining time stays above
                // zero.
                if (GameMain.GetInstance().GetGameData().gameConfig.egg_now_grow_time > 0)
                {
                    GameMain.GetInstance().RefreshLayProgress();
                }
                
                AccelerateManager.GetInstance().SentMsg(energy);
                break;
        }
    }

    /// <summary>
    /// After a reset to NoInterface, a confirm-get click matches no case and only closes the popup.
    /// </summary>
    public void ResetManualAccelerateTipsType()
    {
        this.manualAcceletateTipsType = Enum.ManualAccelerateTipsType.NoInterface;
    }
    
    private void OnClickSureBtn()
    {
        GameCtrl.GetInstance().CloseAccelerateTipsUI();
    }

    public void InitUI(EggConfigInfo info)
    {
        // The stored int is cast straight to the enum. A value that matches none of the three
        // branches leaves both panels as they were.
        manualAcceletateTipsType = (Enum.ManualAccelerateTipsType) info.acc_tips_state;
        if (manualAcceletateTipsType == Enum.ManualAccelerateTipsType.LayingProgress ||
               manualAcceletateTipsType == Enum.ManualAccelerateTipsType.RewardRedPacket)
        {
            redOrProObj.SetActive(true);
            tipObj.SetActive(false);
            
            titleImg.sprite = GetTitleImgByValue();
            tipsTypeImg.sprite =GetContentImgByValue();
            tipsTypeValueText.text = info.rewards.ToString();
            this.value = info.rewards;
        }
        else if (manualAcceletateTipsType == Enum.ManualAccelerateTipsType.DontFrequentlyClick)
        {
            tipObj.SetActive(true);
            redOrProObj.SetActive(false);
        }
    }

    /// <summary>
    /// Only RewardRedPacket and LayingProgress have sprites and any other type throws, so InitUI
    /// calls this only for those two.
    /// </summary>
    private Sprite GetTitleImgByValue()
    {
        switch (manualAcceletateTipsType)
        {
            case Enum.ManualAccelerateTipsType.RewardRedPacket:
                return titleGetRedPacketSp;
            case Enum.ManualAccelerateTipsType.LayingProgress:
                return titleLayingProgressSp;
        }

        throw new System.Exception("Unsupported sign in status.");
    }
    
    private Sprite GetContentImgByValue()
    {
        switch (manualAcceletateTipsType)
        {
            case Enum.ManualAccelerateTipsType.RewardRedPacket:
                return contentGetRedPacketSp;
            case Enum.ManualAccelerateTipsType.LayingProgress:
                return contentLayingProgressSp;
        }

        throw new System.Exception("Unsupported sign in status.");
    }
}
