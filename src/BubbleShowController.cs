using UnityEngine;

/// <summary>
/// The bubble over a unit's head, showing its Normal face or, for a moment when a bomb hits it,
/// its Special one.
/// </summary>
public class BubbleShowController : MonoBehaviour
{
    public GameObject Bubble;
    public GameObject Normal;
    public GameObject Special;

    public void ChangeToSpecial()
    {
        Normal.SetActive(false);
        Special.SetActive(true);
    }

    public void ChangeToNormal()
    {
        Special.SetActive(false);
        Normal.SetActive(true);
    }
}
