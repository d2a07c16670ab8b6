/*
 * A pooled effect that takes a random sprite on `Start`. Each time it is enabled it rotates 90
 * degrees on Z over one second, and two seconds later it returns to the pool and its `Rigidbody`
 * is destroyed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Energy : MonoBehaviour {
    public Image image;
    public Sprite[] spriteArr;

    void Start () {
        image.sprite = spriteArr[Random.Range (0, spriteArr.Length)];
    }

    void OnEnable () {
        LeanTween.rotate (gameObject, new Vector3 (0, 0, 90), 1);
        // Cancelling a pending `HideObj` means re-enabling restarts the 2 s timer rather than
        // stacking a second hide.
        if (IsInvoking ("HideObj")) {
            CancelInvoke ("HideObj");
        }
        Invoke ("HideObj", 2f);
    }

    void HideObj () {
        ObjectPool.instance.PutObject (gameObject, 0.5f);
        Destroy (gameObject.GetComponent<Rigidbody> ());
    }
}
