/*
 * Generates a closed linear polygon of sides vertices on a circle of radius in the XY plane, plus
 * a closing point copied from the first.
 */
using UnityEngine;

namespace Dreamteck.Splines.Primitives
{
    public class Ngon : SplinePrimitive
    {
        public float radius = 1f;
        public int sides = 3;

        protected override void Generate()
        {
            base.Generate();
            type = Spline.Type.Linear;
            closed = true;
            //Create the points based on the number of sides
            CreatePoints(sides + 1, SplinePoint.Type.Smooth);
            for (int i = 0; i < sides; i++)
            {
                float prog = (float)i / sides;
                // Vertex i is Vector3.right turned 360·i/sides degrees about Z, so sides 4 puts
                // vertices at 0, 90, 180 and 270 degrees.
                Vector3 position = Quaternion.AngleAxis(360f * (prog), Vector3.forward) * Vector3.right * radius;
                points[i].SetPosition(position);
            }
            points[points.Length - 1] = points[0];
        }
    }
}
