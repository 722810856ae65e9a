// Stand-in for the Unity engine's Matrix4x4: a column-major 4x4 transformation matrix with the
// engine's documented members (TRS, exact general inverse, point and vector transforms).
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Matrix4x4 : IEquatable<Matrix4x4>, IFormattable
    {
        // Fields named m<row><column>, laid out column by column as the engine does.
        public float m00, m10, m20, m30;
        public float m01, m11, m21, m31;
        public float m02, m12, m22, m32;
        public float m03, m13, m23, m33;

        public Matrix4x4(Vector4 column0, Vector4 column1, Vector4 column2, Vector4 column3)
        {
            m00 = column0.x; m10 = column0.y; m20 = column0.z; m30 = column0.w;
            m01 = column1.x; m11 = column1.y; m21 = column1.z; m31 = column1.w;
            m02 = column2.x; m12 = column2.y; m22 = column2.z; m32 = column2.w;
            m03 = column3.x; m13 = column3.y; m23 = column3.z; m33 = column3.w;
        }

        public float this[int row, int column]
        {
            get { return this[row + column * 4]; }
            set { this[row + column * 4] = value; }
        }

        // Index = row + column * 4.
        public float this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return m00; case 1: return m10; case 2: return m20; case 3: return m30;
                    case 4: return m01; case 5: return m11; case 6: return m21; case 7: return m31;
                    case 8: return m02; case 9: return m12; case 10: return m22; case 11: return m32;
                    case 12: return m03; case 13: return m13; case 14: return m23; case 15: return m33;
                    default: throw new IndexOutOfRangeException("Invalid matrix index!");
                }
            }
            set
            {
                switch (index)
                {
                    case 0: m00 = value; break; case 1: m10 = value; break; case 2: m20 = value; break; case 3: m30 = value; break;
                    case 4: m01 = value; break; case 5: m11 = value; break; case 6: m21 = value; break; case 7: m31 = value; break;
                    case 8: m02 = value; break; case 9: m12 = value; break; case 10: m22 = value; break; case 11: m32 = value; break;
                    case 12: m03 = value; break; case 13: m13 = value; break; case 14: m23 = value; break; case 15: m33 = value; break;
                    default: throw new IndexOutOfRangeException("Invalid matrix index!");
                }
            }
        }

        public static Matrix4x4 zero { get { return new Matrix4x4(); } }

        public static Matrix4x4 identity
        {
            get
            {
                return new Matrix4x4(new Vector4(1f, 0f, 0f, 0f), new Vector4(0f, 1f, 0f, 0f),
                    new Vector4(0f, 0f, 1f, 0f), new Vector4(0f, 0f, 0f, 1f));
            }
        }

        public bool isIdentity { get { return Equals(identity); } }

        public Vector4 GetColumn(int index)
        {
            return new Vector4(this[0, index], this[1, index], this[2, index], this[3, index]);
        }

        public Vector4 GetRow(int index)
        {
            return new Vector4(this[index, 0], this[index, 1], this[index, 2], this[index, 3]);
        }

        public void SetColumn(int index, Vector4 column)
        {
            this[0, index] = column.x; this[1, index] = column.y; this[2, index] = column.z; this[3, index] = column.w;
        }

        public void SetRow(int index, Vector4 row)
        {
            this[index, 0] = row.x; this[index, 1] = row.y; this[index, 2] = row.z; this[index, 3] = row.w;
        }

        public Vector3 GetPosition() { return new Vector3(m03, m13, m23); }

        public static Matrix4x4 Translate(Vector3 vector)
        {
            Matrix4x4 m = identity;
            m.m03 = vector.x; m.m13 = vector.y; m.m23 = vector.z;
            return m;
        }

        public static Matrix4x4 Scale(Vector3 vector)
        {
            Matrix4x4 m = identity;
            m.m00 = vector.x; m.m11 = vector.y; m.m22 = vector.z;
            return m;
        }

        public static Matrix4x4 Rotate(Quaternion q) { return TRS(Vector3.zero, q, Vector3.one); }

        // Translation, rotation and scale: MultiplyPoint(v) = pos + q * Scale(s, v).
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            double x = q.x, y = q.y, z = q.z, w = q.w;
            double n = x * x + y * y + z * z + w * w;
            double k = n > 0 ? 2.0 / n : 0.0;
            double xx = x * x * k, yy = y * y * k, zz = z * z * k;
            double xy = x * y * k, xz = x * z * k, yz = y * z * k;
            double wx = w * x * k, wy = w * y * k, wz = w * z * k;
            Matrix4x4 m;
            m.m00 = (float)((1 - (yy + zz)) * s.x); m.m01 = (float)((xy - wz) * s.y); m.m02 = (float)((xz + wy) * s.z); m.m03 = pos.x;
            m.m10 = (float)((xy + wz) * s.x); m.m11 = (float)((1 - (xx + zz)) * s.y); m.m12 = (float)((yz - wx) * s.z); m.m13 = pos.y;
            m.m20 = (float)((xz - wy) * s.x); m.m21 = (float)((yz + wx) * s.y); m.m22 = (float)((1 - (xx + yy)) * s.z); m.m23 = pos.z;
            m.m30 = 0f; m.m31 = 0f; m.m32 = 0f; m.m33 = 1f;
            return m;
        }

        public void SetTRS(Vector3 pos, Quaternion q, Vector3 s) { this = TRS(pos, q, s); }

        public static Matrix4x4 Ortho(float left, float right, float bottom, float top, float zNear, float zFar)
        {
            Matrix4x4 m = identity;
            m.m00 = 2f / (right - left);
            m.m11 = 2f / (top - bottom);
            m.m22 = -2f / (zFar - zNear);
            m.m03 = -(right + left) / (right - left);
            m.m13 = -(top + bottom) / (top - bottom);
            m.m23 = -(zFar + zNear) / (zFar - zNear);
            return m;
        }

        public static Matrix4x4 Perspective(float fov, float aspect, float zNear, float zFar)
        {
            float f = 1f / (float)Math.Tan(fov * Mathf.Deg2Rad * 0.5f);
            Matrix4x4 m = zero;
            m.m00 = f / aspect;
            m.m11 = f;
            m.m22 = (zFar + zNear) / (zNear - zFar);
            m.m23 = 2f * zFar * zNear / (zNear - zFar);
            m.m32 = -1f;
            return m;
        }

        public Matrix4x4 transpose
        {
            get
            {
                Matrix4x4 t;
                t.m00 = m00; t.m01 = m10; t.m02 = m20; t.m03 = m30;
                t.m10 = m01; t.m11 = m11; t.m12 = m21; t.m13 = m31;
                t.m20 = m02; t.m21 = m12; t.m22 = m22; t.m23 = m32;
                t.m30 = m03; t.m31 = m13; t.m32 = m23; t.m33 = m33;
                return t;
            }
        }

        public static Matrix4x4 Transpose(Matrix4x4 m) { return m.transpose; }

        public float determinant
        {
            get
            {
                double[] a = ToArray(this);
                return (float)Determinant(a);
            }
        }

        public static float Determinant(Matrix4x4 m) { return m.determinant; }

        // General inverse by cofactors (in double precision); a singular matrix gives the zero matrix.
        public Matrix4x4 inverse
        {
            get
            {
                double[] a = ToArray(this); // a[row * 4 + column]
                double[] c = new double[16];
                for (int r = 0; r < 4; r++)
                {
                    for (int col = 0; col < 4; col++)
                    {
                        double minor = Minor3(a, r, col);
                        c[r * 4 + col] = ((r + col) & 1) == 0 ? minor : -minor;
                    }
                }
                double det = a[0] * c[0] + a[1] * c[1] + a[2] * c[2] + a[3] * c[3];
                if (det == 0.0 || double.IsNaN(det)) return zero;
                Matrix4x4 inv = new Matrix4x4();
                // inverse = adjugate / det, adjugate = transpose of cofactors.
                for (int r = 0; r < 4; r++)
                    for (int col = 0; col < 4; col++)
                        inv[r, col] = (float)(c[col * 4 + r] / det);
                return inv;
            }
        }

        public static Matrix4x4 Inverse(Matrix4x4 m) { return m.inverse; }

        private static double[] ToArray(Matrix4x4 m)
        {
            double[] a = new double[16];
            for (int r = 0; r < 4; r++)
                for (int col = 0; col < 4; col++)
                    a[r * 4 + col] = m[r, col];
            return a;
        }

        private static double Minor3(double[] a, int skipRow, int skipCol)
        {
            double[] s = new double[9];
            int i = 0;
            for (int r = 0; r < 4; r++)
            {
                if (r == skipRow) continue;
                for (int col = 0; col < 4; col++)
                {
                    if (col == skipCol) continue;
                    s[i++] = a[r * 4 + col];
                }
            }
            return s[0] * (s[4] * s[8] - s[5] * s[7])
                - s[1] * (s[3] * s[8] - s[5] * s[6])
                + s[2] * (s[3] * s[7] - s[4] * s[6]);
        }

        private static double Determinant(double[] a)
        {
            double det = 0;
            for (int col = 0; col < 4; col++)
            {
                double minor = Minor3(a, 0, col);
                det += ((col & 1) == 0 ? 1 : -1) * a[col] * minor;
            }
            return det;
        }

        // Scale of the upper 3x3 part: the lengths of its columns, x negated when it mirrors.
        public Vector3 lossyScale
        {
            get
            {
                Vector3 c0 = new Vector3(m00, m10, m20), c1 = new Vector3(m01, m11, m21), c2 = new Vector3(m02, m12, m22);
                float sx = c0.magnitude;
                if (Vector3.Dot(Vector3.Cross(c0, c1), c2) < 0f) sx = -sx;
                return new Vector3(sx, c1.magnitude, c2.magnitude);
            }
        }

        // Rotation of the upper 3x3 part once its scale (see lossyScale) is taken out.
        public Quaternion rotation
        {
            get
            {
                Vector3 s = lossyScale;
                if (s.x == 0f || s.y == 0f || s.z == 0f) return Quaternion.identity;
                Vector3 c0 = new Vector3(m00, m10, m20) / s.x;
                Vector3 c1 = new Vector3(m01, m11, m21) / s.y;
                Vector3 c2 = new Vector3(m02, m12, m22) / s.z;
                return Quaternion.FromAxes(c0, c1, c2);
            }
        }

        public bool ValidTRS()
        {
            Vector3 s = lossyScale;
            return m30 == 0f && m31 == 0f && m32 == 0f && m33 == 1f && s.x != 0f && s.y != 0f && s.z != 0f;
        }

        // Full transform of a point, with the projective divide.
        public Vector3 MultiplyPoint(Vector3 point)
        {
            float x = m00 * point.x + m01 * point.y + m02 * point.z + m03;
            float y = m10 * point.x + m11 * point.y + m12 * point.z + m13;
            float z = m20 * point.x + m21 * point.y + m22 * point.z + m23;
            float w = m30 * point.x + m31 * point.y + m32 * point.z + m33;
            w = 1f / w;
            return new Vector3(x * w, y * w, z * w);
        }

        // Affine transform of a point (the bottom row is ignored).
        public Vector3 MultiplyPoint3x4(Vector3 point)
        {
            return new Vector3(
                m00 * point.x + m01 * point.y + m02 * point.z + m03,
                m10 * point.x + m11 * point.y + m12 * point.z + m13,
                m20 * point.x + m21 * point.y + m22 * point.z + m23);
        }

        // Transform of a direction (no translation).
        public Vector3 MultiplyVector(Vector3 vector)
        {
            return new Vector3(
                m00 * vector.x + m01 * vector.y + m02 * vector.z,
                m10 * vector.x + m11 * vector.y + m12 * vector.z,
                m20 * vector.x + m21 * vector.y + m22 * vector.z);
        }

        public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs)
        {
            // Written out on the fields (the indexers made every transform query slow).
            Matrix4x4 a = lhs, b = rhs, r;
            r.m00 = Dot(a.m00, a.m01, a.m02, a.m03, b.m00, b.m10, b.m20, b.m30); r.m01 = Dot(a.m00, a.m01, a.m02, a.m03, b.m01, b.m11, b.m21, b.m31);
            r.m02 = Dot(a.m00, a.m01, a.m02, a.m03, b.m02, b.m12, b.m22, b.m32); r.m03 = Dot(a.m00, a.m01, a.m02, a.m03, b.m03, b.m13, b.m23, b.m33);
            r.m10 = Dot(a.m10, a.m11, a.m12, a.m13, b.m00, b.m10, b.m20, b.m30); r.m11 = Dot(a.m10, a.m11, a.m12, a.m13, b.m01, b.m11, b.m21, b.m31);
            r.m12 = Dot(a.m10, a.m11, a.m12, a.m13, b.m02, b.m12, b.m22, b.m32); r.m13 = Dot(a.m10, a.m11, a.m12, a.m13, b.m03, b.m13, b.m23, b.m33);
            r.m20 = Dot(a.m20, a.m21, a.m22, a.m23, b.m00, b.m10, b.m20, b.m30); r.m21 = Dot(a.m20, a.m21, a.m22, a.m23, b.m01, b.m11, b.m21, b.m31);
            r.m22 = Dot(a.m20, a.m21, a.m22, a.m23, b.m02, b.m12, b.m22, b.m32); r.m23 = Dot(a.m20, a.m21, a.m22, a.m23, b.m03, b.m13, b.m23, b.m33);
            r.m30 = Dot(a.m30, a.m31, a.m32, a.m33, b.m00, b.m10, b.m20, b.m30); r.m31 = Dot(a.m30, a.m31, a.m32, a.m33, b.m01, b.m11, b.m21, b.m31);
            r.m32 = Dot(a.m30, a.m31, a.m32, a.m33, b.m02, b.m12, b.m22, b.m32); r.m33 = Dot(a.m30, a.m31, a.m32, a.m33, b.m03, b.m13, b.m23, b.m33);
            return r;
        }

        static float Dot(double a0, double a1, double a2, double a3, double b0, double b1, double b2, double b3)
        {
            return (float)(a0 * b0 + a1 * b1 + a2 * b2 + a3 * b3);
        }

        public static Vector4 operator *(Matrix4x4 lhs, Vector4 vector)
        {
            return new Vector4(
                lhs.m00 * vector.x + lhs.m01 * vector.y + lhs.m02 * vector.z + lhs.m03 * vector.w,
                lhs.m10 * vector.x + lhs.m11 * vector.y + lhs.m12 * vector.z + lhs.m13 * vector.w,
                lhs.m20 * vector.x + lhs.m21 * vector.y + lhs.m22 * vector.z + lhs.m23 * vector.w,
                lhs.m30 * vector.x + lhs.m31 * vector.y + lhs.m32 * vector.z + lhs.m33 * vector.w);
        }

        public static bool operator ==(Matrix4x4 lhs, Matrix4x4 rhs)
        {
            return lhs.GetColumn(0) == rhs.GetColumn(0) && lhs.GetColumn(1) == rhs.GetColumn(1)
                && lhs.GetColumn(2) == rhs.GetColumn(2) && lhs.GetColumn(3) == rhs.GetColumn(3);
        }

        public static bool operator !=(Matrix4x4 lhs, Matrix4x4 rhs) { return !(lhs == rhs); }

        public bool Equals(Matrix4x4 other)
        {
            return GetColumn(0).Equals(other.GetColumn(0)) && GetColumn(1).Equals(other.GetColumn(1))
                && GetColumn(2).Equals(other.GetColumn(2)) && GetColumn(3).Equals(other.GetColumn(3));
        }

        public override bool Equals(object other) { return other is Matrix4x4 m && Equals(m); }

        public override int GetHashCode()
        {
            return GetColumn(0).GetHashCode() ^ (GetColumn(1).GetHashCode() << 2) ^ (GetColumn(2).GetHashCode() >> 2) ^ (GetColumn(3).GetHashCode() >> 1);
        }

        public override string ToString() { return ToString(null, null); }
        public string ToString(string format) { return ToString(format, null); }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            if (string.IsNullOrEmpty(format)) format = "F5";
            if (formatProvider == null) formatProvider = CultureInfo.InvariantCulture.NumberFormat;
            string s = "";
            for (int r = 0; r < 4; r++)
            {
                s += this[r, 0].ToString(format, formatProvider) + "\t" + this[r, 1].ToString(format, formatProvider) + "\t"
                    + this[r, 2].ToString(format, formatProvider) + "\t" + this[r, 3].ToString(format, formatProvider) + "\n";
            }
            return s;
        }
    }
}
