/*
 * Sizes each listed RectTransform to the canvas width and a height of width divided by the camera
 * aspect. It runs at Start and on each physics step while ExecuteOnUpdate is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScrollExpander : MonoBehaviour
{
    public Canvas canvas;
    public List<RectTransform> ListSelectMaps;
    public bool ExecuteOnUpdate = true;

    void Start()
    {
        
        Resize();
    }

    void FixedUpdate()
    {
        if (ExecuteOnUpdate)
        {
            Resize();
        }
    }

    void Resize()
    {
        float width = canvas.GetComponent<RectTransform>().rect.width;
        float ratio = Camera.main.aspect;

        foreach(RectTransform r in ListSelectMaps)
        {
            // For example, width 1080 at aspect 0.5625 gives a height of 1920.
            r.sizeDelta = new Vector2(width, width / ratio);
        }
    }
}
