/*
 * On every enable, grows the object from zero scale with an overshooting half-second tween.
 */
using UnityEngine;

public class DialogEnterAnim : MonoBehaviour

{
	void OnEnable()
	{
		transform.GetComponent<RectTransform>().localScale = Vector3.zero;
		LeanTween.scale(gameObject, new Vector3(1, 1, 0), 0.5f).setEaseOutBack();
	}

}
