// Stand-in for the Dreamteck Splines plugin (Dreamteck.Splines), written from the game's calls:
// a Catmull-Rom curve through the points, colours and sizes blended linearly between them, lengths
// measured along the curve; Bezier points with handles and the base of the shapes in
// src/Dreamteck/Splines/Primitives. SplineMesh holds its values only: there is no renderer.
using System;
using System.Linq;
using UnityEngine;

namespace Dreamteck.Splines
{
    public struct SplinePoint
    {
        public enum Type { Smooth, Broken }

        public Type type;
        public Vector3 position, normal, tangent, tangent2;
        public Color color;
        public float size;

        /// <summary>A white point of size 1.</summary>
        public SplinePoint(Vector3 position)
        {
            this.position = tangent = tangent2 = position;
            normal = Vector3.up;
            color = Color.white;
            size = 1f;
        }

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

    public struct SplineResult
    {
        public Vector3 position, direction;
        public Color color;
        public float size;
        public double percent;
    }

    public class Spline
    {
        public enum Direction { Forward = 1, Backward = -1 }
        public enum Type { Bezier, Linear }
    }

    public class SplineComputer : MonoBehaviour
    {
        public enum Space { World, Local }

        const int SamplesPerSegment = 16;

        public double precision = 0.9;

        SplinePoint[] points = new SplinePoint[0];
        Vector3[] samples;
        double[] lengths;

        public int pointCount => points.Length;

        public SplinePoint[] GetPoints(Space space = Space.World) => points.Select(p => Convert(p, space, true)).ToArray();
        public SplinePoint GetPoint(int index, Space space = Space.World) => Convert(points[index], space, true);

        public void SetPoints(SplinePoint[] newPoints, Space space = Space.World)
        {
            points = newPoints.Select(p => Convert(p, space, false)).ToArray();
            Rebuild();
        }

        /// <summary>The curve is measured again on the next query.</summary>
        public void Rebuild() => samples = null;

        SplinePoint Convert(SplinePoint p, Space space, bool toWorld)
        {
            if (space == Space.Local) return p;
            Func<Vector3, Vector3> move = toWorld ? transform.TransformPoint : transform.InverseTransformPoint;
            p.position = move(p.position);
            p.tangent = move(p.tangent);
            p.tangent2 = move(p.tangent2);
            p.normal = (toWorld ? transform.rotation : Quaternion.Inverse(transform.rotation)) * p.normal;
            return p;
        }

        Vector3 WorldPosition(int index) => transform.TransformPoint(points[Math.Max(0, Math.Min(points.Length - 1, index))].position);

        /// <summary>Percent is the share of the curve's length from its start, as the game's scripts read it.</summary>
        public SplineResult Evaluate(double percent)
        {
            percent = Math.Max(0.0, Math.Min(1.0, percent));
            Measure();
            SplineResult result = EvaluateCurve(ParameterAt(percent * lengths[lengths.Length - 1]));
            result.percent = percent;
            return result;
        }

        /// <summary>The curve at parameter t: 0 at the first point, 1 at the last, even steps between points.</summary>
        SplineResult EvaluateCurve(double t)
        {
            var result = new SplineResult { direction = transform.forward };
            if (points.Length == 0) return result;
            t *= points.Length - 1;
            int i = Math.Max(0, Math.Min((int)t, points.Length - 2));
            float u = points.Length == 1 ? 0f : (float)(t - i);
            Vector3 p0 = WorldPosition(i - 1), p1 = WorldPosition(i), p2 = WorldPosition(i + 1), p3 = WorldPosition(i + 2);
            Vector3 b = p2 - p0, c = 2f * p0 - 5f * p1 + 4f * p2 - p3, d = 3f * p1 - p0 - 3f * p2 + p3;
            result.position = 0.5f * (2f * p1 + b * u + c * (u * u) + d * (u * u * u));
            Vector3 direction = (b + c * (2f * u) + d * (3f * u * u)).normalized;
            if (direction != Vector3.zero) result.direction = direction;
            SplinePoint from = points[i], to = points[Math.Min(i + 1, points.Length - 1)];
            result.color = Color.Lerp(from.color, to.color, u);
            result.size = Mathf.Lerp(from.size, to.size, u);
            return result;
        }

