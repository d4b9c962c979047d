using TMPro;
using UnityEngine;

/// <summary>
/// Counts the number of the text on this object from one value to another over AnimationTime,
/// showing whole numbers.
/// </summary>
public class SlidingNumber : MonoBehaviour
{
    public float AnimationTime = 0.5f;

    private float _initialNumber;
    private float _desiredNumber;
    private float _currentNumber;

    /// <summary>
    /// Shows initNumber, then counts to desNumber.
    /// </summary>
    public void SetNum(float desNumber, float initNumber)
    {
        _initialNumber = initNumber;
        _currentNumber = initNumber;
        _desiredNumber = desNumber;
        GetComponent<TextMeshProUGUI>().text = Mathf.RoundToInt(_currentNumber) + string.Empty;
    }

    private void Update()
    {
        if (_currentNumber == _desiredNumber)
        {
            return;
        }
        float step = (_desiredNumber - _initialNumber) * Time.deltaTime / AnimationTime;
        _currentNumber = _desiredNumber > _initialNumber
            ? Mathf.Min(_currentNumber + step, _desiredNumber)
            : Mathf.Max(_currentNumber + step, _desiredNumber);
        GetComponent<TextMeshProUGUI>().text = Mathf.RoundToInt(_currentNumber) + string.Empty;
    }
}
