/*
 * Keeps the instance that woke last in a static field for GetInstance, which returns null before
 * any Awake. HideHaloImg turns off the halo image's object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 跑马灯: scene singleton set in Awake.
/// </summary>
public class HorseRaceLamp : MonoBehaviour
{
    private static HorseRaceLamp instance;

    public Image haloImg;

    public static HorseRaceLamp GetInstance()
    {
        return instance;
    }

    private void Awake()
    {
        instance = this;
    }

    public void HideHaloImg()
    {
        haloImg.gameObject.SetActive(false);
    }
}
