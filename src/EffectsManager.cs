/*
 * Plays UI reward effects as tweened temporary objects under the game menu: an icon flying to the
 * money icon, a floating "+N" label, an energy icon flying to the energy bar, and a burst of
 * pooled energy objects pushed by physics. Awake publishes the component as the singleton, so
 * GetInstance returns null until it has run. Start preloads ten energy objects into the pool that
 * PlayEnergyReleaseAni draws from. Caller callbacks run when the move or fade tween finishes,
 * alongside destroying the temporary object.
 */
using UnityEngine;
using System;

using UnityEngine.UI;

public class EffectsManager : MonoBehaviour
{
    private static EffectsManager instance;

    public GameObject imgIcon;
    public GameObject moneyIcon;
    public GameObject addMoneyTextPrf;
    public GameObject energyPrf;
    public GameObject energyObj;

    public GameObject canvas;


    public static EffectsManager GetInstance()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        ObjectPool.instance.Preload(energyObj, 10, transform);
    }

    /// <summary>
    /// 播放蛋或金币飞走的特效
    /// </summary>
    /// <param name="startPosition"></param>
    public void PlayFlyEggOrCoin(Vector3 startPosition, bool isCoin = false, Action OnComplete = null)
    {
        var temp = Instantiate(imgIcon, GameMain.GetInstance().gameMenu.transform);
        temp.transform.position = startPosition;
        // The fade and the move both last one second, so the icon vanishes as it arrives.
        Constant.FadeOut(temp, 1, null).setEaseInOutSine();
        LeanTween.move(temp, moneyIcon.transform.position, 1f).setOnComplete(() =>
        {
            if (OnComplete != null)
                OnComplete.Invoke();
            Destroy(temp);
        }).setEaseInOutSine();
    }

    /// <summary>
    /// 播放获取金币数字飘动的特效
    /// </summary>
    /// <param name="trf"></param>
    /// <param name="addV"></param>
    public void PlayAddCoinTextEffect(Transform trf, int addV, Action onComplete = null)
    {
        var tempObj = Instantiate(addMoneyTextPrf, GameMain.GetInstance().gameMenu.transform);
        tempObj.GetComponentInChildren<Text>().text = "+" + addV;
        tempObj.transform.position = moneyIcon.transform.position;
        // The label starts 200 local units below the money icon and rises 80 while fading in; it
        // is destroyed 1.5 seconds after the fade ends.
        tempObj.transform.localPosition += Vector3.down * 200 + Vector3.right;
        float time = 1;
        Constant.FadeIn(tempObj, time, () =>
        {
            Destroy(tempObj, 1.5f);
            if (onComplete != null)
                onComplete.Invoke();
        });
        tempObj.LeanMoveLocalY(tempObj.transform.localPosition.y + 80, time);
    }

    /// <summary>
    /// 播放果实飞向能量的特效
    /// </summary>
    /// <param name="startPosition"></param>
    public void MoveToAccelerateSlider(Vector3 sca, Vector3 startPosition, Action OnComplete)
    {
        Debug.Log("---------------MoveToAccelerateSunBtn  ");
        var temp = Instantiate(energyPrf, GameMain.GetInstance().gameMenu.transform);
        temp.transform.position = startPosition;
        temp.transform.localScale = sca;
        LeanTween.move(temp, GameMain.GetInstance().energyTrans.transform.position, 1f).setOnComplete(() =>
        {
            if (OnComplete != null)
                OnComplete.Invoke();
            Destroy(temp);
        }).setEaseInBack();
    }

    /// <summary>
    /// 播放能量喷射到能量条的特效
    /// </summary>
    public void PlayEnergyReleaseAni(Vector3 sca)
    {
        int randomNum;
        float ogScaX = sca.x;
        float minScaleX, maxScaleX;
        // Integer Random.Range excludes the maximum, so 5 to 9 objects spawn.
        randomNum = UnityEngine.Random.Range(5, 10);
        minScaleX = ogScaX - .3f;
        // Each object's x scale varies by up to 0.3 either way, so an x of 1 gives 0.7 to 1.3.
        maxScaleX = ogScaX + .3f;
        for (int i = 0; i < randomNum; i++)
        {
            sca.x = UnityEngine.Random.Range(minScaleX, maxScaleX);
            // Tilts each object by -5 to 5 whole degrees, and the force below, 100 to 299, pushes
            // along that tilted up axis.
            Quaternion qua = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-5, 6));
            GameObject etemp = ObjectPool.instance.GetObject(energyObj, sca, qua, transform);

            // Energy.HideObj destroys the Rigidbody when the object goes back to the pool, so each
            // use adds a fresh one.
            etemp.AddComponent<Rigidbody>();
            etemp.GetComponent<Rigidbody>().AddForce(etemp.transform.up * UnityEngine.Random.Range(100, 300));
        }
    }
}
