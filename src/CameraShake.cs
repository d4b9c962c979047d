using UnityEngine;

/// <summary>
/// Shakes the camera it sits on: for GuiLevelController's durationShakeCamera it stands up to
/// amoutShakeCamera away from its place, then goes back.
/// </summary>
public class CameraShake : MonoBehaviour
{
    private Vector3 _origin;
    private float _time;

    public void ShakeCamera()
    {
        // A shake during a shake keeps the first place to go back to.
        if (_time <= 0)
        {
            _origin = transform.localPosition;
        }
        _time = GuiLevelController.Instance.durationShakeCamera;
    }

    private void Update()
    {
        if (_time > 0)
        {
            _time -= Time.deltaTime;
            transform.localPosition = _time > 0 ? _origin + (Vector3)Random.insideUnitCircle * GuiLevelController.Instance.amoutShakeCamera : _origin;
        }
    }
}
