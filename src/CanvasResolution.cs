/*
 * Chooses the CanvasScaler reference resolution once on Awake from the main camera's aspect ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasResolution : MonoBehaviour
{
    private void Awake()
    {
        Vector2 _res = default;
        // Checked from widest down: 16:9 (1.78) gives 960x540, 5:3 (1.67) gives 1280x768, exactly
        // 1.6 gives 1280x800, 3:2 gives 960x640, and anything narrower, such as 4:3, gives
        // 1024x768.
        if (Camera.main.aspect >= 1.7f)
        {
            _res = new Vector2(960, 540);
        }
        else if (Camera.main.aspect > 1.6f)
        {
            _res = new Vector2(1280, 768);
        }
        else if (Camera.main.aspect == 1.6f)
        {
            _res = new Vector2(1280, 800);
        }
        else if (Camera.main.aspect >= 1.5f)
        {
            _res = new Vector2(960, 640);
        }
        else
        {
            _res = new Vector2(1024, 768);
        }

        GetComponent<CanvasScaler>().referenceResolution = _res;
    }
}