        /// <summary>Positions and running lengths at even steps of the parameter.</summary>
        void Measure()
        {
            if (samples != null) return;
            int count = Math.Max(1, (points.Length - 1) * SamplesPerSegment) + 1;
            samples = new Vector3[count];
            lengths = new double[count];
            for (int j = 0; j < count; j++)
            {
                samples[j] = EvaluateCurve(count == 1 ? 0.0 : (double)j / (count - 1)).position;
                if (j > 0) lengths[j] = lengths[j - 1] + Vector3.Distance(samples[j - 1], samples[j]);
            }
        }

        double ParameterAt(double length)
        {
            int last = samples.Length - 1;
            if (last == 0 || length <= 0) return 0.0;
            if (length >= lengths[last]) return 1.0;
            int j = Array.BinarySearch(lengths, length);
            if (j >= 0) return (double)j / last;
            j = ~j - 1;
            return (j + (length - lengths[j]) / (lengths[j + 1] - lengths[j])) / last;
        }

        double Length
        {
            get
            {
                Measure();
                return lengths[lengths.Length - 1];
            }
        }

        public float CalculateLength(double from = 0.0, double to = 1.0, double resolution = 1.0) =>
            (float)((Math.Max(0.0, Math.Min(1.0, to)) - Math.Max(0.0, Math.Min(1.0, from))) * Length);

        /// <summary>The percent that lies distance units from start along the curve, kept within 0..1.</summary>
        public double Travel(double start, float distance, Spline.Direction direction = Spline.Direction.Forward) =>
            Length > 0.0 ? Math.Max(0.0, Math.Min(1.0, start + distance * (int)direction / Length)) : 0.0;

        /// <summary>The percent of the place on the curve, between from and to, nearest to the point.</summary>
        public double Project(Vector3 point, int subdivide = 3, double from = 0.0, double to = 1.0)
        {
            double length = Length, best = from, bestDistance = double.MaxValue;
            for (int j = 0; j < samples.Length - 1; j++)
            {
                Vector3 a = samples[j], segment = samples[j + 1] - a;
                float f = segment.sqrMagnitude > 0f ? Mathf.Clamp01(Vector3.Dot(point - a, segment) / segment.sqrMagnitude) : 0f;
                double percent = (lengths[j] + f * (lengths[j + 1] - lengths[j])) / length;
                float distance = Vector3.Distance(point, a + segment * f);
                if (percent >= from && percent <= to && distance < bestDistance)
                {
                    bestDistance = distance;
                    best = percent;
                }
            }
            return best;
        }
    }

    /// <summary>What the follower and the positioner share: the spline and where on it their object stands.</summary>
    public class SplineUser : MonoBehaviour
    {
        public SplineComputer computer;
        SplineResult current;

        public SplineResult result => current;

        protected void Place(double percent)
        {
            current = computer.Evaluate(percent);
            transform.position = current.position;
            transform.rotation = Quaternion.LookRotation(current.direction);
        }
    }

    /// <summary>Moves its object along the spline at followSpeed units per second while enabled; stops at the end.</summary>
    public class SplineFollower : SplineUser
    {
        float speed;

        /// <summary>Units per second, never below zero.</summary>
        public float followSpeed { get => speed; set => speed = Mathf.Max(0f, value); }

        public SplineResult followResult => result;

        public void SetPercent(double percent, bool checkTriggers = false) => Place(percent);

        void Update()
        {
            if (computer != null && followSpeed != 0f)
                Place(computer.Travel(result.percent, followSpeed * Time.deltaTime, Spline.Direction.Forward));
        }
    }

    public class SplinePositioner : SplineUser
    {
        public enum Mode { Percent, Distance }

        public Mode mode;

        public void SetDistance(float distance, bool checkTriggers = false) => Place(computer.Travel(0.0, distance, Spline.Direction.Forward));
    }

    /// <summary>The road's mesh settings; no mesh is built.</summary>
    public class SplineMesh : MonoBehaviour
    {
        public bool autoUpdate = true;
        public double clipFrom, clipTo = 1.0;

        public void Rebuild(bool immediate = false) { }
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
