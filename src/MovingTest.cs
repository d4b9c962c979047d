using UnityEngine;

/// <summary>
/// Flies a ballistic arc that always starts at the world origin. Position comes from launch angle
/// and elapsed time, not from the current transform.
/// </summary>
public class MovingTest : MonoBehaviour
{

    public float Speed = 5f; // moving speed
    public readonly float G = 10f; // Earth gravity
    public readonly float Pi = 3.14f; // Pi number
    private float _alpha;
    private float _x;
    private float _y;
    private float _time;
    private Vector3 _lastPosition;
    private Vector2 _vec;

    void Update()
    {
        // Flight time runs at three times real time.
        _time = _time + 3f * Time.deltaTime; // Time
        _x = Speed * Mathf.Cos(_alpha) * _time; // Flight distance of the projectile
        _y = Speed * Mathf.Sin(_alpha) * _time - 0.5f * G * _time * _time; // flight height of the projectile
        transform.position = new Vector3(_x, _y, 0f); // Set up projectile display position

        _vec = transform.position - _lastPosition;
        // Faces along this frame's displacement so the tip follows the arc.
        transform.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(_vec.y,_vec.x) * Mathf.Rad2Deg); //Turn the end of the mark up
        _lastPosition = transform.position; //Get the final flight position
    }

    public void SetUp(float length)
    {
        // Speed is forced to 17 here, overriding the inspector value.
        Speed = 17;
        // maxDistance is the longest reach on flat ground, at 45°. For example, 17² / 10 = 28.9.
        float maxDistance = Speed * Speed / G; //Calculate the length of the projectile 
        float beta = 0;
        if (length < maxDistance)
        {
            // This takes the higher of the two angles that reach length. For example, length 14.45
            // gives asin(0.5) ≈ 0.52, so α ≈ 1.31 rad (about 75°).
            beta = Pi - Mathf.Asin(length / maxDistance);
            _alpha = beta / 2f; // Calculation projectile launch angle
        }
        else //If the cant reach has to put to the max
        {
            _alpha = Pi / 4;
        }
        _lastPosition = transform.position; //Get the starting position 
        transform.rotation = Quaternion.Euler(0, 0, Mathf.Rad2Deg * _alpha); //Turn the arrow of the arrow upward

    }

}
