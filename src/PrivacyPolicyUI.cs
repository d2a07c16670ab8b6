/*
 * Loads the privacy policy text from a Resources asset and fills in the game name at {gamename}.
 * The close button is bound on enable and cleared on disable, so listeners never stack.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrivacyPolicyUI : MonoBehaviour
{
    public Button closeBtns;
    public RectTransform content;
    public Text infoText;

    private void OnEnable()
    {
        closeBtns.onClick.AddListener(() => { GameCtrl.GetInstance().ClosePrivacyPolicyUI(); });
        this.infoText.text = Resources.Load<TextAsset>("Data/privacyPolicy").text.Replace("{gamename}", Constant.GAME_NAME);
    }

    private void OnDisable()
    {
        closeBtns.onClick.RemoveAllListeners();
    }
}
