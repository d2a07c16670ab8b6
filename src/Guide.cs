/*
 * Draws a tutorial spotlight. ShowHelp turns one or two target Images into canvas-local centers
 * and sizes and writes them to this object's Image material as _Center/_Silder and
 * _Center2/_Silder2, plus _Index for the help step. The required EventPermeate component gets the
 * first target's GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(EventPermeate))]    
public class Guide : MonoBehaviour
{
    private Vector3[] corners = new Vector3[4];

    [HideInInspector]
    public Image target1, target2;

    private Material material;
    private float diameter;
    private float current;
    private float yVelocity;

    /// <summary>
    /// The first size is the target's canvas-space diagonal over 4, and the second target uses the
    /// diagonal over 2; for a 200 by 150 rect (diagonal 250) that gives 62.5 and 125. Centers are
    /// the midpoints between corners 0 and 3 (x) and corners 0 and 1 (y), passed to the canvas
    /// conversion as screen points.
    /// </summary>
    public void ShowHelp(int helpNum, Image t1, Image t2 = null)
    {
        target1 = t1;
        gameObject.GetComponent<EventPermeate>().target1 = target1.gameObject;
        Canvas canvas = GameObject.Find("MainCanvas").GetComponent<Canvas>();
        target1.rectTransform.GetWorldCorners(corners);
        diameter = Vector2.Distance(WorldToCanvasPos(canvas, corners[0]), WorldToCanvasPos(canvas, corners[2]))/4;
        float x1 = corners[0].x + (corners[3].x - corners[0].x) / 2;
        float y1 = corners[0].y + (corners[1].y - corners[0].y) / 2;
        Vector3 center = new Vector3(x1, y1, 0);
        Vector2 tempVect = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
                   canvas.transform as RectTransform, center, canvas.GetComponent<Camera>(),
                    out tempVect);
        center = new Vector4(tempVect.x, tempVect.y, 0, 0);

        material = GetComponent<Image>().material;
        material.SetVector("_Center", center);
        (canvas.transform as RectTransform).GetWorldCorners(corners);
        for (int i = 0; i < corners.Length; i++)
        {
            current = Mathf.Max(Vector3.Distance(
                        WorldToCanvasPos(canvas, corners[i]),
                        center
                  ), current
            );
        }
        material.SetFloat("_Silder", diameter);

        if (t2 != null)
        {
            target2 = t2;
            target2.rectTransform.GetWorldCorners(corners);
            diameter = Vector2.Distance(WorldToCanvasPos(canvas, corners[0]), WorldToCanvasPos(canvas, corners[2]))/2;
            x1 = corners[0].x + (corners[3].x - corners[0].x) / 2;
            y1 = corners[0].y + (corners[1].y - corners[0].y) / 2;
            center = new Vector3(x1, y1, 0);
            tempVect = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(
                       canvas.transform as RectTransform, center, canvas.GetComponent<Camera>(),
                        out tempVect);
            center = new Vector4(tempVect.x, tempVect.y, 0, 0);

            material = GetComponent<Image>().material;
            material.SetVector("_Center2", center);
            (canvas.transform as RectTransform).GetWorldCorners(corners);
            for (int i = 0; i < corners.Length; i++)
            {
                current = Mathf.Max(Vector3.Distance(
                            WorldToCanvasPos(canvas, corners[i]),
                            center
                      ), current
                );
            }
            material.SetFloat("_Silder2", diameter);
        }

        // Set after both targets, so the step index is written whether or not t2 was given.
        material.SetInt("_Index", helpNum);
    }
    private void Update()
    {
        
    }

    public void PlayAnimation()
    {

    }

    /// <summary>
    /// Uses a Camera on the canvas object if there is one; without one the call gets a null camera,
    /// which Unity treats as screen-space overlay.
    /// </summary>
    Vector2 WorldToCanvasPos(Canvas canvas,Vector3 world) {
        Vector2 tempVect = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
                   canvas.transform as RectTransform, world, canvas.GetComponent<Camera>(),
                    out tempVect);
        return tempVect;
    }
}
