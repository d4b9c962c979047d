// Stand-in for Unity UI Extensions' ScrollRectTweener (namespace UnityEngine.UI.Extensions): it moves
// the ScrollRect on its object to a normalized position over a duration, frame by frame in Update.
namespace UnityEngine.UI.Extensions
{
    public class ScrollRectTweener : MonoBehaviour
    {
        private ScrollRect scroll;
        private float from, to, duration, elapsed;
        private bool moving;

        public void ScrollHorizontal(float normalizedX, float duration)
        {
            scroll = GetComponent<ScrollRect>();
            from = scroll.horizontalNormalizedPosition;
            to = normalizedX;
            this.duration = duration;
            elapsed = 0f;
            moving = true;
            if (duration <= 0f) Step(0f);
        }

        private void Update()
        {
            if (moving) Step(Time.deltaTime);
        }

        private void Step(float dt)
        {
            elapsed += dt;
            float k = duration <= 0f ? 1f : Mathf.Clamp01(elapsed / duration);
            scroll.horizontalNormalizedPosition = Mathf.Lerp(from, to, k);
            if (k >= 1f) moving = false;
        }
    }
}
