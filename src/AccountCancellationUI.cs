/*
 * A dialog with two close buttons that hide it and a cancel-account button. That button removes
 * the account when the player is logged in and otherwise shows a toast saying guests cannot
 * cancel.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccountCancellationUI : MonoBehaviour {
    public Button closeBtn;
    public Button closeBigBtn;
    public Button accountCancellationBtn;

    void Start () {
        closeBtn.onClick.AddListener (() => {
            transform.gameObject.SetActive (false);
        });
        closeBigBtn.onClick.AddListener (() => {
            transform.gameObject.SetActive (false);
        });
        accountCancellationBtn.onClick.AddListener (() => {
            AccountCancellation ();
        });
    }

    void AccountCancellation () {
        Debug.Log ("-------------------AccountCancellation");
        if (SentManager.GetInstance ().IsLogin ()) { //解绑账号

            // Both callbacks are null, so this panel neither closes itself nor reacts to the
            // outcome.
            SentManager.GetInstance ().RemoveAccount (null, null);
            return;
        }
        GameCtrl.GetInstance ().OpenToastUI ("游客，不能注销账号");
    }
}
