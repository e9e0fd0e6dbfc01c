/*
 * Builds a closed Bezier ellipse from four smooth points at the top, left, bottom and right of the
 * origin, with a fifth point copied from the first to close the loop.
 */
using UnityEngine;

namespace Dreamteck.Splines.Primitives
{
    public class Ellipse : SplinePrimitive
    {
        public float xRadius = 1f;
        public float yRadius = 1f;

        protected override void Generate()
        {
            base.Generate();
            type = Spline.Type.Bezier;
            closed = true;
            CreatePoints(5, SplinePoint.Type.Smooth);
            points[0].position = Vector3.up * yRadius;
            // The handle offset is 2(√2−1)/1.5 ≈ 0.552 of the radius, the usual cubic Bezier
            // quarter-circle constant; with xRadius 2 the top point's handle sits about 1.10 to
            // its right.
            points[0].SetTangentPosition(points[0].position + Vector3.right * 2f * (Mathf.Sqrt(2f) - 1f) / 1.5f * xRadius);

            points[1].position = Vector3.left * xRadius;
            points[1].SetTangentPosition(points[1].position + Vector3.up * 2f * (Mathf.Sqrt(2f) - 1f) / 1.5f * yRadius);

            points[2].position = Vector3.down * yRadius;
            points[2].SetTangentPosition(points[2].position + Vector3.left * 2f * (Mathf.Sqrt(2f) - 1f) / 1.5f * xRadius);

            points[3].position = Vector3.right * xRadius;
            points[3].SetTangentPosition(points[3].position + Vector3.down * 2f * (Mathf.Sqrt(2f) - 1f) / 1.5f * yRadius);

            // The closing point repeats the first so the curve ends where it starts.
            points[4] = points[0];
        }
    }
}
