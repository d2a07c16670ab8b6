/*
 * Consent dialog: OK saves isProtocolOK as 1 in PlayerPrefs, hides the dialog and refreshes all
 * UI; Exit closes it through GameCtrl and refreshes without saving anything. The other two buttons
 * open the user agreement and privacy policy panels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ProtectionGuidelinesUI : MonoBehaviour
{
    public Button okBtn;
    public Button exitBtn;
    public Button userAgreementBtn;
    public Button privacyPolicyBtn;

    // Start is called before the first frame update
    void Start()
    {
        okBtn.onClick.AddListener(() =>
        {
            PlayerPrefs.SetInt("isProtocolOK", 1);
            this.transform.gameObject.SetActive(false);
            GameMain.GetInstance().RefreshAllUI(null);
        });

        exitBtn.onClick.AddListener(() =>
        {
            GameCtrl.GetInstance().CloseProtectionGuidelinesUI();
            GameMain.GetInstance().RefreshAllUI(null);
        });

        userAgreementBtn.onClick.AddListener(() =>
        {
            GameCtrl.GetInstance().OpenUserAgreementUI();
        });

        privacyPolicyBtn.onClick.AddListener(() =>
        {
            GameCtrl.GetInstance().OpenPrivacyPolicyUI();
        });
    }
}
