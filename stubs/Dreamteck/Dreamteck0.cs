// Stand-in for the older copy of the Dreamteck Splines plugin (Dreamteck0.Splines), written from
// the calls of CopyPoints and the shapes in src/Dreamteck0: the same spline computer, Bezier points
// with handles, and the base of the shapes.
using UnityEngine;

namespace Dreamteck0.Splines
{
    public class SplineComputer : Dreamteck.Splines.SplineComputer { }

    public class Spline
    {
        public enum Type { Bezier, Linear }
    }

    public struct SplinePoint
    {
        public enum Type { Smooth, Broken }

        public Type type;
        public Vector3 position, normal, tangent, tangent2;
        public Color color;
        public float size;

        /// <summary>Moves the point with both its handles.</summary>
        public void SetPosition(Vector3 pos)
        {
            Vector3 delta = pos - position;
            position = pos;
            tangent += delta;
            tangent2 += delta;
        }

        /// <summary>A smooth point keeps its other handle mirrored.</summary>
        public void SetTangentPosition(Vector3 pos)
        {
            tangent = pos;
            if (type == Type.Smooth) tangent2 = position + (position - pos);
        }

        public void SetTangent2Position(Vector3 pos)
        {
            tangent2 = pos;
            if (type == Type.Smooth) tangent = position + (position - pos);
        }
    }

    public abstract class SplinePrimitive
    {
        public Vector3 rotation = Vector3.zero;

        protected Spline.Type type;
        protected bool closed;
        protected SplinePoint[] points = new SplinePoint[0];

        /// <summary>Generates the shape and returns its points.</summary>
        public SplinePoint[] GetPoints()
        {
            Generate();
            return points;
        }

        protected virtual void Generate() { }

        /// <summary>White points of size 1 at the origin.</summary>
        protected void CreatePoints(int count, SplinePoint.Type pointType)
        {
            points = new SplinePoint[count];
            for (int i = 0; i < count; i++)
                points[i] = new SplinePoint { type = pointType, normal = Vector3.back, color = Color.white, size = 1f };
        }
    }
}
