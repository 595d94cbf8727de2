// Stand-in of the Unity engine: Matrix4x4 (column vectors, m<row><column>).
using System;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	public struct Matrix4x4
	{
		public float m00, m10, m20, m30;
		public float m01, m11, m21, m31;
		public float m02, m12, m22, m32;
		public float m03, m13, m23, m33;

		public float this[int row, int column]
		{
			get { return this[row + column * 4]; }
			set { this[row + column * 4] = value; }
		}

		public float this[int index]
		{
			get
			{
				switch (index)
				{
					case 0: return m00;
					case 1: return m10;
					case 2: return m20;
					case 3: return m30;
					case 4: return m01;
					case 5: return m11;
					case 6: return m21;
					case 7: return m31;
					case 8: return m02;
					case 9: return m12;
					case 10: return m22;
					case 11: return m32;
					case 12: return m03;
					case 13: return m13;
					case 14: return m23;
					case 15: return m33;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
			set
			{
				switch (index)
				{
					case 0: m00 = value; break;
					case 1: m10 = value; break;
					case 2: m20 = value; break;
					case 3: m30 = value; break;
					case 4: m01 = value; break;
					case 5: m11 = value; break;
					case 6: m21 = value; break;
					case 7: m31 = value; break;
					case 8: m02 = value; break;
					case 9: m12 = value; break;
					case 10: m22 = value; break;
					case 11: m32 = value; break;
					case 12: m03 = value; break;
					case 13: m13 = value; break;
					case 14: m23 = value; break;
					case 15: m33 = value; break;
					default: throw new IndexOutOfRangeException("Invalid matrix index!");
				}
			}
		}

		public static Matrix4x4 identity
		{
			get
			{
				Matrix4x4 m = new Matrix4x4();
				m.m00 = 1f; m.m11 = 1f; m.m22 = 1f; m.m33 = 1f;
				return m;
			}
		}

		public Matrix4x4 inverse { get { return Inverse(this); } }

		public Vector3 MultiplyPoint(Vector3 point)
		{
			float px = m00 * point.x + m01 * point.y + m02 * point.z + m03;
			float py = m10 * point.x + m11 * point.y + m12 * point.z + m13;
			float pz = m20 * point.x + m21 * point.y + m22 * point.z + m23;
			float pw = m30 * point.x + m31 * point.y + m32 * point.z + m33;
			pw = 1f / pw;
			return new Vector3(px * pw, py * pw, pz * pw);
		}
		public Vector3 MultiplyPoint3x4(Vector3 point)
		{
			return new Vector3(
				m00 * point.x + m01 * point.y + m02 * point.z + m03,
				m10 * point.x + m11 * point.y + m12 * point.z + m13,
				m20 * point.x + m21 * point.y + m22 * point.z + m23);
		}
		public Vector3 MultiplyVector(Vector3 vector)
		{
			return new Vector3(
				m00 * vector.x + m01 * vector.y + m02 * vector.z,
				m10 * vector.x + m11 * vector.y + m12 * vector.z,
				m20 * vector.x + m21 * vector.y + m22 * vector.z);
		}

		static Matrix4x4 Rotate(Quaternion q)
		{
			Vector3 c0 = q * Vector3.right, c1 = q * Vector3.up, c2 = q * Vector3.forward;
			Matrix4x4 m = identity;
			m.m00 = c0.x; m.m10 = c0.y; m.m20 = c0.z;
			m.m01 = c1.x; m.m11 = c1.y; m.m21 = c1.z;
			m.m02 = c2.x; m.m12 = c2.y; m.m22 = c2.z;
			return m;
		}
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Matrix4x4 m = Rotate(q);
			m.m00 *= s.x; m.m10 *= s.x; m.m20 *= s.x;
			m.m01 *= s.y; m.m11 *= s.y; m.m21 *= s.y;
			m.m02 *= s.z; m.m12 *= s.z; m.m22 *= s.z;
			m.m03 = pos.x; m.m13 = pos.y; m.m23 = pos.z;
			return m;
		}

		static Matrix4x4 Inverse(Matrix4x4 m)
		{
			// Gauss-Jordan with partial pivoting on [m | identity].
			double[,] w = new double[4, 8];
			for (int r = 0; r < 4; r++)
			{
				for (int c = 0; c < 4; c++) w[r, c] = m[r, c];
				w[r, 4 + r] = 1.0;
			}
			for (int c = 0; c < 4; c++)
			{
				int pivot = c;
				for (int r = c + 1; r < 4; r++) if (Math.Abs(w[r, c]) > Math.Abs(w[pivot, c])) pivot = r;
				if (Math.Abs(w[pivot, c]) < 1E-30) return new Matrix4x4();
				if (pivot != c)
					for (int k = 0; k < 8; k++) { double t = w[c, k]; w[c, k] = w[pivot, k]; w[pivot, k] = t; }
				double p = w[c, c];
				for (int k = 0; k < 8; k++) w[c, k] /= p;
				for (int r = 0; r < 4; r++)
				{
					if (r == c) continue;
					double f = w[r, c];
					if (f == 0.0) continue;
					for (int k = 0; k < 8; k++) w[r, k] -= f * w[c, k];
				}
			}
			Matrix4x4 res = new Matrix4x4();
			for (int r = 0; r < 4; r++)
				for (int c = 0; c < 4; c++)
					res[r, c] = (float)w[r, 4 + c];
			return res;
		}

		public static Matrix4x4 operator *(Matrix4x4 lhs, Matrix4x4 rhs)
		{
			Matrix4x4 r = new Matrix4x4();
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
					r[i, j] = lhs[i, 0] * rhs[0, j] + lhs[i, 1] * rhs[1, j] + lhs[i, 2] * rhs[2, j] + lhs[i, 3] * rhs[3, j];
			return r;
		}

		public override bool Equals(object other)
		{
			if (!(other is Matrix4x4 m)) return false;
			for (int i = 0; i < 16; i++) if (!this[i].Equals(m[i])) return false;
			return true;
		}
		/// <summary>
		/// Folds the sixteen entries in index order with a multiplier of 31, so the hash values
		/// differ from Unity, which combines the hashes of the four columns with xor and shifts.
		/// </summary>
		public override int GetHashCode()
		{
			int h = 0;
			for (int i = 0; i < 16; i++) h = h * 31 + this[i].GetHashCode();
			return h;
		}
		public override string ToString() { return ToString("F5"); }
		public string ToString(string format)
		{
			IFormatProvider p = CultureInfo.InvariantCulture;
			StringBuilder sb = new StringBuilder();
			for (int r = 0; r < 4; r++)
				sb.Append(this[r, 0].ToString(format, p)).Append('\t').Append(this[r, 1].ToString(format, p)).Append('\t')
					.Append(this[r, 2].ToString(format, p)).Append('\t').Append(this[r, 3].ToString(format, p)).Append('\n');
			return sb.ToString();
		}
	}
}
