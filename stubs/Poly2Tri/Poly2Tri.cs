// Stands in for the Poly2Tri triangulation library, as PolygonBuilding calls it: a polygon from an
// ordered outline of points is cut into triangles that cover its area exactly. The cutting itself
// is handed on to the NuGet package Clipper2 (its Clipper.Triangulate). Each triangle's corners are
// the very PolygonPoint objects given to the Polygon where the places coincide.
using System;
using System.Collections.Generic;
using Clipper2Lib;

namespace Poly2Tri
{
    public class PolygonPoint
    {
        public readonly double X;
        public readonly double Y;

        public PolygonPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public float Xf
        {
            get { return (float)X; }
        }

        public float Yf
        {
            get { return (float)Y; }
        }

        public override string ToString()
        {
            return "[" + X + "," + Y + "]";
        }
    }

    /// <summary>
    /// One triangle of a triangulated polygon. Its Points go counter-clockwise (x right, y up), so
    /// PointCWFrom steps backwards through them.
    /// </summary>
    public class DelaunayTriangle
    {
        private readonly PolygonPoint[] m_Points;

        internal DelaunayTriangle(PolygonPoint a, PolygonPoint b, PolygonPoint c)
        {
            m_Points = new PolygonPoint[] { a, b, c };
        }

        public IReadOnlyList<PolygonPoint> Points
        {
            get { return m_Points; }
        }

        /// <summary>The corner that follows this one going clockwise.</summary>
        public PolygonPoint PointCWFrom(PolygonPoint point)
        {
            return m_Points[(IndexOf(point) + 2) % 3];
        }

        /// <summary>The corner that follows this one going counter-clockwise.</summary>
        public PolygonPoint PointCCWFrom(PolygonPoint point)
        {
            return m_Points[(IndexOf(point) + 1) % 3];
        }

        private int IndexOf(PolygonPoint point)
        {
            for (int i = 0; i < 3; i++)
            {
                if (m_Points[i] == point)
                {
                    return i;
                }
            }
            throw new ArgumentException("The point is not a corner of this triangle.", "point");
        }
    }

    /// <summary>A simple polygon: its outline in order (either way round). Triangles is filled by P2T.Triangulate.</summary>
    public class Polygon
    {
        private readonly List<PolygonPoint> m_Points;
        private readonly List<DelaunayTriangle> m_Triangles = new List<DelaunayTriangle>();

        public Polygon(IEnumerable<PolygonPoint> points)
        {
            if (points == null)
            {
                throw new ArgumentNullException("points");
            }
            m_Points = new List<PolygonPoint>(points);
            if (m_Points.Count < 3)
            {
                throw new ArgumentException("A polygon needs at least 3 points.", "points");
            }
        }

        public IList<PolygonPoint> Points
        {
            get { return m_Points; }
        }

        public IList<DelaunayTriangle> Triangles
        {
            get { return m_Triangles; }
        }

        internal void SetTriangles(List<DelaunayTriangle> triangles)
        {
            m_Triangles.Clear();
            m_Triangles.AddRange(triangles);
        }
    }

    public static class P2T
    {
        // Clipper2 works on whole numbers: the outline is scaled by a power of two so that its
        // largest coordinate is at most this (2^27), which keeps a float's 24 bits of precision and
        // leaves room in Clipper2's 64-bit sums.
        private const double TargetRange = 134217728;

        /// <summary>Cuts the polygon into triangles and stores them in polygon.Triangles.</summary>
        public static void Triangulate(Polygon polygon)
        {
            if (polygon == null)
            {
                throw new ArgumentNullException("polygon");
            }
            IList<PolygonPoint> points = polygon.Points;

            double largest = 0;
            foreach (PolygonPoint p in points)
            {
                largest = Math.Max(largest, Math.Max(Math.Abs(p.X), Math.Abs(p.Y)));
            }
            double scale = largest > 0 ? Math.Pow(2, Math.Floor(Math.Log2(TargetRange / largest))) : 1;

            // Where two outline points fall on the same place, the first one is used.
            Dictionary<Point64, PolygonPoint> byPlace = new Dictionary<Point64, PolygonPoint>();
            Path64 outline = new Path64(points.Count);
            foreach (PolygonPoint p in points)
            {
                Point64 place = new Point64((long)Math.Round(p.X * scale), (long)Math.Round(p.Y * scale));
                outline.Add(place);
                if (!byPlace.ContainsKey(place))
                {
                    byPlace.Add(place, p);
                }
            }

            Paths64 solution;
            TriangulateResult result = Clipper.Triangulate(new Paths64 { outline }, out solution, true);
            List<DelaunayTriangle> triangles = new List<DelaunayTriangle>();
            if (result != TriangulateResult.success || solution == null)
            {
                Console.WriteLine("P2T: the outline could not be triangulated (" + result + ")");
                polygon.SetTriangles(triangles);
                return;
            }

            foreach (Path64 path in solution)
            {
                if (path.Count != 3)
                {
                    continue;
                }
                // Twice the signed area: positive when the corners go counter-clockwise.
                double area2 = (double)(path[1].X - path[0].X) * (path[2].Y - path[0].Y)
                    - (double)(path[2].X - path[0].X) * (path[1].Y - path[0].Y);
                if (area2 == 0)
                {
                    continue;
                }
                PolygonPoint a = PointAt(path[0], byPlace, scale);
                PolygonPoint b = PointAt(path[1], byPlace, scale);
                PolygonPoint c = PointAt(path[2], byPlace, scale);
                triangles.Add(area2 > 0 ? new DelaunayTriangle(a, b, c) : new DelaunayTriangle(a, c, b));
            }
            polygon.SetTriangles(triangles);
        }

        private static PolygonPoint PointAt(Point64 place, Dictionary<Point64, PolygonPoint> byPlace, double scale)
        {
            PolygonPoint point;
            if (byPlace.TryGetValue(place, out point))
            {
                return point;
            }
            // A corner that is none of the outline's points (Clipper2 added it).
            point = new PolygonPoint(place.X / scale, place.Y / scale);
            byPlace.Add(place, point);
            return point;
        }
    }
}
