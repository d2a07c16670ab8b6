/*
 * Passes pointer down, up and click events received by this object on to target1 as well. Each
 * event reruns a raycast at the pointer and, if target1 is among the hits, executes the same
 * handler on it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class EventPermeate : MonoBehaviour, IPointerClickHandler, IPointerDownHandler,
    IPointerUpHandler
{
    /// <summary>
    /// 穿透对象1
    /// </summary>
    [HideInInspector] public GameObject target1 = null;

    /// <summary>
    /// 穿透对象2
    /// </summary>
    [HideInInspector] public GameObject target2 = null;

    public void OnPointerDown(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.pointerDownHandler);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.pointerUpHandler);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        PassEvent(eventData, ExecuteEvents.pointerClickHandler);
    }

    public void PassEvent<T>(PointerEventData data, ExecuteEvents.EventFunction<T> function)
        where T : IEventSystemHandler
    {
        var resultList = new List<RaycastResult>();
        // RaycastAll lists every hit under the pointer, not just the topmost, so target1 is found
        // even when covered.
        EventSystem.current.RaycastAll(data, resultList);
        for (var i = 0; i < resultList.Count; i++)
        {
            if (target1 == resultList[i].gameObject)
            {
                // Execute calls the handler on target1 alone, without bubbling to its parents, and
                // the return stops after the first match.
                ExecuteEvents.Execute(resultList[i].gameObject, data, function);
                return;
            }
        }
    }
}
