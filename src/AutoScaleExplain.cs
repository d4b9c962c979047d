/*
 * Stretches background transforms vertically against a 16:9 reference when the camera aspect
 * differs. It runs at Start and, while ExecuteOnUpdate is set, on every physics step.
 */
using UnityEngine;
using System.Collections.Generic;

public class AutoScaleExplain : MonoBehaviour
{
    public List<float> WidthScales;
    public List<float> HeightScales;
    public List<float> ListYPositions;
    public List<Transform> ListBackgrounds;
    public bool ExecuteOnUpdate = true;
    float DEFAULT_RATIO = 1.77f;

    void Start()
    {
        DEFAULT_RATIO = 16f / 9f;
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
        float ratio = Camera.main.aspect;

        for (int i = 0; i < ListBackgrounds.Count; i++)
        {
            // For example, at aspect 4:3 the Y scale becomes 1.778 / 1.333 ≈ 1.33 times
            // HeightScales[i]; the Y position scales the same way.
            ListBackgrounds[i].localScale = new Vector2(ListBackgrounds[i].localScale.x, DEFAULT_RATIO * HeightScales[i] / ratio);
            ListBackgrounds[i].localPosition = new Vector3(ListBackgrounds[i].localPosition.x, ListYPositions[i] * DEFAULT_RATIO / ratio, 0);
        }
    }
}
