// Stands in for the helper MeshHelper.Subdivide, which splits a mesh's triangles into smaller
// ones. It does the real work here: with level n each edge is cut into n equal parts (at its
// midpoint for n = 2, and so on), so each triangle becomes n * n triangles facing the same way.
// New vertices are placed, and their UVs, normals and colours interpolated, from the triangle's
// corners; a vertex on an edge is made once and shared by the triangles on both sides of it.
using System.Collections.Generic;
using UnityEngine;

public static class MeshHelper
{
    /// <summary>
    /// Cuts every edge of the mesh into `level` equal parts and every triangle into level * level
    /// triangles. A level below 2 leaves the mesh as it is.
    /// </summary>
    public static void Subdivide(Mesh mesh, int level)
    {
        if (level < 2)
        {
            return;
        }
        new Subdivider(mesh).Run(level);
    }

    private class Subdivider
    {
        private readonly Mesh m_Mesh;
        private readonly Vector3[] m_Vertices;
        private readonly Vector2[] m_Uv;
        private readonly Vector3[] m_Normals;
        private readonly Color[] m_Colors;
        private readonly int[] m_Triangles;

        private readonly List<Vector3> m_NewVertices = new List<Vector3>();
        private readonly List<Vector2> m_NewUv = new List<Vector2>();
        private readonly List<Vector3> m_NewNormals = new List<Vector3>();
        private readonly List<Color> m_NewColors = new List<Color>();
        private readonly Dictionary<Key, int> m_Made = new Dictionary<Key, int>();

        public Subdivider(Mesh mesh)
        {
            m_Mesh = mesh;
            m_Vertices = mesh.vertices;
            m_Triangles = mesh.triangles;
            Vector2[] uv = mesh.uv;
            Vector3[] normals = mesh.normals;
            Color[] colors = mesh.colors;
            m_Uv = uv != null && uv.Length == m_Vertices.Length ? uv : null;
            m_Normals = normals != null && normals.Length == m_Vertices.Length ? normals : null;
            m_Colors = colors != null && colors.Length == m_Vertices.Length ? colors : null;
        }

        public void Run(int n)
        {
            // The old vertices keep their indices, so a mesh's unused vertices are kept too.
            for (int i = 0; i < m_Vertices.Length; i++)
            {
                m_NewVertices.Add(m_Vertices[i]);
                if (m_Uv != null)
                {
                    m_NewUv.Add(m_Uv[i]);
                }
                if (m_Normals != null)
                {
                    m_NewNormals.Add(m_Normals[i]);
                }
                if (m_Colors != null)
                {
                    m_NewColors.Add(m_Colors[i]);
                }
            }

            List<int> newTriangles = new List<int>(m_Triangles.Length * n * n);
            int[] row = new int[n + 1];
            int[] nextRow = new int[n + 1];
            for (int t = 0; t + 2 < m_Triangles.Length; t += 3)
            {
                int a = m_Triangles[t];
                int b = m_Triangles[t + 1];
                int c = m_Triangles[t + 2];
                // Point (i, j) lies i steps from a towards b and j steps from a towards c; in those
                // steps (0,0), (1,0), (0,1) turn the same way as a, b, c.
                for (int i = 0; i <= n; i++)
                {
                    row[i] = VertexAt(a, b, c, n - i, i, 0, n);
                }
                for (int j = 0; j < n; j++)
                {
                    for (int i = 0; i <= n - j - 1; i++)
                    {
                        nextRow[i] = VertexAt(a, b, c, n - i - j - 1, i, j + 1, n);
                    }
                    for (int i = 0; i < n - j; i++)
                    {
                        newTriangles.Add(row[i]);
                        newTriangles.Add(row[i + 1]);
                        newTriangles.Add(nextRow[i]);
                        if (i + 1 < n - j)
                        {
                            newTriangles.Add(row[i + 1]);
                            newTriangles.Add(nextRow[i + 1]);
                            newTriangles.Add(nextRow[i]);
                        }
                    }
                    int[] swap = row;
                    row = nextRow;
                    nextRow = swap;
                }
            }

            m_Mesh.Clear();
            m_Mesh.vertices = m_NewVertices.ToArray();
            if (m_Uv != null)
            {
                m_Mesh.uv = m_NewUv.ToArray();
            }
            if (m_Normals != null)
            {
                m_Mesh.normals = m_NewNormals.ToArray();
            }
            if (m_Colors != null)
            {
                m_Mesh.colors = m_NewColors.ToArray();
            }
            m_Mesh.triangles = newTriangles.ToArray();
        }

