using UnityEngine;

/// <summary>
/// Lays a number of elements out on an arc under this object: evenly spaced across, the middle
/// one highest, each lower by Bend times the square of its distance from the middle.
/// </summary>
public class CurveControllerFollowCoutElement : MonoBehaviour
{
    public GameObject ElementPrefab;
    public float Spacing = 120f;
    public float Bend = 10f;

    /// <summary>
    /// Adds count elements; the children are expected to have been cleared.
    /// </summary>
    public void Resize(int count)
    {
        for (int i = 0; i < count; i++)
        {
            float offset = i - (count - 1) / 2f;
            Instantiate(ElementPrefab, transform).transform.localPosition = new Vector3(offset * Spacing, -Bend * offset * offset, 0);
        }
    }

    public void ClearChild()
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
        {
            Destroy(transform.GetChild(i).gameObject);
        }
    }
}
