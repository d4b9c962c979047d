using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A bar whose ForegroundBar fills with the value's place between min and max: 25 of 0 to 100
/// fills a quarter.
/// </summary>
public class ProgressBar : MonoBehaviour
{
    public Image ForegroundBar;

    public void UpdateBar(float currentValue, float minValue, float maxValue, bool show)
    {
        if (show)
        {
            gameObject.SetActive(true);
        }
        ForegroundBar.fillAmount = Mathf.InverseLerp(minValue, maxValue, currentValue);
    }
}
