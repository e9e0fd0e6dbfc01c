/*
 * Generates a closed linear star of 2·sides vertices alternating between radius and radius·depth,
 * plus a closing copy of the first vertex.
 */
using UnityEngine;

namespace Dreamteck.Splines.Primitives
{
    public class Star : SplinePrimitive
    {
        public float radius = 1f;

        public float depth = 0.5f;

        public int sides = 5;

        protected override void Generate()
        {
            base.Generate();
            type = Spline.Type.Linear;
            closed = true;
            CreatePoints(sides * 2 + 1, SplinePoint.Type.Smooth);
            float innerRadius = radius * depth;
            for (int i = 0; i < sides * 2; i++)
            {
                float prog = (float)i / (sides * 2);
                // Vertex i sits at 180 + 360·i/(2·sides) degrees, odd i on the inner radius; sides
                // 5 spaces vertices 36 degrees apart, starting on the negative X axis.
                Vector3 position = Quaternion.AngleAxis(180f + 360f * prog, Vector3.forward) * Vector3.right * ((i % 2f != 0) ? innerRadius : radius);
                points[i].SetPosition(position);
            }
            points[points.Length - 1] = points[0];
        }
    }
}
