// Stand-in of the Unity engine: Mesh (vertex arrays, real normals, bounds and combining), CombineInstance, MeshFilter.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		Vector3[] norms = new Vector3[0];
		Vector4[] tans = new Vector4[0];
		Vector2[] uv0 = new Vector2[0];
		Vector2[] uv1 = new Vector2[0];
		Color[] cols = new Color[0];
		int[][] subMeshes = { new int[0] };
		// The filter that made this mesh its own copy (MeshFilter.mesh).
		internal MeshFilter owner;

		public int vertexCount => verts.Length;
		public Bounds bounds { get; set; }

		public Vector3[] vertices
		{
			get => (Vector3[])verts.Clone();
			set
			{
				Vector3[] v = value ?? new Vector3[0];
				if (v.Length != verts.Length)
				{
					norms = Resize(norms, v.Length);
					tans = Resize(tans, v.Length);
					uv0 = Resize(uv0, v.Length);
					uv1 = Resize(uv1, v.Length);
					cols = Resize(cols, v.Length);
				}
				verts = (Vector3[])v.Clone();
			}
		}
		public Vector3[] normals { get => (Vector3[])norms.Clone(); set => norms = Channel(value, "normals") ?? norms; }
		public Vector4[] tangents { get => (Vector4[])tans.Clone(); set => tans = Channel(value, "tangents") ?? tans; }
		public Vector2[] uv { get => (Vector2[])uv0.Clone(); set => uv0 = Channel(value, "uv") ?? uv0; }
		public Vector2[] uv2 { get => (Vector2[])uv1.Clone(); set => uv1 = Channel(value, "uv2") ?? uv1; }
		public Color[] colors { get => (Color[])cols.Clone(); set => cols = Channel(value, "colors") ?? cols; }

		// All sub-meshes' triangles, one after another.
		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] s in subMeshes) all.AddRange(s);
				return all.ToArray();
			}
			set
			{
				if (!CheckIndices(value)) return;
				subMeshes = new int[][] { (int[])value.Clone() };
				RecalculateBounds();
			}
		}

		public int subMeshCount
		{
			get => subMeshes.Length;
			set
			{
				int[][] s = new int[Math.Max(value, 0)][];
				for (int i = 0; i < s.Length; i++) s[i] = i < subMeshes.Length ? subMeshes[i] : new int[0];
				subMeshes = s;
			}
		}

		public int[] GetTriangles(int submesh) => (int[])subMeshes[submesh].Clone();

		public void SetTriangles(int[] triangles, int submesh)
		{
			if (submesh < 0 || submesh >= subMeshes.Length) { Debug.LogError("Mesh.SetTriangles: submesh index out of range."); return; }
			if (!CheckIndices(triangles)) return;
			int[][] s = (int[][])subMeshes.Clone();
			s[submesh] = (int[])triangles.Clone();
			subMeshes = s;
			RecalculateBounds();
		}

		public void Clear() { Clear(true); }
		/// <summary>
		/// keepVertexLayout is ignored here, and every channel is emptied either way. In Unity it
		/// decides whether the vertex attribute layout survives the clear.
		/// </summary>
		public void Clear(bool keepVertexLayout)
		{
			verts = new Vector3[0]; norms = new Vector3[0]; tans = new Vector4[0];
			uv0 = new Vector2[0]; uv1 = new Vector2[0]; cols = new Color[0];
			subMeshes = new int[][] { new int[0] };
			bounds = new Bounds(Vector3.zero, Vector3.zero);
		}

		public void RecalculateBounds()
		{
			if (verts.Length == 0) { bounds = new Bounds(Vector3.zero, Vector3.zero); return; }
			Vector3 min = verts[0], max = verts[0];
			foreach (Vector3 v in verts) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		// Area-weighted vertex normals: each triangle adds its unnormalised face normal to its corners.
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[verts.Length];
			foreach (int[] s in subMeshes)
			{
				for (int i = 0; i + 2 < s.Length; i += 3)
				{
					Vector3 a = verts[s[i]], b = verts[s[i + 1]], c = verts[s[i + 2]];
					Vector3 f = Vector3.Cross(b - a, c - a);
					n[s[i]] += f; n[s[i + 1]] += f; n[s[i + 2]] += f;
				}
			}
			for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
			norms = n;
		}

		public void CombineMeshes(CombineInstance[] combine) { CombineMeshes(combine, true, true); }
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) { CombineMeshes(combine, mergeSubMeshes, true); }
		// Appends each instance's vertices (moved by its matrix when useMatrices) and offsets its triangles.
		public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
		{
			List<Vector3> v = new List<Vector3>(); List<Vector3> n = new List<Vector3>(); List<Vector4> t = new List<Vector4>();
			List<Vector2> u = new List<Vector2>(); List<Vector2> u2 = new List<Vector2>(); List<Color> c = new List<Color>();
			List<int[]> subs = new List<int[]>();
			bool anyN = false, anyT = false, anyU = false, anyU2 = false, anyC = false;
			foreach (CombineInstance ci in combine ?? new CombineInstance[0])
			{
				if (ci.mesh == null) continue;
				anyN |= ci.mesh.norms.Length > 0; anyT |= ci.mesh.tans.Length > 0; anyU |= ci.mesh.uv0.Length > 0;
				anyU2 |= ci.mesh.uv1.Length > 0; anyC |= ci.mesh.cols.Length > 0;
			}
			foreach (CombineInstance ci in combine ?? new CombineInstance[0])
			{
				Mesh m = ci.mesh;
				if (m == null) continue;
				int offset = v.Count, count = m.verts.Length;
				Matrix4x4 mx = useMatrices ? ci.transform : Matrix4x4.identity;
				for (int i = 0; i < count; i++)
				{
					v.Add(Point(mx, m.verts[i]));
					if (anyN) n.Add(i < m.norms.Length ? Normal(mx, m.norms[i]) : Vector3.zero);
					if (anyT)
					{
						Vector4 tg = i < m.tans.Length ? m.tans[i] : Vector4.zero;
						Vector3 d = Direction(mx, new Vector3(tg.x, tg.y, tg.z)).normalized;
						t.Add(new Vector4(d.x, d.y, d.z, tg.w));
					}
					if (anyU) u.Add(i < m.uv0.Length ? m.uv0[i] : Vector2.zero);
					if (anyU2) u2.Add(i < m.uv1.Length ? m.uv1[i] : Vector2.zero);
					if (anyC) c.Add(i < m.cols.Length ? m.cols[i] : Color.white);
				}
				IEnumerable<int[]> parts = ci.subMeshIndex >= 0 && ci.subMeshIndex < m.subMeshes.Length ? new[] { m.subMeshes[ci.subMeshIndex] } : new int[0][];
				foreach (int[] s in parts)
				{
					int[] moved = new int[s.Length];
					for (int i = 0; i < s.Length; i++) moved[i] = s[i] + offset;
					if (mergeSubMeshes && subs.Count > 0)
					{
						int[] merged = new int[subs[0].Length + moved.Length];
						subs[0].CopyTo(merged, 0); moved.CopyTo(merged, subs[0].Length);
						subs[0] = merged;
					}
					else subs.Add(moved);
				}
			}
			verts = v.ToArray(); norms = n.ToArray(); tans = t.ToArray(); uv0 = u.ToArray(); uv1 = u2.ToArray(); cols = c.ToArray();
			subMeshes = subs.Count > 0 ? subs.ToArray() : new int[][] { new int[0] };
			RecalculateBounds();
		}

		static Vector3 Point(Matrix4x4 m, Vector3 p) => new Vector3(
			m.m00 * p.x + m.m01 * p.y + m.m02 * p.z + m.m03,
			m.m10 * p.x + m.m11 * p.y + m.m12 * p.z + m.m13,
			m.m20 * p.x + m.m21 * p.y + m.m22 * p.z + m.m23);

		static Vector3 Direction(Matrix4x4 m, Vector3 p) => new Vector3(
			m.m00 * p.x + m.m01 * p.y + m.m02 * p.z,
			m.m10 * p.x + m.m11 * p.y + m.m12 * p.z,
			m.m20 * p.x + m.m21 * p.y + m.m22 * p.z);

		// Normals move by the inverse transpose of the 3x3 part (its cofactor matrix, signed by the determinant).
		static Vector3 Normal(Matrix4x4 m, Vector3 p)
		{
			float c00 = m.m11 * m.m22 - m.m12 * m.m21, c01 = m.m12 * m.m20 - m.m10 * m.m22, c02 = m.m10 * m.m21 - m.m11 * m.m20;
			float c10 = m.m02 * m.m21 - m.m01 * m.m22, c11 = m.m00 * m.m22 - m.m02 * m.m20, c12 = m.m01 * m.m20 - m.m00 * m.m21;
			float c20 = m.m01 * m.m12 - m.m02 * m.m11, c21 = m.m02 * m.m10 - m.m00 * m.m12, c22 = m.m00 * m.m11 - m.m01 * m.m10;
			float det = m.m00 * c00 + m.m01 * c01 + m.m02 * c02;
			Vector3 r = new Vector3(c00 * p.x + c01 * p.y + c02 * p.z, c10 * p.x + c11 * p.y + c12 * p.z, c20 * p.x + c21 * p.y + c22 * p.z);
			return (det < 0 ? -r : r).normalized;
		}

		bool CheckIndices(int[] tris)
		{
			if (tris == null) { Debug.LogError("Mesh: the triangles array is null."); return false; }
			if (tris.Length % 3 != 0) { Debug.LogError("Mesh: the number of triangle indices must be a multiple of 3."); return false; }
			foreach (int i in tris)
				if (i < 0 || i >= verts.Length) { Debug.LogError("Mesh: the triangles refer to out of bounds vertices."); return false; }
			return true;
		}

		T[] Channel<T>(T[] value, string what)
		{
			if (value == null || value.Length == 0) return new T[0];
			if (value.Length != verts.Length)
			{
				Debug.LogError("Mesh." + what + " is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
				return null;
			}
			return (T[])value.Clone();
		}

		static T[] Resize<T>(T[] a, int n)
		{
			if (a.Length == 0) return a;
			T[] r = new T[n];
			Array.Copy(a, r, Math.Min(n, a.Length));
			return r;
		}
	}

	/// <summary>
	/// This stub keeps only mesh, subMeshIndex and transform. Unity's CombineInstance also carries
	/// lightmap scale-offsets, which its CombineMeshes can apply to the second UV set; none of that
	/// happens here.
	/// </summary>
	public struct CombineInstance
	{
		public Mesh mesh { get; set; }
		public int subMeshIndex { get; set; }
		public Matrix4x4 transform { get; set; }
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		// Reading mesh gives the filter its own copy of the shared mesh on the first read (an empty one when none is set), as Unity does;
		// a mesh assigned through mesh is the filter's own.
		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null || sharedMesh.owner != this) sharedMesh = sharedMesh == null ? new Mesh() : Instantiate(sharedMesh);
				sharedMesh.owner = this;
				return sharedMesh;
			}
			set { sharedMesh = value; if (value != null) value.owner = this; }
		}
	}
}
