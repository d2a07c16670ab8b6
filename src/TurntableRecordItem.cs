/*
 * One history row: Init formats the Unix creation time to minutes through Constant.Unix2Str and
 * shows the name and "x count".
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 抽奖记录条目
/// </summary>
public class TurntableRecordItem : MonoBehaviour
{
    public Text timeText;
    public Text nameText;
    public Text countText;

    public void Init(long createTime, string name, int count)
    {
        timeText.text = Constant.Unix2Str(createTime, "yyyy-MM-dd HH:mm");
        nameText.text = name;
        countText.text = "x " + count;
    }
}
