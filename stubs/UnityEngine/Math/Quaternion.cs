// Stand-in of the Unity engine: Quaternion (Euler angles in Unity's Z-X-Y order).
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public Vector3 eulerAngles
		{
			get { return ToEuler(this); }
			set { this = Euler(value); }
		}

		static Quaternion Normalize(Quaternion q)
		{
			float mag = (float)Math.Sqrt(Dot(q, q));
			if (mag < Mathf.Epsilon) return identity;
			return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
		}

		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			double mag = Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
			if (mag < 1E-06) return identity;
			double half = angle * (Math.PI / 180.0) * 0.5;
			double s = Math.Sin(half) / mag;
			return new Quaternion((float)(axis.x * s), (float)(axis.y * s), (float)(axis.z * s), (float)Math.Cos(half));
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			double d = Math.PI / 180.0 * 0.5;
			double sx = Math.Sin(x * d), cx = Math.Cos(x * d);
			double sy = Math.Sin(y * d), cy = Math.Cos(y * d);
			double sz = Math.Sin(z * d), cz = Math.Cos(z * d);
			// qY * qX * qZ: Z applied first, then X, then Y.
			return new Quaternion(
				(float)(cy * sx * cz + sy * cx * sz),
				(float)(sy * cx * cz - cy * sx * sz),
				(float)(cy * cx * sz - sy * sx * cz),
				(float)(cy * cx * cz + sy * sx * sz));
		}
		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		static Vector3 ToEuler(Quaternion q)
		{
			double qx = q.x, qy = q.y, qz = q.z, qw = q.w;
			double n = qx * qx + qy * qy + qz * qz + qw * qw;
			if (n < 1E-20) return Vector3.zero;
			double s = 2.0 / n;
			double m02 = s * (qx * qz + qw * qy);
			double m22 = 1.0 - s * (qx * qx + qy * qy);
			double m10 = s * (qx * qy + qw * qz);
			double m11 = 1.0 - s * (qx * qx + qz * qz);
			double m12 = s * (qy * qz - qw * qx);
			double m00 = 1.0 - s * (qy * qy + qz * qz);
			double m20 = s * (qx * qz - qw * qy);
			double cosX = Math.Sqrt(m10 * m10 + m11 * m11);
			double ex = Math.Atan2(-m12, cosX);
			double ey, ez;
			if (cosX > 1E-06)
			{
				ey = Math.Atan2(m02, m22);
				ez = Math.Atan2(m10, m11);
			}
			else
			{
				ey = Math.Atan2(-m20, m00);
				ez = 0.0;
			}
			return new Vector3(WrapDegrees(ex), WrapDegrees(ey), WrapDegrees(ez));
		}

		static float WrapDegrees(double radians)
		{
			double deg = radians * (180.0 / Math.PI);
			deg %= 360.0;
			if (deg < 0.0) deg += 360.0;
			float f = (float)(deg + 0.0);
			if (f >= 360f) f = 0f;
			return f;
		}

		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			// A near-zero forward gives identity here without any message, whereas Unity also logs
			// that the look rotation viewing vector is zero.
			if (forward.sqrMagnitude < 1E-12f) return identity;
			Vector3 fz = forward.normalized;
			Vector3 rx = Vector3.Cross(upwards, fz);
			if (rx.sqrMagnitude < 1E-12f) return FromToRotation(Vector3.forward, fz);
			rx = rx.normalized;
			Vector3 uy = Vector3.Cross(fz, rx);
			return FromBasis(rx, uy, fz);
		}

		// Rotation whose matrix has the columns right, up, forward.
		static Quaternion FromBasis(Vector3 c0, Vector3 c1, Vector3 c2)
		{
			double m00 = c0.x, m10 = c0.y, m20 = c0.z;
			double m01 = c1.x, m11 = c1.y, m21 = c1.z;
			double m02 = c2.x, m12 = c2.y, m22 = c2.z;
			double trace = m00 + m11 + m22;
			double qx, qy, qz, qw;
			if (trace > 0.0)
			{
				double s = Math.Sqrt(trace + 1.0) * 2.0;
				qw = 0.25 * s;
				qx = (m21 - m12) / s;
				qy = (m02 - m20) / s;
				qz = (m10 - m01) / s;
			}
			else if (m00 > m11 && m00 > m22)
			{
				double s = Math.Sqrt(1.0 + m00 - m11 - m22) * 2.0;
				qw = (m21 - m12) / s;
				qx = 0.25 * s;
				qy = (m01 + m10) / s;
				qz = (m02 + m20) / s;
			}
			else if (m11 > m22)
			{
				double s = Math.Sqrt(1.0 + m11 - m00 - m22) * 2.0;
				qw = (m02 - m20) / s;
				qx = (m01 + m10) / s;
				qy = 0.25 * s;
				qz = (m12 + m21) / s;
			}
			else
			{
				double s = Math.Sqrt(1.0 + m22 - m00 - m11) * 2.0;
				qw = (m10 - m01) / s;
				qx = (m02 + m20) / s;
				qy = (m12 + m21) / s;
				qz = 0.25 * s;
			}
			return Normalize(new Quaternion((float)qx, (float)qy, (float)qz, (float)qw));
		}

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			double fm = fromDirection.magnitude, tm = toDirection.magnitude;
			if (fm < 1E-06 || tm < 1E-06) return identity;
			Vector3 f = fromDirection / (float)fm;
			Vector3 t = toDirection / (float)tm;
			double dot = Vector3.Dot(f, t);
			if (dot < -0.999999)
			{
				Vector3 axis = Vector3.Cross(Vector3.right, f);
				if (axis.sqrMagnitude < 1E-06f) axis = Vector3.Cross(Vector3.up, f);
				return AngleAxis(180f, axis);
			}
			Vector3 c = Vector3.Cross(f, t);
			return Normalize(new Quaternion(c.x, c.y, c.z, (float)(1.0 + dot)));
		}

		public static Quaternion Inverse(Quaternion rotation)
		{
			float n = Dot(rotation, rotation);
			if (n < Mathf.Epsilon) return identity;
			return new Quaternion(-rotation.x / n, -rotation.y / n, -rotation.z / n, rotation.w / n);
		}

		public static float Angle(Quaternion a, Quaternion b)
		{
			float dot = Math.Min(Math.Abs(Dot(a, b)), 1f);
			return dot > 1f - 1E-06f ? 0f : (float)Math.Acos(dot) * 2f * Mathf.Rad2Deg;
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			if (Dot(a, b) < 0f) b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			float u = 1f - t;
			return Normalize(new Quaternion(a.x * u + b.x * t, a.y * u + b.y * t, a.z * u + b.z * t, a.w * u + b.w * t));
		}

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			a = Normalize(a);
			b = Normalize(b);
			double dot = Dot(a, b);
			if (dot < 0.0)
			{
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
				dot = -dot;
			}
			if (dot > 0.9995) return Lerp(a, b, t);
			double theta = Math.Acos(Math.Min(dot, 1.0));
			double sinTheta = Math.Sin(theta);
			double wa = Math.Sin((1.0 - t) * theta) / sinTheta;
			double wb = Math.Sin(t * theta) / sinTheta;
			return new Quaternion((float)(a.x * wa + b.x * wb), (float)(a.y * wa + b.y * wb), (float)(a.z * wa + b.z * wb), (float)(a.w * wa + b.w * wb));
		}

		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			float x2 = rotation.x * 2f, y2 = rotation.y * 2f, z2 = rotation.z * 2f;
			float xx = rotation.x * x2, yy = rotation.y * y2, zz = rotation.z * z2;
			float xy = rotation.x * y2, xz = rotation.x * z2, yz = rotation.y * z2;
			float wx = rotation.w * x2, wy = rotation.w * y2, wz = rotation.w * z2;
			return new Vector3(
				(1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z,
				(xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z,
				(xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z);
		}

		public override bool Equals(object other) { return other is Quaternion q && x == q.x && y == q.y && z == q.z && w == q.w; }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }
		public override string ToString() { return ToString("F5"); }
		public string ToString(string format)
		{
			IFormatProvider p = CultureInfo.InvariantCulture;
			return "(" + x.ToString(format, p) + ", " + y.ToString(format, p) + ", " + z.ToString(format, p) + ", " + w.ToString(format, p) + ")";
		}
	}
}
