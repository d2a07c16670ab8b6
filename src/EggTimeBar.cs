/*
 * Holds only a Text reference for other code to fill in.
 */
using UnityEngine;
using UnityEngine.UI;

public class EggTimeBar : MonoBehaviour
{
    public Text timeText;
}
