/*
 * Generates an open Bezier spiral with four points per turn, each a quarter turn further round Z
 * and stretch/4 further along Z. The radius moves from startRadius to endRadius following curve,
 * each tangent is tilted by a small angle tied to the radius change, and tangent2 mirrors it
 * through the point.
 */
using UnityEngine;

namespace Dreamteck.Splines.Primitives
{
    public class Spiral : SplinePrimitive
    {
        public float startRadius = 1f;
        public float endRadius = 1f;

        public float stretch = 1f;
        public int iterations = 3;

        public AnimationCurve curve = new AnimationCurve();

        protected override void Generate()
        {
            base.Generate();
            type = Spline.Type.Bezier;
            closed = false;
            CreatePoints(iterations * 4 + 1, SplinePoint.Type.Smooth);
            float maxDifference = Mathf.Abs(endRadius - startRadius);
            // deltaPercent is the radius change relative to the larger radius magnitude: radii 1
            // and 2 give 0.5, equal radii give 0 and no tilt.
            float deltaPercent = maxDifference / Mathf.Max(Mathf.Abs(endRadius), Mathf.Abs(startRadius));
            float deltaPosition = 1f;
            // deltaPosition only picks the tilt direction: -1 when the radius grows, +1 when it
            // shrinks or stays the same.
            if (endRadius > startRadius) deltaPosition = -1f;
            float posY = 0f;
            float posZ = 0f;
            for (int i = 0; i <= iterations * 4; i++)
            {
                float evaluatePoint = curve.Evaluate((float)i / (iterations * 4));
                float currentRadius = Mathf.Lerp(startRadius, endRadius, evaluatePoint);
                Quaternion rot = Quaternion.AngleAxis(posY, Vector3.forward);
                // The radius is applied to Vector3.up/2, so points lie at half of currentRadius
                // from the Z axis.
                points[i].position = rot * Vector3.up / 2f * currentRadius + Vector3.forward * posZ;
                Quaternion delta = Quaternion.identity;
                if (deltaPosition > 0f) delta = Quaternion.AngleAxis(Mathf.Lerp(0f, 360f / 25f, deltaPercent * evaluatePoint), Vector3.forward);
                else delta = Quaternion.AngleAxis(Mathf.Lerp(0f, -360f / 25f, (1f - evaluatePoint) * deltaPercent), Vector3.forward);
                // The handle is the sideways direction, tilted by up to 360/25 = 14.4 degrees,
                // times the radius, minus stretch/4 along Z, all scaled by 2(√2−1)/3 ≈ 0.276.
                points[i].tangent = points[i].position + (((delta * rot * Vector3.right * currentRadius) - Vector3.forward * stretch / 4f) * 2f * (Mathf.Sqrt(2f) - 1f) / 3f);
                // Mirroring tangent through the position keeps the curve smooth through each
                // point.
                points[i].tangent2 = points[i].position - (points[i].tangent - points[i].position);
                posZ += stretch / 4f;
                // Each point adds 90 degrees, so iterations 3 gives 13 points over three full
                // turns.
                posY += 90f;
            }
        }
    }
}
