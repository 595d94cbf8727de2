// Small replacement of outside code: mesh normals smoothed only across faces within a crease angle, with vertices split at sharper creases.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NormalSolver
{
	public static void RecalculateNormals(Mesh mesh, float angle)
	{
		Vector3[] vertices = mesh.vertices;
		int[] triangles = mesh.triangles;
		if (vertices == null || triangles == null)
		{
			return;
		}
		int vertexCount = vertices.Length;
		int triangleCount = triangles.Length / 3;
		float cosAngle = (float)Math.Cos(angle * Math.PI / 180.0);

		// Face normals: raw cross products (their length weighs by area) and unit ones for the angle test.
		Vector3[] faceRaw = new Vector3[triangleCount];
		Vector3[] faceUnit = new Vector3[triangleCount];
		for (int t = 0; t < triangleCount; t++)
		{
			Vector3 a = vertices[triangles[t * 3]];
			Vector3 b = vertices[triangles[t * 3 + 1]];
			Vector3 c = vertices[triangles[t * 3 + 2]];
			Vector3 n = Vector3.Cross(b - a, c - a);
			faceRaw[t] = n;
			float length = n.magnitude;
			faceUnit[t] = length > 0f ? n / length : Vector3.zero;
		}

		// Corners (3 per triangle) grouped by the position of their vertex, so faces meeting at a point find each other
		// even when the mesh already holds separate vertices there.
		Dictionary<(float, float, float), List<int>> cornersAt = new Dictionary<(float, float, float), List<int>>();
		for (int corner = 0; corner < triangleCount * 3; corner++)
		{
			Vector3 p = vertices[triangles[corner]];
			// Adding 0 turns -0 into 0, so both land on the same key.
			(float, float, float) key = (p.x + 0f, p.y + 0f, p.z + 0f);
			List<int> list;
			if (!cornersAt.TryGetValue(key, out list))
			{
				list = new List<int>();
				cornersAt[key] = list;
			}
			list.Add(corner);
		}

		// Each corner's normal: the sum of the faces at its point that are within the angle of its own face
		// (a degenerate face, without a direction of its own, takes all of them).
		Vector3[] cornerNormals = new Vector3[triangleCount * 3];
		foreach (List<int> corners in cornersAt.Values)
		{
			for (int i = 0; i < corners.Count; i++)
			{
				int face = corners[i] / 3;
				bool degenerate = faceUnit[face] == Vector3.zero;
				Vector3 sum = Vector3.zero;
				for (int j = 0; j < corners.Count; j++)
				{
					int other = corners[j] / 3;
					if (degenerate || other == face || Vector3.Dot(faceUnit[face], faceUnit[other]) >= cosAngle)
					{
						sum += faceRaw[other];
					}
				}
				float length = sum.magnitude;
				cornerNormals[corners[i]] = length > 0f ? sum / length : faceUnit[face];
			}
		}

		// A vertex whose corners got different normals is split: one copy per distinct normal.
		List<int> sourceOf = new List<int>();
		for (int v = 0; v < vertexCount; v++)
		{
			sourceOf.Add(v);
		}
		List<Vector3> normals = new List<Vector3>(new Vector3[vertexCount]);
		bool[] assigned = new bool[vertexCount];
		Dictionary<int, List<int>> copies = new Dictionary<int, List<int>>();
		int[] newTriangles = new int[triangles.Length];
		for (int corner = 0; corner < triangleCount * 3; corner++)
		{
			int v = triangles[corner];
			Vector3 n = cornerNormals[corner];
			if (!assigned[v])
			{
				assigned[v] = true;
				normals[v] = n;
				newTriangles[corner] = v;
				continue;
			}
			if (SameDirection(normals[v], n))
			{
				newTriangles[corner] = v;
				continue;
			}
			List<int> list;
			if (!copies.TryGetValue(v, out list))
			{
				list = new List<int>();
				copies[v] = list;
			}
			int found = -1;
			foreach (int copy in list)
			{
				if (SameDirection(normals[copy], n))
				{
					found = copy;
					break;
				}
			}
			if (found < 0)
			{
				found = sourceOf.Count;
				sourceOf.Add(v);
				normals.Add(n);
				list.Add(found);
			}
			newTriangles[corner] = found;
		}
		for (int i = triangleCount * 3; i < triangles.Length; i++)
		{
			newTriangles[i] = triangles[i];
		}

		if (sourceOf.Count > vertexCount)
		{
			Vector2[] uv = mesh.uv;
			Vector2[] uv2 = mesh.uv2;
			Color[] colors = mesh.colors;
			Vector4[] tangents = mesh.tangents;
			mesh.vertices = Expand(vertices, sourceOf);
			if (uv != null && uv.Length == vertexCount)
			{
				mesh.uv = Expand(uv, sourceOf);
			}
			if (uv2 != null && uv2.Length == vertexCount)
			{
				mesh.uv2 = Expand(uv2, sourceOf);
			}
			if (colors != null && colors.Length == vertexCount)
			{
				mesh.colors = Expand(colors, sourceOf);
			}
			if (tangents != null && tangents.Length == vertexCount)
			{
				mesh.tangents = Expand(tangents, sourceOf);
			}
			if (mesh.subMeshCount <= 1)
			{
				mesh.triangles = newTriangles;
			}
			else
			{
				// mesh.triangles lists the sub-meshes one after another: give each its own part back.
				int start = 0;
				for (int sub = 0; sub < mesh.subMeshCount; sub++)
				{
					int count = mesh.GetTriangles(sub).Length;
					int[] part = new int[count];
					Array.Copy(newTriangles, start, part, 0, count);
					mesh.SetTriangles(part, sub);
					start += count;
				}
			}
		}
		mesh.normals = normals.ToArray();
	}

	private static bool SameDirection(Vector3 a, Vector3 b)
	{
		return (a - b).sqrMagnitude < 0.0002f;
	}

	private static T[] Expand<T>(T[] values, List<int> sourceOf)
	{
		T[] result = new T[sourceOf.Count];
		for (int i = 0; i < result.Length; i++)
		{
			result[i] = values[sourceOf[i]];
		}
		return result;
	}
}
