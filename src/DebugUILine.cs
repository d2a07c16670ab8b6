/*
 * Draws a blue outline during the editor gizmo pass around every UI graphic in the scene that
 * receives raycasts, showing where clicks can land.
 */
using UnityEngine;

using UnityEngine.UI;

public class DebugUILine : MonoBehaviour
{
    static Vector3[] fourCorners = new Vector3[4];
    void OnDrawGizmos()
    {
        var all = FindObjectsOfType<MaskableGraphic>();
        foreach (var element in all)
        {
            if (element.raycastTarget)
            {
                (element.transform as RectTransform).GetWorldCorners(fourCorners);
                Gizmos.color = Color.blue;
                for (int i = 0; i < 4; ++i)
                    Gizmos.DrawLine(fourCorners[i], fourCorners[(i + 1) % 4]);
            }
        }
    }
}
