// Stand-in for the BezierCurves library's 2D parametric curve: a Bezier curve of the chosen degree
// over its Control points, evaluated for real (de Casteljau). t is clamped to [0, 1], so a bullet
// whose t runs past 1 stays on the curve's end point.
using UnityEngine;

namespace BezierCurves
{
    public enum BEZIER_DEGREE
    {
        QUADRATIC = 2
    }

    public class ParametricBezier2
    {
        private readonly BEZIER_DEGREE degree;

        /// <summary>The curve's points: start, control points, end (degree + 1 of them are used).</summary>
        public Vector2[] Control;

        public ParametricBezier2(BEZIER_DEGREE degree)
        {
            this.degree = degree;
        }

        public Vector2 Position(float t)
        {
            t = Mathf.Clamp01(t);
            int n = Mathf.Min((int)degree, Control.Length - 1);
            var p = new Vector2[n + 1];
            System.Array.Copy(Control, p, n + 1);
            for (int level = n; level > 0; level--)
                for (int i = 0; i < level; i++) p[i] = Vector2.Lerp(p[i], p[i + 1], t);
            return p[0];
        }
    }
}
