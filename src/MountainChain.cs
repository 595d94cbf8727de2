using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MountainChain : MonoBehaviour
{
	private float[,] pondDepth;

	private List<object> plantsArr;

	private GameObject collider2;

	private Vector3[] innerArray;

	private float origBaseOffset;

	private float origVal1;

	private float origVal2;

	private GameObject intCubeCol;

	private List<List<object>> mountainData;

	public GameObject cubeCol;

	public Transform[] decorations;

	public Transform rock;

	public Transform[] foliage;

	public float maxSlope;

	public int baseSideOffset;

	public int sideOffset;

	public int lineSmoothFactor;

	public int extensionFactor;

	public float heightOffset;

	public Material MeshMaterial;

	public Material insideMaterial;

	public PhysicsMaterial physMaterial;

	public float mountainWidthFactor;

	public float lacunarity;

	public float h;

	public float octaves;

	public float offset;

	public float scale;

	public float scaleX;

	public float scaleY;

	private bool isActive;

	private int arrayLength;

	private int arrayWidth;

	private float TerrainAmplitude;

	private int sideDownOffset;

	private Perlin perlin;

	private FractalNoise fractal;

	private Transform myColliderObj;

	private int myColliderOffset;

	private Vector3[] myMeshVertices;

	private Vector3[] myMeshNormals;

	private Texture2D blendTexture;

	private Texture2D trackTexture;

	private Texture origBlendMap;

	private Texture2D blendMapCopy;

	private bool[] canPlant;

	private bool isLoaded;

	private bool hasChanged;

	private float pondHeight;

	public Transform treesParent;

	public Transform grassParent1Day;

	public Transform grassParent2Day;

	public Transform grassParent1Night;

	public Transform grassParent2Night;

	public Transform pond;

	private Transform tpond;

	public MountainChain()
	{
		this.extensionFactor = 3;
		this.lacunarity = 6.18f;
		this.h = 0.69f;
		this.octaves = 8.379f;
		this.offset = 0.75f;
		this.scale = 0.09f;
		this.scaleX = 0.02f;
		this.scaleY = 0.1f;
	}

	public virtual void Start()
	{
		plantsArr = new List<object>();
		origBaseOffset = baseSideOffset + 1;
		origVal1 = baseSideOffset;
		origVal2 = sideOffset;
		if (!(bool)(MeshFilter)GetComponent(typeof(MeshFilter)))
		{
			gameObject.AddComponent(typeof(MeshFilter));
		}
		if (!(bool)(MeshRenderer)GetComponent(typeof(MeshRenderer)))
		{
			gameObject.AddComponent<MeshRenderer>();
		}
		sideDownOffset = sideOffset - 10;
		myColliderOffset = sideOffset - 15;
		if (mountainWidthFactor <= 0f)
		{
			mountainWidthFactor = 1f;
		}
	}

	public virtual void ActivateTerrain()
	{
		if ((bool)blendTexture)
		{
			UnityEngine.Object.Destroy(blendTexture);
		}
		if ((bool)trackTexture)
		{
			UnityEngine.Object.Destroy(trackTexture);
		}
		perlin = new Perlin();
		fractal = new FractalNoise(h, lacunarity, octaves, perlin);
		isActive = true;
		Create2DArray();
		SmoothCurve();
		GenerateMesh();
		if (GUISettingss.decorate && Application.loadedLevelName == "Game")
		{
			StartCoroutine(GenerateDecorations());
		}
		GenerateCollider();
		ModifyBlendmap();
		innerArray = null;
		// Toggling the container off and on re-enables its colliders after they are built.
		myColliderObj.gameObject.active = false;
		myColliderObj.gameObject.active = true;
	}

	public virtual void DeactivateTerrain()
	{
		isActive = false;
		if (hasChanged)
		{
			sideOffset = (int)origVal2;
			baseSideOffset = (int)origVal1;
		}
		((MeshFilter)GetComponent(typeof(MeshFilter))).mesh.Clear();
		if (myColliderObj != null)
		{
			UnityEngine.Object.Destroy(myColliderObj.gameObject);
		}
		foreach (object plants in plantsArr)
		{
			UnityEngine.Object.Destroy(((Transform)plants).gameObject);
		}
		if (plantsArr != null)
		{
			plantsArr = new List<object>();
		}
		if ((bool)tpond)
		{
			UnityEngine.Object.Destroy(tpond.gameObject);
		}
		if ((bool)collider2)
		{
			UnityEngine.Object.Destroy(((MeshFilter)collider2.GetComponent(typeof(MeshFilter))).sharedMesh);
		}
		UnityEngine.Object.Destroy(collider2);
		UnityEngine.Object.Destroy(blendMapCopy);
	}

	public virtual void Create2DArray()
	{
		List<List<object>> list = new List<List<object>>();
		// The offsets are scaled by the smoothing factor so they keep their width after the line
		// gains points. The change is applied in place, so it must run only once per activation;
		// DeactivateTerrain restores the values saved in Start when hasChanged is set. For
		// example, sideOffset 20 with lineSmoothFactor 2 becomes 20 + 19 * 2 = 58.
		sideOffset += (sideOffset - 1) * lineSmoothFactor;
		baseSideOffset += (baseSideOffset - 1) * lineSmoothFactor;
		// This overwrites the sideOffset - 10 set in Start, and it uses the scaled sideOffset.
		sideDownOffset = sideOffset - 15;
		hasChanged = true;
		innerArray = Smoother.SmoothArray(GUISettingss.currentTrackPoints, lineSmoothFactor);
		arrayLength = innerArray.Length + sideOffset * 2;
		// Each side of the line takes baseSideOffset * extensionFactor columns, plus 3 columns for
		// the line itself. Rows later get arrayWidth + 3 entries, which leaves room for the extra
		// edge columns.
		arrayWidth = baseSideOffset * 2 * extensionFactor + 3;

		int num = 0;
		int num2 = 0;
		num = 0;
		while (num < arrayLength)
		{
			list.Add(new List<object>());
			num2 = 0;
			while (num2 < arrayWidth + 2 + 1)
			{
				list[num].Add(0f);
				// End rows copy the height of the first or last line point across their whole
				// width, so the approach and run-out sections stay level.
				if (num < sideOffset)
				{
					list[num][num2] = innerArray[0].y;
				}
				else if (num >= arrayLength - sideOffset - 1)
				{
					list[num][num2] = innerArray[innerArray.Length - 1].y;
				}
				else if (num2 >= baseSideOffset && num2 <= baseSideOffset + 2 && num >= sideOffset)
				{
					list[num][num2] = innerArray[num - sideOffset].y;
				}
				num2++;
			}
			num++;
		}

		float num3 = 0f;
		// The pond level is the mean height of the 20 line points around the middle of the line,
		// or of all the points of a shorter line. The loop runs from Length / 2 - 10 up to Length /
		// 2 + 10, kept inside the line.
		num = Math.Max(0, (int)((float)innerArray.Length * 0.5f - 10f));
		while ((float)num < Mathf.Min((float)innerArray.Length, (float)innerArray.Length * 0.5f + 10f))
		{
			num3 += innerArray[num].y;
			num++;
		}
		pondHeight = num3 / (float)Math.Min(20, innerArray.Length);
		mountainData = list;
	}

	public virtual void SmoothCurve()
	{
		if (extensionFactor == 1)
		{
			SmoothSingle();
		}
		else
		{
			SmoothMore();
		}
	}

	public virtual void SmoothMore()
	{
		float num = 0f;
		float num2 = 0f;
		float num3 = 0f;
		float num4 = 0f;
		int num5 = 0;
		int num6 = 0;
		float num7 = 2 * baseSideOffset + 3;
		num5 = 0;
		while (num5 < arrayLength)
		{
			num6 = (int)num7;
			while (num6 < arrayWidth + 3)
			{
				// The noise is sampled with Time.time added, so each activation gives a different
				// landscape.
				num = 100f * fractal.HybridMultifractal((float)num5 * scaleX + Time.time, (float)num6 * scaleY + Time.time, offset);
				// This is a squared-distance falloff around row 250, column 20, with columns
				// weighted 20 times more heavily. Near that point num2 goes to 0 and flattens the
				// noise, and num3 goes to -150, which carves the pond basin. At row 250, column 22
				// the value is (0 * -2 + 4 * 20) * 0.0001 = 0.008, so num3 = 8 - 150 = -142.
				float num15 = (float)((num5 - 250) * (num5 - 252) + (num6 - 20) * (num6 - 20) * 20) * 0.0001f;
				num2 = Mathf.Clamp(num15, 0f, 1f);
				num3 = Mathf.Clamp(num15, 0f, 0.15f) * 1000f - 150f;
				mountainData[num5][num6] = num * num2 + pondHeight - 100f + num3;
				num6++;
			}
			num5++;
		}
		// From here on pondHeight matches the lowered base level used in the heights above.
		// GenerateMesh and GenerateDecorations read this lowered value, so this line must run
		// after the loop.
		pondHeight -= 100f;

		num5 = sideDownOffset;
		while (num5 < arrayLength - sideDownOffset)
		{
			num6 = 0;
			while ((float)num6 < num7)
			{
				if (num6 < baseSideOffset)
				{

					// Columns left of the line fall away along a parabola that reaches
					// -(maxLineHeight + heightOffset) at column 0 and meets the line height at
					// column baseSideOffset. The 0.25 shift keeps the curve from being exactly
					// flat at the seam.
					num4 = (0f - (float.Parse(mountainData[num5][baseSideOffset].ToString()) + GUISettingss.maxLineHeight + heightOffset)) / Mathf.Pow(baseSideOffset, 2f);
					mountainData[num5][num6] = float.Parse(mountainData[num5][baseSideOffset].ToString()) + num4 * Mathf.Pow((float)baseSideOffset - (float)num6 - 0.25f, 2f);
				}
				else if (num6 > baseSideOffset + 2)
				{
					// Columns right of the line rise along a parabola from the line height to the
					// first noise column, num7, so the mountain joins the track without a step.
					num4 = (0f - float.Parse(mountainData[num5][baseSideOffset].ToString()) + float.Parse(mountainData[num5][(int)num7].ToString())) / Mathf.Pow(baseSideOffset + 1, 2f);
					mountainData[num5][num6] = float.Parse(mountainData[num5][baseSideOffset].ToString()) + num4 * Mathf.Pow(num6 - baseSideOffset - 2, 2f);
				}
				num6++;
			}
			num5++;
		}
		num6 = 0;
		while (num6 < arrayWidth + 2 + 1)
		{
			num5 = 0;
			while (num5 < sideDownOffset)
			{
				// The rows before sideDownOffset drop along a parabola from that row's height
				// toward -(maxLineHeight + heightOffset), closing off the start end of the track.
				// The same block below does this for the far end.
				num4 = (0f - (float.Parse(mountainData[sideDownOffset][num6].ToString()) + GUISettingss.maxLineHeight + heightOffset)) / Mathf.Pow(sideDownOffset, 2f);
				mountainData[num5][num6] = float.Parse(mountainData[sideDownOffset][num6].ToString()) + num4 * Mathf.Pow(sideDownOffset - num5, 2f);
				num5++;
			}
			num6++;
		}
		num6 = 0;
		while (num6 < arrayWidth + 2 + 1)
		{
			num5 = arrayLength - sideDownOffset;
			while (num5 < arrayLength)
			{
				num4 = (0f - (float.Parse(mountainData[arrayLength - sideDownOffset - 1][num6].ToString()) + GUISettingss.maxLineHeight + heightOffset)) / Mathf.Pow(sideDownOffset, 2f);
				mountainData[num5][num6] = float.Parse(mountainData[arrayLength - sideDownOffset - 1][num6].ToString()) + num4 * Mathf.Pow(num5 - arrayLength + sideDownOffset + 1, 2f);
				num5++;
			}
			num6++;
		}
	}

	public virtual void SmoothSingle()
	{
		float num = 0f;
		int num2 = 0;
		int num3 = 0;
		float[] array = new float[arrayLength];
		float[] array2 = new float[arrayLength];
		num2 = 0;
		while (num2 < arrayLength)
		{
			// The single-band variant builds one noise offset per row, relative to the line
			// height. It is then box-smoothed.
			array[num2] = GUISettingss.maxLineHeight * 0.25f - float.Parse(mountainData[num2][baseSideOffset].ToString()) + 100f * fractal.HybridMultifractal((float)num2 * scaleX + Time.time, (float)baseSideOffset * scaleX + Time.time, offset);

			num2++;
		}
		float num4 = 0f;
		int num5 = 0;
		num2 = 0;
		while (num2 < arrayLength)
		{
			// A 7-tap moving average. The first 3 and last 3 rows have no full window, so they
			// keep their raw value.
			if (num2 < 3 || num2 >= arrayLength - 3)
			{
				num4 = array[num2];
			}
			else
			{
				num4 = 0f;
				for (num5 = num2 - 3; num5 <= num2 + 3; num5++)
				{
					num4 += array[num5];
				}
				num4 /= 7f;
			}
			array2[num2] = num4;
			num2++;
		}
		num2 = sideDownOffset;
		while (num2 < arrayLength - sideDownOffset)
		{
			num3 = 0;
			while (num3 < arrayWidth + 3)
			{
				if (num3 < baseSideOffset)
				{
					num = (0f - (float.Parse(mountainData[num2][baseSideOffset].ToString()) + GUISettingss.maxLineHeight + heightOffset)) / Mathf.Pow(baseSideOffset, 2f);
					mountainData[num2][num3] = float.Parse(mountainData[num2][baseSideOffset].ToString()) + num * Mathf.Pow((float)baseSideOffset - (float)num3 - 0.25f, 2f);
				}
				else if (num3 > baseSideOffset + 2)
				{
					// The right side is a parabola that reaches array2[row] above the line height
					// after baseSideOffset columns.
					num = array2[num2] / Mathf.Pow(baseSideOffset, 2f);
					mountainData[num2][num3] = float.Parse(mountainData[num2][baseSideOffset].ToString()) + num * Mathf.Pow(num3 - baseSideOffset - 2, 2f);
				}
				num3++;
			}
			num2++;
		}
		num3 = 0;
		while (num3 < arrayWidth + 2 + 1)
		{
			num2 = 0;
			while (num2 < sideDownOffset)
			{
				if (num3 <= baseSideOffset + 2)
				{
					num = (0f - (float.Parse(mountainData[sideDownOffset][num3].ToString()) + GUISettingss.maxLineHeight + heightOffset)) / Mathf.Pow(sideDownOffset, 2f);
					mountainData[num2][num3] = float.Parse(mountainData[sideDownOffset][num3].ToString()) + num * Mathf.Pow(sideDownOffset - num2, 2f);
				}
				else
				{
					num = array2[num2] / Mathf.Pow(baseSideOffset, 2f);
					mountainData[num2][num3] = float.Parse(mountainData[num2][baseSideOffset].ToString()) + num * Mathf.Pow(num3 - baseSideOffset - 2, 2f);
				}
				num2++;
			}
			num3++;
		}
		num3 = 0;
		while (num3 < arrayWidth + 2 + 1)
		{
			num2 = arrayLength - sideDownOffset;
			while (num2 < arrayLength)
			{
				if (num3 <= baseSideOffset + 2)
				{
					num = (0f - (float.Parse(mountainData[arrayLength - sideDownOffset - 1][num3].ToString()) + GUISettingss.maxLineHeight + heightOffset)) / Mathf.Pow(sideDownOffset, 2f);
					mountainData[num2][num3] = float.Parse(mountainData[arrayLength - sideDownOffset - 1][num3].ToString()) + num * Mathf.Pow(num2 - arrayLength + sideDownOffset + 1, 2f);
				}
				else
				{
					num = array2[num2] / Mathf.Pow(baseSideOffset, 2f);
					mountainData[num2][num3] = float.Parse(mountainData[num2][baseSideOffset].ToString()) + num * Mathf.Pow(num3 - baseSideOffset - 2, 2f);
				}
				num2++;
			}
			num3++;
		}
	}

	public virtual void GenerateMesh()
	{
		Mesh mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
		myMeshVertices = new Vector3[arrayLength * (arrayWidth + 2 + 1)];
		// Each grid cell becomes two triangles of 6 indices. The count is (rows - 1) * (columns -
		// 1) * 6.
		int[] array = new int[(arrayLength - 1) * (arrayWidth + 2 + 1 - 1) * 6];
		Vector2[] array2 = new Vector2[arrayLength * (arrayWidth + 2 + 1)];
		float num = innerArray[1].x - innerArray[0].x;
		// Spacing between mountain columns. Smoothing adds points across the width, so it is
		// divided by lineSmoothFactor + 1.
		float num2 = GUISettingss.lineWidth * mountainWidthFactor * (1f / ((float)lineSmoothFactor + 1f));
		float num3 = innerArray[0].x - num * (float)sideOffset;
		float num4 = 0f - mountainWidthFactor * GUISettingss.lineWidth * origBaseOffset;
		float num5 = 0f;
		float num6 = 0f;
		float num7 = 0f;
		float num8 = 0f;
		// One flag per interior cell, row-major by column offset from baseSideOffset + 6, with a
		// stride of arrayLength - 2 * sideDownOffset (num9). GenerateDecorations reads it with the
		// same stride.
		canPlant = new bool[(arrayLength - 2 * sideDownOffset) * (arrayWidth - baseSideOffset - 7)];
		float num9 = arrayLength - 2 * sideDownOffset;
		int num10 = 0;
		int num11 = 0;
		num10 = 0;
		while (num10 < arrayLength)
		{
			num11 = 0;
			while (num11 < arrayWidth + 2 + 1)
			{
				if (num11 > baseSideOffset + 2)
				{
					// Vertex buffer is column-major: index = column * arrayLength + row. The
					// triangle, UV, collider, flat-face and decoration lookups all assume this
					// layout, so changing it here means changing every one of them.
					myMeshVertices[num11 * arrayLength + num10] = new Vector3(num3 + (float)num10 * num, float.Parse(mountainData[num10][num11].ToString()), GUISettingss.lineWidth + ((float)num11 - (float)baseSideOffset - 2f) * GUISettingss.lineWidth * mountainWidthFactor * (1f / ((float)lineSmoothFactor + 1f)));

					if (num11 >= baseSideOffset + 6 && num11 < arrayWidth - 1 && num10 >= sideDownOffset && num10 < arrayLength - sideDownOffset)
					{
						num5 = Mathf.Abs((float.Parse(mountainData[num10][num11].ToString()) - float.Parse(mountainData[num10 - 1][num11].ToString())) / num);
						num6 = Mathf.Abs((float.Parse(mountainData[num10 + 1][num11].ToString()) - float.Parse(mountainData[num10][num11].ToString())) / num);
						num7 = Mathf.Abs((float.Parse(mountainData[num10][num11].ToString()) - float.Parse(mountainData[num10][num11 - 1].ToString())) / num2);
						num8 = Mathf.Abs((float.Parse(mountainData[num10][num11 + 1].ToString()) - float.Parse(mountainData[num10][num11].ToString())) / num2);
						num5 = Mathf.Max(Mathf.Max(Mathf.Max(num5, num6), num7), num8);
						// A cell is plantable only when its steepest slope to any of its four
						// neighbours stays below maxSlope. Row steps are divided by the row
						// spacing num, column steps by the column spacing num2.
						canPlant[(num11 - baseSideOffset - 6) * (int)num9 + (num10 - sideDownOffset)] = ((num5 < maxSlope) ? true : false);

						// Cells more than 300 above the pond level are never plantable, whatever
						// their slope.
						if (float.Parse(mountainData[num10][num11].ToString()) > pondHeight + 300f)
						{
							canPlant[(num11 - baseSideOffset - 6) * (int)num9 + (num10 - sideDownOffset)] = false;
						}
					}
				}
				else if (num11 < baseSideOffset)
				{
					// Columns left of the line are not multiplied by mountainWidthFactor. Only the
					// mountain side widens.
					myMeshVertices[num11 * arrayLength + num10] = new Vector3(num3 + (float)num10 * num, float.Parse(mountainData[num10][num11].ToString()), num4 / mountainWidthFactor + (float)num11 * GUISettingss.lineWidth * (1f / ((float)lineSmoothFactor + 1f)));
				}
				else
				{
					myMeshVertices[num11 * arrayLength + num10] = new Vector3(num3 + (float)num10 * num, float.Parse(mountainData[num10][num11].ToString()), num4 / mountainWidthFactor + ((float)num11 - (float)baseSideOffset + origBaseOffset - 1f) * GUISettingss.lineWidth);
				}
				num11++;
			}
			num10++;
		}
		int num12 = 0;
		int num13 = 0;
		int num14 = 0;
		num13 = 0;
		while (num13 < arrayLength - 1)
		{
			num14 = 0;
			while (num14 < arrayWidth + 2 + 1 - 1)
			{
				array[num12++] = num14 * arrayLength + num13;
				array[num12++] = (num14 + 1) * arrayLength + num13;
				array[num12++] = num14 * arrayLength + num13 + 1;
				array[num12++] = (num14 + 1) * arrayLength + num13;
				array[num12++] = (num14 + 1) * arrayLength + num13 + 1;
				array[num12++] = num14 * arrayLength + num13 + 1;
				num14++;
			}
			num13++;
		}
		float num15 = 1f / (float)(arrayLength - 1);
		float num16 = 1f / (float)(arrayWidth + 2 + 1 - 1);
		int num17 = 0;
		int num18 = 0;
		num17 = 0;
		while (num17 < arrayLength)
		{
			num18 = 0;
			while (num18 < arrayWidth + 2 + 1)
			{
				array2[num18 * arrayLength + num17] = new Vector2((float)num17 * num15, (float)num18 * num16);
				num18++;
			}
			num17++;
		}
		mesh.vertices = myMeshVertices;
		mesh.triangles = array;
		mesh.uv = array2;
		GetComponent<Renderer>().material = MeshMaterial;

		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		myMeshNormals = mesh.normals;
		GenerateFlat();
	}

	public virtual void Update()
	{
		if ((bool)tpond)
		{
			// The pond animation is stopped whenever the recording is paused, stopping or
			// finished.
			if (Recorder.Instance.IsPause || Recorder.Instance.IsPlaybackEnded || Recorder.Instance.isStopping)
			{
				tpond.GetComponent<Renderer>().material.SetFloat("_Speed", 0f);
			}
			else
			{
				tpond.GetComponent<Renderer>().material.SetFloat("_Speed", 0.1f);
			}
		}
	}

	public virtual IEnumerator GenerateDecorations()
	{
		if (GUISettingss.decorate)
		{
			// A temporary collider on the terrain lets the raycasts below hit it. It is removed
			// once the pond test is done.
			gameObject.AddComponent<MeshCollider>();
			tpond = Instantiate(pond);
			tpond.name = "Pond";
			Vector3 position = tpond.position;
			position.y = pondHeight;
			tpond.position = position;
			Vector3[] vertices = ((MeshFilter)tpond.GetComponent(typeof(MeshFilter))).mesh.vertices;
			bool flag = false;
			for (int i = 0; i < vertices.Length; i++)
			{
				vertices[i] = vertices[i] * 900f + tpond.position;
				// If the scaled pond's outer rim has ground beneath it, the pond is dropped.
				if (Vector3.Distance(vertices[i], tpond.position) > 850f && Physics.Raycast(vertices[i], -Vector3.up))
				{
					flag = true;
				}
			}
			if (flag)
			{
				Destroy(tpond.gameObject);
			}
			Destroy(GetComponent("MeshCollider"));
		}
		Transform foliageParent = treesParent;
		Transform foliage = null;
		int num = 0;
		int num2 = 0;
		int num3 = 0;
		int num4 = 0;
		int num5 = 0;
		int num6 = 0;
		int num7 = 8;
		int rndOffset = 10;
		int num15 = 10;
		int num16 = 10;
		// Trees are sampled on a grid of about 10 by 10 steps over the interior. num17 and num18
		// are the step sizes; a narrow terrain steps one column at a time.
		int num17 = (arrayLength - 2 * sideDownOffset) / num15;
		int num18 = Math.Max(1, (arrayWidth - 7 - baseSideOffset) / num16);
		float num19 = arrayLength - 2 * sideDownOffset;
		int num20 = 0;
		int num21 = 0;
		num = sideDownOffset;
		while (num < arrayLength - sideDownOffset)
		{
			num20++;
			num21 = 0;
			num2 = baseSideOffset + 6;
			while (num2 < arrayWidth - 1)
			{
				num21++;
				num5 = UnityEngine.Random.Range(0, decorations.Length);
				// Jitters the sample row by up to rndOffset. Odd columns are shifted by a further
				// rndOffset / 3, which staggers the rows.
				num3 = num + UnityEngine.Random.Range((num - rndOffset > 0) ? (-rndOffset) : 0, rndOffset) + ((num2 % 2 == 0) ? 0 : (rndOffset / 3));
				num4 = num2 + UnityEngine.Random.Range((num2 - 1 > 0) ? (-1) : 0, 1);
				num6 = (int)((float)(num4 - baseSideOffset - 6) * num19 + (float)(num3 - sideDownOffset));
				// This skips a block of cells near the start of the line and anything past the 8th
				// column step. It also range-checks the flat index against canPlant before it is
				// read.
				if (!((num21 < 5 && num20 > 4 && num20 < 8) || num21 > 8 || num6 <= 0 || num6 >= canPlant.Length))
				{
					// About 7 in 9 plantable cells get a decoration. Every other accepted cell
					// gets a rock, and only when decoration is on.
					if (canPlant[(num4 - baseSideOffset - 6) * (int)num19 + (num3 - sideDownOffset)] && UnityEngine.Random.Range(1, 10) < num7)
					{
						foliage = UnityEngine.Object.Instantiate(decorations[num5]);
						foliage.parent = foliageParent;
						foliage.localPosition = myMeshVertices[num4 * arrayLength + num3];
						foliage.localScale = Vector3.one * UnityEngine.Random.Range(15f, 20f);
						foliage.localRotation = Quaternion.Euler(0f, UnityEngine.Random.Range(0, 360), 0f);
						plantsArr.Add(foliage);
					}
					else if (GUISettingss.decorate)
					{
						foliage = UnityEngine.Object.Instantiate(rock);
						foliage.parent = foliageParent;
						foliage.localPosition = myMeshVertices[num4 * arrayLength + num3];
						foliage.localScale = Vector3.one * UnityEngine.Random.Range(100f, 200f);
						foliage.localRotation = Quaternion.Euler(UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360), 0f);
						plantsArr.Add(foliage);
					}
				}
				num2 += num18;
			}
			num += num17;
		}
		int num22 = 8;
		int num23 = 6;
		if (GUISettingss.decorate)
		{
			Transform combGrass = null;
			combGrass = grassParent1Day;
			if (GUISettingss.nightMode)
			{
				combGrass = grassParent1Night;
			}
			num = 0;
			num2 = 0;
			num3 = 0;
			num4 = 0;
			num5 = 0;
			num6 = 0;
			rndOffset = 0;
			for (num = sideDownOffset - num22; num < arrayLength - sideDownOffset + num22; num++)
			{
				for (num2 = 7; num2 < 10; num2++)
				{
					for (num3 = 0; num3 < num23; num3++)
					{
						// About a third of the samples are skipped, and so are stretched cells
						// more than 30 apart. That keeps grass away from gaps in the mesh.
						if (UnityEngine.Random.Range(0, 3) == 0 || (num2 == 9 && num3 > 2) || Vector3.Distance(myMeshVertices[num2 * arrayLength + num], myMeshVertices[num2 * arrayLength + num - 1]) > 30f)
						{
							continue;
						}
						int num26 = 0;
						if (GUISettingss.nightMode)
						{
							num26 = 1;
						}
						foliage = UnityEngine.Object.Instantiate(this.foliage[num26]);
						foliage.parent = combGrass;
						foliage.localPosition = Vector3.Lerp(myMeshVertices[num2 * arrayLength + num], myMeshVertices[(num2 + 1) * arrayLength + num], (float)num3 / (float)num23);
						if (num2 == 7)
						{
							foliage.Translate(new Vector3(0f, -10f + 2f * (float)num3, 0f));
						}
						// Tilts the grass to follow the surface normal in the x-y plane, converted
						// to degrees. The 90 is subtracted because an upright normal gives 90.
						float z = 57.29578f * Mathf.Atan2(myMeshNormals[num2 * arrayLength + num].y, myMeshNormals[num2 * arrayLength + num].x) - 90f;
						Vector3 localEulerAngles = foliage.localEulerAngles;
						localEulerAngles.z = z;
						foliage.localEulerAngles = localEulerAngles;
						foliage.localScale = new Vector3(3f, 1f, 3f) * UnityEngine.Random.Range(12f, 15f);
						foliage.Rotate(0f, UnityEngine.Random.Range(0, 360), 0f);
					}
				}
			}
			canPlant = null;
			foliage = null;
			foliageParent = null;
			// Waits one frame so the new instances exist before they are gathered and combined.
			yield return null;
			MeshFilter[] componentsInChildren = combGrass.GetComponentsInChildren<MeshFilter>();
			// The grass is combined into one mesh only under 4000 parts. Above that, the instances
			// are left as they are.
			if (componentsInChildren.Length < 4000)
			{
				CombineInstance[] array = new CombineInstance[componentsInChildren.Length];
				for (int i = 0; i < componentsInChildren.Length; i++)
				{
					array[i].mesh = componentsInChildren[i].sharedMesh;
					array[i].transform = componentsInChildren[i].transform.localToWorldMatrix;
					componentsInChildren[i].gameObject.active = false;
				}
				((MeshFilter)combGrass.GetComponent(typeof(MeshFilter))).mesh = new Mesh();
				((MeshFilter)combGrass.GetComponent(typeof(MeshFilter))).mesh.CombineMeshes(array);
				combGrass.gameObject.active = true;
			}
			combGrass = grassParent2Day;
			if (GUISettingss.nightMode)
			{
				combGrass = grassParent2Night;
			}
			num = 0;
			num2 = 0;
			num3 = 0;
			num4 = 0;
			num5 = 0;
			num6 = 0;
			rndOffset = 0;
			for (num = sideDownOffset - num22; num < arrayLength - sideDownOffset + num22; num++)
			{
				for (num2 = 10; num2 < 16; num2++)
				{
					for (num3 = 0; num3 < 4; num3++)
					{
						if (UnityEngine.Random.Range(0, 2) == 0 || (num2 == 10 && num3 < 3) || Vector3.Distance(myMeshVertices[num2 * arrayLength + num], myMeshVertices[num2 * arrayLength + num - 1]) > 30f)
						{
							continue;
						}
						int num27 = 0;
						if (GUISettingss.nightMode)
						{
							num27 = 1;
						}
						foliage = UnityEngine.Object.Instantiate(this.foliage[num27]);
						foliage.parent = combGrass;
						foliage.localPosition = Vector3.Lerp(myMeshVertices[num2 * arrayLength + num], myMeshVertices[(num2 + 1) * arrayLength + num], (float)num3 / 4f + 0.1f);
						if (num2 == 12)
						{
							foliage.Translate(new Vector3(0f, -(1.5f * (float)num3), 0f));
						}
						float z2 = 57.29578f * Mathf.Atan2(myMeshNormals[num2 * arrayLength + num].y, myMeshNormals[num2 * arrayLength + num].x) - 90f;
						Vector3 localEulerAngles2 = foliage.localEulerAngles;
						localEulerAngles2.z = z2;
						foliage.localEulerAngles = localEulerAngles2;
						foliage.localScale = new Vector3(3f, 1f, 3f) * UnityEngine.Random.Range(12f, 15f);
						foliage.Rotate(0f, UnityEngine.Random.Range(0, 360), 0f);
					}
				}
			}
			canPlant = null;
			foliage = null;
			foliageParent = null;
			yield return null;
			MeshFilter[] componentsInChildren2 = combGrass.GetComponentsInChildren<MeshFilter>();
			if (componentsInChildren2.Length >= 4000)
			{
				yield break;
			}
			CombineInstance[] array2 = new CombineInstance[componentsInChildren2.Length];
			for (int j = 0; j < componentsInChildren2.Length; j++)
			{
				array2[j].mesh = componentsInChildren2[j].sharedMesh;
				array2[j].transform = componentsInChildren2[j].transform.localToWorldMatrix;
				componentsInChildren2[j].gameObject.active = false;
			}
			((MeshFilter)combGrass.GetComponent(typeof(MeshFilter))).mesh = new Mesh();
			((MeshFilter)combGrass.GetComponent(typeof(MeshFilter))).mesh.CombineMeshes(array2);
			combGrass.gameObject.active = true;
		}
	}

	public virtual void GenerateCollider()
	{
		Vector3 a = default(Vector3);
		Vector3 a2 = default(Vector3);
		float num = 0f;
		TerrainControl.trace = new List<Vector3>();
		myColliderObj = new GameObject("ColliderContainer").transform;
		myColliderObj.parent = base.transform.parent;
		myColliderObj.position = Vector3.zero;
		for (int num2 = myColliderOffset - 1; num2 < arrayLength - myColliderOffset + 1; num2++)
		{
			a = myMeshVertices[baseSideOffset * arrayLength + num2];
			a2 = myMeshVertices[baseSideOffset * arrayLength + num2 + 1] - a;
			float magnitude = a2.magnitude;
			// Z is set only for the midpoint depth and is left out of the length measured above.
			a2.z = 200f;
			// Each box is centred on a line segment and rotated to its slope. It is then moved
			// 12.5 down its own up axis so its top face lies on the track, and stretched to the
			// segment length.
			num = 57.29578f * Mathf.Atan2(a2.y, a2.x);
			a2 = a + a2 * 0.5f;
			TerrainControl.trace.Add(a2);
			intCubeCol = UnityEngine.Object.Instantiate(cubeCol, a2, Quaternion.Euler(0f, 0f, num));
			intCubeCol.transform.position -= intCubeCol.transform.up * 12.5f;
			intCubeCol.transform.parent = myColliderObj.transform;
			Vector3 localScale = intCubeCol.transform.localScale;
			localScale.x = magnitude;
			intCubeCol.transform.localScale = localScale;
			((BoxCollider)intCubeCol.GetComponent(typeof(BoxCollider))).material = physMaterial;
		}
	}

	public virtual void ModifyBlendmap()
	{
		// Each grid cell becomes a 3 by 6 pixel block of the blend map.
		blendTexture = new Texture2D(arrayLength * 3, (arrayWidth + 2) * 6);
		float num = 6.28f;
		float num2 = 0.58f;
		float num3 = 8.319f;
		float num4 = 1.04f;
		float num5 = 0.09f;
		perlin = new Perlin();
		fractal = new FractalNoise(num2, num, num3, perlin);
		float num6 = 0f;
		int num7 = 0;
		int num8 = 0;
		int num9 = 0;
		int num10 = 0;
		Color color = new Color(1f, 1f, 1f, 1f);
		float num11 = 0f;
		int num12 = 0;
		int num13 = 0;
		num12 = 0;
		while (num12 < arrayLength)
		{
			num13 = 0;
			while (num13 < arrayWidth + 2)
			{
				if (num13 >= baseSideOffset + 2)
				{
					num6 = float.Parse(mountainData[num12][num13].ToString()) - float.Parse(mountainData[num12][num13 - 1].ToString());
					// Height steps of 200 or more are painted with a fixed blue of 0.6. Smaller
					// steps get noise whose blue rises toward the top of the block.
					if (Mathf.Abs(num6) >= 200f)
					{
						num7 = num9;
						while (num7 < num9 + 3)
						{
							num8 = num10;
							while (num8 < num10 + 6)
							{
								color = new Color(1f, 1f, 0.6f, 1f);
								blendTexture.SetPixel(num7, num8, color);
								num8++;
							}
							num7++;
						}
					}
					else
					{
						num7 = num9;
						while (num7 < num9 + 3)
						{
							num8 = num10;
							while (num8 < num10 + 6)
							{
								float deltaTime = Time.deltaTime;
								num11 = fractal.HybridMultifractal((float)num7 * num5 + deltaTime * 0.6f, (float)num8 * num5 + deltaTime * 0.6f, num4) * 0.3f + 0.005f * Mathf.Abs(num6) * 0.05f * (float)(num8 - num10);
								color = new Color(1f, 1f, num11, 1f);
								blendTexture.SetPixel(num7, num8, color);
								num8++;
							}
							num7++;
						}
					}
				}
				else
				{
					num7 = num9;
					while (num7 < num9 + 3)
					{
						num8 = num10;
						while (num8 < num10 + 6)
						{
							float deltaTime2 = Time.deltaTime;
							num11 = fractal.HybridMultifractal((float)num7 * num5 + deltaTime2 * 0.6f, (float)num8 * num5 + deltaTime2 * 0.6f, num4) * 0.3f;
							color = new Color(1f, 1f, num11, 1f);
							blendTexture.SetPixel(num7, num8, color);
							num8++;
						}
						num7++;
					}
				}
				num10 += 6;
				num13++;
			}
			num9 += 3;
			num10 = 0;
			num12++;
		}
		blendTexture.Apply();
		if (!(bool)origBlendMap)
		{
			origBlendMap = GetComponent<Renderer>().material.GetTexture("_BlendMap");
		}
		Texture2D texture2D = blendMapCopy = (Texture2D)UnityEngine.Object.Instantiate(origBlendMap);
		// The blue channel is added to a copy of the material's own blend map, kept from the first
		// build, so that texture stays unchanged; DeactivateTerrain destroys the copy.
		TextureScaler.scale(blendTexture, texture2D.width, texture2D.height, FilterMode.Bilinear);
		num12 = 0;
		while (num12 < texture2D.width)
		{
			num13 = 0;
			while (num13 < texture2D.height)
			{
				Color pixel = blendTexture.GetPixel(num12, num13);
				color = texture2D.GetPixel(num12, num13);
				color.b += pixel.b;
				texture2D.SetPixel(num12, num13, color);
				num13++;
			}
			num12++;
		}
		texture2D.Apply();
		GetComponent<Renderer>().material.SetTexture("_BlendMap", texture2D);
	}

	public virtual void CreateTrackmap()
	{
		trackTexture = new Texture2D(arrayLength * 10, (arrayWidth + 2) * 20);

		float num = 0f;
		int num3 = 0;
		int num4 = 0;
		int num5 = 0;
		int num6 = 0;
		int num7 = 0;
		int num8 = 0;
		num3 = 0;
		while (num3 < arrayLength)
		{
			num4 = 0;
			while (num4 < arrayWidth + 2)
			{
				num = 1f;
				if (num4 == baseSideOffset || num4 == baseSideOffset + 1)
				{
					num = 0f;
				}
				num5 = num7;
				while (num5 < num7 + 10)
				{
					num6 = num8;
					while (num6 < num8 + 20)
					{
						trackTexture.SetPixel(num5, num6, new Color(1f, 1f, 1f, num));
						num6++;
					}
					num5++;
				}
				num8 += 20;
				num4++;
			}
			num7 += 10;
			num8 = 0;
			num3++;
		}

		trackTexture.Apply();
		GetComponent<Renderer>().material.SetTexture("_TrackMap", trackTexture);
	}

	public virtual void GenerateFlat()
	{
		collider2 = new GameObject();
		collider2.name = "FlatInside";
		collider2.transform.parent = base.transform;
		collider2.transform.localPosition = Vector3.zero;
		Mesh mesh = new Mesh();
		Vector3[] array = new Vector3[arrayLength * 2];
		int[] array2 = new int[(arrayLength - 1) * 6];
		Vector2[] array3 = new Vector2[arrayLength * 2];
		int num = 0;
		int num2 = 0;
		num = 0;
		while (num < arrayLength)
		{
			num2 = 0;
			while (num2 < 2)
			{
				if (num2 == 0)
				{
					// Bottom row: same x as the grid row, depth of the line column, dropped to
					// -3000. Top row: the line vertices themselves. Together they form a wall
					// under the track.
					array[num] = myMeshVertices[num];
					array[num].z = myMeshVertices[baseSideOffset * arrayLength + num].z;
					array[num].y = -3000f;
				}
				else
				{
					array[arrayLength + num] = myMeshVertices[baseSideOffset * arrayLength + num];
				}
				num2++;
			}
			num++;
		}
		int num3 = 0;
		int num4 = 0;
		int num5 = 0;
		num4 = 0;
		while (num4 < arrayLength - 1)
		{
			num5 = 0;
			while (num5 < 1)
			{
				array2[num3++] = num5 * arrayLength + num4;
				array2[num3++] = (num5 + 1) * arrayLength + num4;
				array2[num3++] = num5 * arrayLength + num4 + 1;
				array2[num3++] = (num5 + 1) * arrayLength + num4;
				array2[num3++] = (num5 + 1) * arrayLength + num4 + 1;
				array2[num3++] = num5 * arrayLength + num4 + 1;
				num5++;
			}
			num4++;
		}
		float num6 = 1f / (float)(arrayLength - 1);
		float num7 = 1f;
		int num8 = 0;
		int num9 = 0;
		num8 = 0;
		while (num8 < arrayLength)
		{
			num9 = 0;
			while (num9 < 2)
			{
				array3[num9 * arrayLength + num8] = new Vector2((float)num8 * num6, (float)num9 * num7);
				num9++;
			}
			num8++;
		}
		mesh.vertices = array;
		mesh.triangles = array2;
		mesh.uv = array3;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		((MeshFilter)collider2.AddComponent(typeof(MeshFilter))).mesh = mesh;
		MeshRenderer meshRenderer = (MeshRenderer)collider2.AddComponent(typeof(MeshRenderer));
		meshRenderer.material = insideMaterial;
		meshRenderer.castShadows = false;
		meshRenderer.receiveShadows = false;
	}
}
