/*
 * Fills the optional title and info texts from a JSON object's "title" and "info" strings,
 * skipping any Text that is not assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpInfoPanel : MonoBehaviour
{
    public Text titleText;
    public Text infoText;
    public Text clickText;

    public void SetData(JSONObject data)
    {
        if (titleText != null)
        {
            titleText.text = data["title"].str;
        }
        if (infoText != null)
        {
            infoText.text = data["info"].str;
        }
    }
}