        /// <summary>
        /// The vertex at weights (wa, wb, wc) of the corners a, b, c, the weights adding up to n.
        /// A corner is its old vertex; any other point is made once and found again by the same
        /// corners and weights from the neighbouring triangle.
        /// </summary>
        private int VertexAt(int a, int b, int c, int wa, int wb, int wc, int n)
        {
            if (wa == n)
            {
                return a;
            }
            if (wb == n)
            {
                return b;
            }
            if (wc == n)
            {
                return c;
            }
            Key key = new Key(a, wa, b, wb, c, wc);
            int index;
            if (m_Made.TryGetValue(key, out index))
            {
                return index;
            }

            float fa = (float)wa / n;
            float fb = (float)wb / n;
            float fc = (float)wc / n;
            Vector3 va = m_Vertices[a];
            Vector3 vb = m_Vertices[b];
            Vector3 vc = m_Vertices[c];
            index = m_NewVertices.Count;
            m_NewVertices.Add(new Vector3(
                va.x * fa + vb.x * fb + vc.x * fc,
                va.y * fa + vb.y * fb + vc.y * fc,
                va.z * fa + vb.z * fb + vc.z * fc));
            if (m_Uv != null)
            {
                Vector2 ua = m_Uv[a];
                Vector2 ub = m_Uv[b];
                Vector2 uc = m_Uv[c];
                m_NewUv.Add(new Vector2(
                    ua.x * fa + ub.x * fb + uc.x * fc,
                    ua.y * fa + ub.y * fb + uc.y * fc));
            }
            if (m_Normals != null)
            {
                Vector3 na = m_Normals[a];
                Vector3 nb = m_Normals[b];
                Vector3 nc = m_Normals[c];
                float x = na.x * fa + nb.x * fb + nc.x * fc;
                float y = na.y * fa + nb.y * fb + nc.y * fc;
                float z = na.z * fa + nb.z * fb + nc.z * fc;
                float length = (float)System.Math.Sqrt(x * x + y * y + z * z);
                m_NewNormals.Add(length > 0 ? new Vector3(x / length, y / length, z / length) : new Vector3(x, y, z));
            }
            if (m_Colors != null)
            {
                Color ca = m_Colors[a];
                Color cb = m_Colors[b];
                Color cc = m_Colors[c];
                m_NewColors.Add(new Color(
                    ca.r * fa + cb.r * fb + cc.r * fc,
                    ca.g * fa + cb.g * fb + cc.g * fc,
                    ca.b * fa + cb.b * fb + cc.b * fc,
                    ca.a * fa + cb.a * fb + cc.a * fc));
            }
            m_Made.Add(key, index);
            return index;
        }
    }

    /// <summary>A made vertex's corners and weights, in the order of the corners' indices.</summary>
    private struct Key : System.IEquatable<Key>
    {
        private readonly int m_I0, m_W0, m_I1, m_W1, m_I2, m_W2;

        public Key(int a, int wa, int b, int wb, int c, int wc)
        {
            // Corners with weight 0 drop out (index -1), so an edge point has the same key from
            // both triangles that share the edge.
            if (wa == 0) { a = -1; }
            if (wb == 0) { b = -1; }
            if (wc == 0) { c = -1; }
            Sort(ref a, ref wa, ref b, ref wb);
            Sort(ref b, ref wb, ref c, ref wc);
            Sort(ref a, ref wa, ref b, ref wb);
            m_I0 = a; m_W0 = wa;
            m_I1 = b; m_W1 = wb;
            m_I2 = c; m_W2 = wc;
        }

        private static void Sort(ref int i, ref int w, ref int j, ref int v)
        {
            if (i > j || (i == j && w > v))
            {
                int ti = i; i = j; j = ti;
                int tw = w; w = v; v = tw;
            }
        }

        public bool Equals(Key other)
        {
            return m_I0 == other.m_I0 && m_W0 == other.m_W0 && m_I1 == other.m_I1
                && m_W1 == other.m_W1 && m_I2 == other.m_I2 && m_W2 == other.m_W2;
        }

        public override bool Equals(object obj)
        {
            return obj is Key && Equals((Key)obj);
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(m_I0, m_W0, m_I1, m_W1, m_I2, m_W2);
        }
    }
}
