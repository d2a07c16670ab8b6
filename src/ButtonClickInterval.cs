/*
 * Locks the Button on the same GameObject for intervalV seconds after each click, then makes it
 * interactable again. While the lock lasts, Update also sets GameMain's notiveIsPlay flag and
 * emits NOTICE_IS_PLAY with false whenever it finds the flag unset. Disabling the component
 * removes the listener and clears the lock at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonClickInterval : MonoBehaviour
{
    public float intervalV = 1f;
    Button btn;
    bool isClick;
    float intervalTime;

    void OnEnable()
    {
        GetBtn().onClick.AddListener(OnClickBtn);
    }


    void OnDisable()
    {
        GetBtn().onClick.RemoveListener(OnClickBtn);
        intervalTime = 0;
        isClick = false;
        GetBtn().interactable = true;
    }
    void Update()
    {
        if (isClick)
        {
            if (!GameMain.GetInstance().notiveIsPlay) {
                GameMain.GetInstance().notiveIsPlay = true;
                EventBus.GetInstance().Emit(EventDef.NOTICE_IS_PLAY, false);
            } 
            intervalTime += Time.deltaTime;
            if (intervalTime > intervalV)
            {
                intervalTime = 0;
                isClick = false;
                // btn is already cached here, since isClick is only set by OnClickBtn, which goes
                // through GetBtn.
                btn.interactable = true;
            }
        }
    }
    Button GetBtn()
    {
        if (btn == null)
        {
            btn = transform.GetComponent<Button>();
        }
        return btn;
    }
    void OnClickBtn()
    {
        GetBtn().interactable = false;
        isClick = true;
        intervalTime = 0;
    }
}
