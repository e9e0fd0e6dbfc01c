/*
 * Generates an open linear spline of segments+1 evenly spaced points along the forward axis turned
 * by rotation, spanning length and centred on the origin when mirror is set.
 */
using UnityEngine;

namespace Dreamteck.Splines.Primitives
{
    public class Line : SplinePrimitive
    {
        public bool mirror = true;
        public float length = 1f;
        public int segments = 1;

        protected override void Generate()
        {
            base.Generate();
            type = Spline.Type.Linear;
            closed = false;
            CreatePoints(segments + 1, SplinePoint.Type.Smooth);
            Quaternion tempRot = Quaternion.Euler(rotation);
            Vector3 direction = tempRot * Vector3.forward;
            Vector3 startPoint = Vector3.zero;
            // With mirror set, the line starts half a length behind the origin, so length 4 runs
            // from -2 to +2 along direction.
            if (mirror) startPoint = -direction * length * 0.5f;
            for (int i = 0; i < points.Length; i++)
            {
                // Point i sits at fraction i/segments of the length; segments 2 gives fractions 0,
                // 0.5 and 1.
                points[i].position = startPoint + direction * length * ((float)i / (points.Length - 1));
            }
        }
    }
}
