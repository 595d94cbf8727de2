/*
 * Builds a terrain strip around a track line, then renders, collides and decorates it.
 * ActivateTerrain runs the steps in a fixed order. Create2DArray smooths the current track points
 * and seeds a height grid, and SmoothCurve shapes the rest of the grid with fractal noise and
 * parabolic slopes. GenerateMesh turns the grid into a column-major vertex array, plant flags and
 * an inner wall. Then the GenerateDecorations coroutine places a pond, trees, rocks and grass,
 * GenerateCollider lays box colliders along the line, and ModifyBlendmap tints the material's
 * blend map. DeactivateTerrain destroys what these made and restores the offsets that
 * Create2DArray grew, so the next activation starts from the same settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class MountainChain : MonoBehaviour
{
	private float[,] pondDepth;

	/// <summary>
	/// Tree and rock transforms placed by GenerateDecorations, kept so DeactivateTerrain can
	/// destroy them; grass blades are not added here.
	/// </summary>
	private List<object> plantsArr;

	private GameObject flatInside;

	/// <summary>
	/// Smoothed track points; each point's y is a line height and its x is a row position; it is
	/// set to null again at the end of ActivateTerrain.
	/// </summary>
	private Vector3[] innerArray;

	/// <summary>
	/// Captured in Start as baseSideOffset + 1 before Create2DArray enlarges baseSideOffset;
	/// GenerateMesh uses it for the z of the left side and the line columns.
	/// </summary>
	private float origBaseOffset;

	private float origBaseSideOffset;

	private float origSideOffset;

	private GameObject intCubeCol;

	/// <summary>
	/// Height grid indexed [row][column], with arrayLength rows of arrayWidth + 3 boxed floats,
	/// read back by parsing each value's string form.
	/// </summary>
	private List<List<object>> mountainData;

	public GameObject cubeCol;

	public Transform[] decorations;

	public Transform rock;

	public Transform[] foliage;

	/// <summary>
	/// Steepest height change per unit distance a cell may have and still be marked plantable in
	/// canPlant.
	/// </summary>
	public float maxSlope;

	public int baseSideOffset;

	public int sideOffset;

	public int lineSmoothFactor;

	/// <summary>
	/// A value of 1 selects SmoothSingle and any other value selects SmoothMore; it also widens the
	/// grid through arrayWidth.
	/// </summary>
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

	/// <summary>
	/// Vertex for grid cell (row, column) sits at index column * arrayLength + row; the
	/// decorations, collider and inner wall all read it with that layout.
	/// </summary>
	private Vector3[] myMeshVertices;

	private Vector3[] myMeshNormals;

	private Texture2D blendTexture;

	private Texture2D trackTexture;

	private Texture origBlendMap;

	private Texture2D blendMapCopy;

	/// <summary>
	/// One flag per interior cell, filled by GenerateMesh and set to null once the grass is placed,
	/// so it only holds for one activation.
	/// </summary>
	private bool[] canPlant;

	private bool isLoaded;

	private bool hasChanged;

	/// <summary>
	/// Mean line height near the middle of the track; SmoothMore lowers it by 100 to match the base
	/// it gives the noise area.
	/// </summary>
	private float pondHeight;

	public Transform treesParent;

	public Transform grassParent1Day;

	public Transform grassParent2Day;

	public Transform grassParent1Night;

	public Transform grassParent2Night;

	public Transform pond;

	private Transform tpond;

	/// <summary>
	/// Defaults for the fractal noise parameters used by the mountain heights.
	/// </summary>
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

	/// <summary>
	/// Must run before ActivateTerrain, because it records the inspector offsets before
	/// Create2DArray changes them.
	/// </summary>
	public virtual void Start()
	{
		plantsArr = new List<object>();
		origBaseOffset = baseSideOffset + 1;
		origBaseSideOffset = baseSideOffset;
		origSideOffset = sideOffset;
		if (!(bool)(MeshFilter)GetComponent(typeof(MeshFilter)))
		{
			gameObject.AddComponent(typeof(MeshFilter));
		}
		if (!(bool)(MeshRenderer)GetComponent(typeof(MeshRenderer)))
		{
			gameObject.AddComponent<MeshRenderer>();
		}
		// Create2DArray overwrites sideDownOffset, but myColliderOffset keeps this unenlarged
		// sideOffset - 15 for GenerateCollider.
		sideDownOffset = sideOffset - 10;
		myColliderOffset = sideOffset - 15;
		if (mountainWidthFactor <= 0f)
		{
			mountainWidthFactor = 1f;
		}
	}

	/// <summary>
	/// The order matters: the grid must exist before smoothing, the mesh vertices and canPlant
	/// before decorations and colliders, and innerArray only until GenerateMesh has read its
	/// spacing.
	/// </summary>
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
		// The coroutine runs synchronously up to its first yield, so the pond, trees, rocks and
		// first grass pass are placed before GenerateCollider runs.
		if (GUISettingss.decorate && Application.loadedLevelName == "Game")
		{
			StartCoroutine(GenerateDecorations());
		}
		GenerateCollider();
		ModifyBlendmap();
		innerArray = null;
		myColliderObj.gameObject.active = false;
		myColliderObj.gameObject.active = true;
	}

	/// <summary>
	/// Undoes ActivateTerrain: it clears the mesh and destroys the collider container, plants,
	/// pond, inner wall and blend map copy, but keeps the cached original blend map.
	/// </summary>
	public virtual void DeactivateTerrain()
	{
		isActive = false;
		// Create2DArray grows both offsets in place on every call, so restoring them keeps
		// repeated activations from compounding.
		if (hasChanged)
		{
			sideOffset = (int)origSideOffset;
			baseSideOffset = (int)origBaseSideOffset;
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
		if ((bool)flatInside)
		{
			UnityEngine.Object.Destroy(((MeshFilter)flatInside.GetComponent(typeof(MeshFilter))).sharedMesh);
		}
		UnityEngine.Object.Destroy(flatInside);
		UnityEngine.Object.Destroy(blendMapCopy);
	}

	/// <summary>
	/// Seeds the grid: the rows before and after the line repeat the first and last line heights,
	/// the three line columns copy each smoothed point's height, and every other cell starts at 0.
	/// </summary>
	public virtual void Create2DArray()
	{
		List<List<object>> heights = new List<List<object>>();
		// Scales the offsets by the smoothing factor; for example sideOffset 5 with
		// lineSmoothFactor 2 becomes 5 + 4 * 2 = 13.
		sideOffset += (sideOffset - 1) * lineSmoothFactor;
		baseSideOffset += (baseSideOffset - 1) * lineSmoothFactor;
		sideDownOffset = sideOffset - 15;
		hasChanged = true;
		innerArray = Smoother.SmoothArray(GUISettingss.currentTrackPoints, lineSmoothFactor);
		// One row per smoothed point plus sideOffset padding rows at each end.
		arrayLength = innerArray.Length + sideOffset * 2;
		// For example baseSideOffset 4 and extensionFactor 3 give 4 * 2 * 3 + 3 = 27, so each row
		// holds 27 + 3 = 30 cells.
		arrayWidth = baseSideOffset * 2 * extensionFactor + 3;

		int row = 0;
		int column = 0;
		row = 0;
		while (row < arrayLength)
		{
			heights.Add(new List<object>());
			column = 0;
			while (column < arrayWidth + 2 + 1)
			{
				heights[row].Add(0f);
				if (row < sideOffset)
				{
					heights[row][column] = innerArray[0].y;
				}
				else if (row >= arrayLength - sideOffset - 1)
				{
					heights[row][column] = innerArray[innerArray.Length - 1].y;
				}
				else if (column >= baseSideOffset && column <= baseSideOffset + 2 && row >= sideOffset)
				{
					// Row sideOffset maps to the first smoothed point, so line columns follow the
					// track one point per row.
					heights[row][column] = innerArray[row - sideOffset].y;
				}
				column++;
			}
			row++;
		}

		float heightSum = 0f;
		// The pond level is the mean height of the 20 line points around the middle of the line,
		// or of all the points of a shorter line. The loop runs from Length / 2 - 10 up to Length /
		// 2 + 10, kept inside the line.
		row = Math.Max(0, (int)(innerArray.Length * 0.5f - 10f));
		while (row < Mathf.Min(innerArray.Length, innerArray.Length * 0.5f + 10f))
		{
			heightSum += innerArray[row].y;
			row++;
		}
		// For a 100-point line the loop covers rows 40 to 59, so the sum is divided by 20; a
		// 12-point line sums all 12 points.
		pondHeight = heightSum / Math.Min(20, innerArray.Length);
		mountainData = heights;
	}

	/// <summary>
	/// Both variants fill the cells that Create2DArray left at 0 and reshape the end rows.
	/// </summary>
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

	/// <summary>
	/// Fills the far side with noise, then joins both sides and both ends to it with parabolic
	/// slopes; each later pass reads heights written by an earlier one.
	/// </summary>
	public virtual void SmoothMore()
	{
		float noise = 0f;
		float flatten = 0f;
		float basin = 0f;
		float curvature = 0f;
		int row = 0;
		int column = 0;
		// Columns from 2 * baseSideOffset + 3 to the last cell get fractal noise; the columns
		// between them and the line are filled by the parabola pass below.
		float firstNoiseColumn = 2 * baseSideOffset + 3;
		row = 0;
		while (row < arrayLength)
		{
			column = (int)firstNoiseColumn;
			while (column < arrayWidth + 3)
			{
				// Time.time shifts the noise input, so each activation gives a different mountain.
				noise = 100f * fractal.HybridMultifractal(row * scaleX + Time.time, column * scaleY + Time.time, offset);
				// This is a squared-distance falloff around row 250, column 20, with columns
				// weighted 20 times more heavily. Near that point flatten goes to 0 and flattens the
				// noise, and basin goes to -150, which carves the pond basin. At row 250, column 22
				// the value is (0 * -2 + 4 * 20) * 0.0001 = 0.008, so basin = 8 - 150 = -142.
				float falloff = ((row - 250) * (row - 252) + (column - 20) * (column - 20) * 20) * 0.0001f;
				flatten = Mathf.Clamp(falloff, 0f, 1f);
				basin = Mathf.Clamp(falloff, 0f, 0.15f) * 1000f - 150f;
				mountainData[row][column] = noise * flatten + pondHeight - 100f + basin;
				column++;
			}
			row++;
		}
		// Matches the pond level to the pondHeight - 100 base added to every noise cell above.
		pondHeight -= 100f;

		// Only rows between the two end zones are shaped here; the end rows are reshaped from row
		// sideDownOffset afterwards.
		row = sideDownOffset;
		while (row < arrayLength - sideDownOffset)
		{
			column = 0;
			while (column < firstNoiseColumn)
			{
				if (column < baseSideOffset)
				{

					// Left side: at column 0 the height ends near -(maxLineHeight + heightOffset);
					// for example with baseSideOffset 4, line height 100, maxLineHeight 200 and
					// heightOffset 0, curvature is -18.75 and column 0 gets 100 - 18.75 * 3.75² ≈
					// -163.7, column 3 about 89.5.
					curvature = (0f - (float.Parse(mountainData[row][baseSideOffset].ToString()) + GUISettingss.maxLineHeight + heightOffset)) / Mathf.Pow(baseSideOffset, 2f);
					mountainData[row][column] = float.Parse(mountainData[row][baseSideOffset].ToString()) + curvature * Mathf.Pow((float)baseSideOffset - (float)column - 0.25f, 2f);
				}
				else if (column > baseSideOffset + 2)
				{
					// Columns right of the line rise along a parabola from the line height to the
					// first noise column, firstNoiseColumn, so the mountain joins the track without a step.
					curvature = (0f - float.Parse(mountainData[row][baseSideOffset].ToString()) + float.Parse(mountainData[row][(int)firstNoiseColumn].ToString())) / Mathf.Pow(baseSideOffset + 1, 2f);
					// At column firstNoiseColumn = 2 * baseSideOffset + 3 the factor column -
					// baseSideOffset - 2 equals baseSideOffset + 1, so the height lands exactly on
					// that noise value.
					mountainData[row][column] = float.Parse(mountainData[row][baseSideOffset].ToString()) + curvature * Mathf.Pow(column - baseSideOffset - 2, 2f);
				}
				column++;
			}
			row++;
		}
		// Start rows: each column falls from its row sideDownOffset height to exactly
		// -(maxLineHeight + heightOffset) at row 0, since the squared factor reaches
		// sideDownOffset².
		column = 0;
		while (column < arrayWidth + 2 + 1)
		{
			row = 0;
			while (row < sideDownOffset)
			{
				curvature = (0f - (float.Parse(mountainData[sideDownOffset][column].ToString()) + GUISettingss.maxLineHeight + heightOffset)) / Mathf.Pow(sideDownOffset, 2f);
				mountainData[row][column] = float.Parse(mountainData[sideDownOffset][column].ToString()) + curvature * Mathf.Pow(sideDownOffset - row, 2f);
				row++;
			}
			column++;
		}
		column = 0;
		while (column < arrayWidth + 2 + 1)
		{
			// End rows mirror the start rows, reaching -(maxLineHeight + heightOffset) at the last
			// row, where row - arrayLength + sideDownOffset + 1 equals sideDownOffset.
			row = arrayLength - sideDownOffset;
			while (row < arrayLength)
			{
				curvature = (0f - (float.Parse(mountainData[arrayLength - sideDownOffset - 1][column].ToString()) + GUISettingss.maxLineHeight + heightOffset)) / Mathf.Pow(sideDownOffset, 2f);
				mountainData[row][column] = float.Parse(mountainData[arrayLength - sideDownOffset - 1][column].ToString()) + curvature * Mathf.Pow(row - arrayLength + sideDownOffset + 1, 2f);
				row++;
			}
			column++;
		}
	}

	/// <summary>
	/// Used when extensionFactor is 1: a single noisy rise per row replaces the noise field, and
	/// that rise is smoothed along the track before use.
	/// </summary>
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
			// Per-row rise: the line height is subtracted, so adding it back later puts the far
			// side near maxLineHeight * 0.25 plus the noise term.
			array[num2] = GUISettingss.maxLineHeight * 0.25f - float.Parse(mountainData[num2][baseSideOffset].ToString()) + 100f * fractal.HybridMultifractal((float)num2 * scaleX + Time.time, (float)baseSideOffset * scaleX + Time.time, offset);

			num2++;
		}
		float num4 = 0f;
		int num5 = 0;
		num2 = 0;
		while (num2 < arrayLength)
		{
			// A 7-point moving average; the first and last 3 rows have no full window and keep
			// their raw value.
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
					// Right side: at column 2 * baseSideOffset + 2 the squared factor equals
					// baseSideOffset², so the height there is the line height plus the smoothed
					// rise.
					num = array2[num2] / Mathf.Pow(baseSideOffset, 2f);
					mountainData[num2][num3] = float.Parse(mountainData[num2][baseSideOffset].ToString()) + num * Mathf.Pow(num3 - baseSideOffset - 2, 2f);
				}
				num3++;
			}
			num2++;
		}
		// Columns are processed in order, so the line column's end rows are already lowered when
		// columns to its right read mountainData[row][baseSideOffset].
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

	/// <summary>
	/// Builds the terrain mesh in three zones: left-side columns, three line columns and right-side
	/// columns. It also fills canPlant, stores the normals for grass and then builds the inner
	/// wall.
	/// </summary>
	public virtual void GenerateMesh()
	{
		Mesh mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
		myMeshVertices = new Vector3[arrayLength * (arrayWidth + 2 + 1)];
		int[] triangles = new int[(arrayLength - 1) * (arrayWidth + 2 + 1 - 1) * 6];
		Vector2[] uvs = new Vector2[arrayLength * (arrayWidth + 2 + 1)];
		// Row spacing comes from the first two smoothed points, so the line needs at least two
		// points and is laid out at that one spacing.
		float rowSpacing = innerArray[1].x - innerArray[0].x;
		float columnSpacing = GUISettingss.lineWidth * mountainWidthFactor * (1f / (lineSmoothFactor + 1f));
		// The grid starts sideOffset rows before the first line point, which covers the padding
		// rows.
		float startX = innerArray[0].x - rowSpacing * sideOffset;
		float leftEdgeZ = 0f - mountainWidthFactor * GUISettingss.lineWidth * origBaseOffset;
		float slope = 0f;
		float slopeNext = 0f;
		float columnSlope = 0f;
		float columnSlopeNext = 0f;
		// One flag per interior cell, row-major by column offset from baseSideOffset + 6, with a
		// stride of arrayLength - 2 * sideDownOffset (plantStride). GenerateDecorations reads it with the
		// same stride.
		canPlant = new bool[(arrayLength - 2 * sideDownOffset) * (arrayWidth - baseSideOffset - 7)];
		float plantStride = arrayLength - 2 * sideDownOffset;
		int row = 0;
		int column = 0;
		row = 0;
		while (row < arrayLength)
		{
			column = 0;
			while (column < arrayWidth + 2 + 1)
			{
				if (column > baseSideOffset + 2)
				{
					// Right side: z starts one lineWidth out and each further column adds
					// lineWidth * mountainWidthFactor / (lineSmoothFactor + 1).
					myMeshVertices[column * arrayLength + row] = new Vector3(startX + row * rowSpacing, float.Parse(mountainData[row][column].ToString()), GUISettingss.lineWidth + ((float)column - (float)baseSideOffset - 2f) * GUISettingss.lineWidth * mountainWidthFactor * (1f / (lineSmoothFactor + 1f)));

					if (column >= baseSideOffset + 6 && column < arrayWidth - 1 && row >= sideDownOffset && row < arrayLength - sideDownOffset)
					{
						slope = Mathf.Abs((float.Parse(mountainData[row][column].ToString()) - float.Parse(mountainData[row - 1][column].ToString())) / rowSpacing);
						slopeNext = Mathf.Abs((float.Parse(mountainData[row + 1][column].ToString()) - float.Parse(mountainData[row][column].ToString())) / rowSpacing);
						columnSlope = Mathf.Abs((float.Parse(mountainData[row][column].ToString()) - float.Parse(mountainData[row][column - 1].ToString())) / columnSpacing);
						columnSlopeNext = Mathf.Abs((float.Parse(mountainData[row][column + 1].ToString()) - float.Parse(mountainData[row][column].ToString())) / columnSpacing);
						slope = Mathf.Max(Mathf.Max(Mathf.Max(slope, slopeNext), columnSlope), columnSlopeNext);
						// A cell is plantable only when its steepest slope to any of its four
						// neighbours stays below maxSlope. Row steps are divided by the row
						// spacing rowSpacing, column steps by the column spacing columnSpacing.
						canPlant[(column - baseSideOffset - 6) * (int)plantStride + (row - sideDownOffset)] = ((slope < maxSlope) ? true : false);

						// Cells more than 300 above the pond level are unplantable whatever their
						// slope.
						if (float.Parse(mountainData[row][column].ToString()) > pondHeight + 300f)
						{
							canPlant[(column - baseSideOffset - 6) * (int)plantStride + (row - sideDownOffset)] = false;
						}
					}
				}
				else if (column < baseSideOffset)
				{
					// Left side: z runs from -lineWidth * origBaseOffset in steps of lineWidth /
					// (lineSmoothFactor + 1), unaffected by mountainWidthFactor.
					myMeshVertices[column * arrayLength + row] = new Vector3(startX + row * rowSpacing, float.Parse(mountainData[row][column].ToString()), leftEdgeZ / mountainWidthFactor + column * GUISettingss.lineWidth * (1f / (lineSmoothFactor + 1f)));
				}
				else
				{
					// This simplifies to (column - baseSideOffset - 1) * lineWidth, so the three
					// line columns sit at z = -lineWidth, 0 and lineWidth.
					myMeshVertices[column * arrayLength + row] = new Vector3(startX + row * rowSpacing, float.Parse(mountainData[row][column].ToString()), leftEdgeZ / mountainWidthFactor + ((float)column - (float)baseSideOffset + origBaseOffset - 1f) * GUISettingss.lineWidth);
				}
				column++;
			}
			row++;
		}
		int index = 0;
		int cellRow = 0;
		int cellColumn = 0;
		cellRow = 0;
		// Each grid cell becomes two triangles over the column-major layout: (c, r), (c+1, r), (c,
		// r+1) and (c+1, r), (c+1, r+1), (c, r+1).
		while (cellRow < arrayLength - 1)
		{
			cellColumn = 0;
			while (cellColumn < arrayWidth + 2 + 1 - 1)
			{
				triangles[index++] = cellColumn * arrayLength + cellRow;
				triangles[index++] = (cellColumn + 1) * arrayLength + cellRow;
				triangles[index++] = cellColumn * arrayLength + cellRow + 1;
				triangles[index++] = (cellColumn + 1) * arrayLength + cellRow;
				triangles[index++] = (cellColumn + 1) * arrayLength + cellRow + 1;
				triangles[index++] = cellColumn * arrayLength + cellRow + 1;
				cellColumn++;
			}
			cellRow++;
		}
		// UVs span 0 to 1, with u along the rows and v across the columns.
		float uStep = 1f / (arrayLength - 1);
		float vStep = 1f / (arrayWidth + 2 + 1 - 1);
		int uvRow = 0;
		int uvColumn = 0;
		uvRow = 0;
		while (uvRow < arrayLength)
		{
			uvColumn = 0;
			while (uvColumn < arrayWidth + 2 + 1)
			{
				uvs[uvColumn * arrayLength + uvRow] = new Vector2(uvRow * uStep, uvColumn * vStep);
				uvColumn++;
			}
			uvRow++;
		}
		mesh.vertices = myMeshVertices;
		mesh.triangles = triangles;
		mesh.uv = uvs;
		GetComponent<Renderer>().material = MeshMaterial;

		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		// Normals are copied out because the grass passes tilt each blade to the normal of its
		// cell.
		myMeshNormals = mesh.normals;
		GenerateFlat();
	}

	/// <summary>
	/// Stops the pond shader's _Speed while the recorder is paused, ended or stopping, and sets it
	/// to 0.1 otherwise.
	/// </summary>
	public virtual void Update()
	{
		if ((bool)tpond)
		{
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

	/// <summary>
	/// Places the pond first, then trees and rocks from canPlant on a jittered grid, then two grass
	/// bands. Each grass band is merged into one mesh after a frame.
	/// </summary>
	public virtual IEnumerator GenerateDecorations()
	{
		if (GUISettingss.decorate)
		{
			// A temporary MeshCollider lets the rim raycasts below hit this terrain; it is removed
			// again after the check.
			gameObject.AddComponent<MeshCollider>();
			tpond = Instantiate(pond);
			tpond.name = "Pond";
			Vector3 position = tpond.position;
			position.y = pondHeight;
			tpond.position = position;
			Vector3[] vertices = ((MeshFilter)tpond.GetComponent(typeof(MeshFilter))).mesh.vertices;
			bool rimOverGround = false;
			for (int i = 0; i < vertices.Length; i++)
			{
				// Pond vertices are scaled by 900 into world positions; only rim points more than
				// 850 from the centre are tested, and any ground hit below one discards the pond.
				vertices[i] = vertices[i] * 900f + tpond.position;
				if (Vector3.Distance(vertices[i], tpond.position) > 850f && Physics.Raycast(vertices[i], -Vector3.up))
				{
					rimOverGround = true;
				}
			}
			if (rimOverGround)
			{
				Destroy(tpond.gameObject);
			}
			Destroy(GetComponent("MeshCollider"));
		}
		Transform foliageParent = treesParent;
		Transform foliage = null;
		int row = 0;
		int column = 0;
		int sample = 0;
		int sampleColumn = 0;
		int decorationIndex = 0;
		int cellIndex = 0;
		// Random.Range(1, 10) returns 1 to 9, so a value below 8 picks a tree 7 times in 9 where
		// planting is allowed.
		int treeOdds = 8;
		int rndOffset = 10;
		int rowSteps = 10;
		int columnSteps = 10;
		// Trees are sampled on a grid of about 10 by 10 steps over the interior. rowStep and columnStep
		// are the step sizes; a narrow terrain steps one column at a time.
		int rowStep = (arrayLength - 2 * sideDownOffset) / rowSteps;
		int columnStep = Math.Max(1, (arrayWidth - 7 - baseSideOffset) / columnSteps);
		float plantStride = arrayLength - 2 * sideDownOffset;
		int rowCount = 0;
		int columnCount = 0;
		row = sideDownOffset;
		while (row < arrayLength - sideDownOffset)
		{
			rowCount++;
			columnCount = 0;
			column = baseSideOffset + 6;
			while (column < arrayWidth - 1)
			{
				columnCount++;
				decorationIndex = UnityEngine.Random.Range(0, decorations.Length);
				// Row jitter is -10 to 9, or 0 to 9 near row 0, plus 3 on odd columns; integer
				// Random.Range excludes its maximum.
				sample = row + UnityEngine.Random.Range((row - rndOffset > 0) ? (-rndOffset) : 0, rndOffset) + ((column % 2 == 0) ? 0 : (rndOffset / 3));
				// Random.Range(-1, 1) yields only -1 or 0, so the sample shifts at most one column
				// left.
				sampleColumn = column + UnityEngine.Random.Range((column - 1 > 0) ? (-1) : 0, 1);
				cellIndex = (int)((sampleColumn - baseSideOffset - 6) * plantStride + (sample - sideDownOffset));
				// Skips samples past the eighth column step, samples whose cell index is out of
				// canPlant, and the first four columns of the fifth to seventh row steps.
				if (!((columnCount < 5 && rowCount > 4 && rowCount < 8) || columnCount > 8 || cellIndex <= 0 || cellIndex >= canPlant.Length))
				{
					if (canPlant[(sampleColumn - baseSideOffset - 6) * (int)plantStride + (sample - sideDownOffset)] && UnityEngine.Random.Range(1, 10) < treeOdds)
					{
						foliage = UnityEngine.Object.Instantiate(decorations[decorationIndex]);
						foliage.parent = foliageParent;
						foliage.localPosition = myMeshVertices[sampleColumn * arrayLength + sample];
						foliage.localScale = Vector3.one * UnityEngine.Random.Range(15f, 20f);
						foliage.localRotation = Quaternion.Euler(0f, UnityEngine.Random.Range(0, 360), 0f);
						// Rocks are only placed when decoration is on, and both kinds are recorded
						// for DeactivateTerrain.
						plantsArr.Add(foliage);
					}
					else if (GUISettingss.decorate)
					{
						foliage = UnityEngine.Object.Instantiate(rock);
						foliage.parent = foliageParent;
						foliage.localPosition = myMeshVertices[sampleColumn * arrayLength + sample];
						foliage.localScale = Vector3.one * UnityEngine.Random.Range(100f, 200f);
						foliage.localRotation = Quaternion.Euler(UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360), 0f);
						plantsArr.Add(foliage);
					}
				}
				column += columnStep;
			}
			row += rowStep;
		}
		// The grass rows run 8 rows past the interior at each end; bladesPerCell is the number of
		// tries between two columns.
		int grassOverhang = 8;
		int bladesPerCell = 6;
		if (GUISettingss.decorate)
		{
			Transform combGrass = null;
			combGrass = grassParent1Day;
			if (GUISettingss.nightMode)
			{
				combGrass = grassParent1Night;
			}
			row = 0;
			column = 0;
			sample = 0;
			sampleColumn = 0;
			decorationIndex = 0;
			cellIndex = 0;
			rndOffset = 0;
			// Grass columns here are the absolute columns 7 to 9, not offsets from baseSideOffset.
			for (row = sideDownOffset - grassOverhang; row < arrayLength - sideDownOffset + grassOverhang; row++)
			{
				for (column = 7; column < 10; column++)
				{
					for (sample = 0; sample < bladesPerCell; sample++)
					{
						// A try is skipped one time in three, for the last three tries on column
						// 9, or where the vertex lies more than 30 units from the previous row's
						// vertex.
						if (UnityEngine.Random.Range(0, 3) == 0 || (column == 9 && sample > 2) || Vector3.Distance(myMeshVertices[column * arrayLength + row], myMeshVertices[column * arrayLength + row - 1]) > 30f)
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
						// Blades spread evenly between this column and the next, at fractions 0,
						// 1/6 and so on up to 5/6.
						foliage.localPosition = Vector3.Lerp(myMeshVertices[column * arrayLength + row], myMeshVertices[(column + 1) * arrayLength + row], (float)sample / bladesPerCell);
						// Column 7 blades are lowered from -10 up to 0 as the try index rises.
						if (column == 7)
						{
							foliage.Translate(new Vector3(0f, -10f + 2f * sample, 0f));
						}
						Vector3 localEulerAngles = foliage.localEulerAngles;
						// The z tilt is the normal's angle in degrees minus 90, so an upward
						// normal (0, 1, 0) gives atan2 = 90° and no tilt.
						localEulerAngles.z = 57.29578f * Mathf.Atan2(myMeshNormals[column * arrayLength + row].y, myMeshNormals[column * arrayLength + row].x) - 90f;
						foliage.localEulerAngles = localEulerAngles;
						foliage.localScale = new Vector3(3f, 1f, 3f) * UnityEngine.Random.Range(12f, 15f);
						foliage.Rotate(0f, UnityEngine.Random.Range(0, 360), 0f);
					}
				}
			}
			canPlant = null;
			foliage = null;
			foliageParent = null;
			// Waits one frame before merging the blades.
			yield return null;
			MeshFilter[] componentsInChildren = combGrass.GetComponentsInChildren<MeshFilter>();
			// With fewer than 4000 blades they are merged into the parent's mesh and the children
			// are deactivated; above that they stay as separate objects.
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
			row = 0;
			column = 0;
			sample = 0;
			sampleColumn = 0;
			decorationIndex = 0;
			cellIndex = 0;
			rndOffset = 0;
			for (row = sideDownOffset - grassOverhang; row < arrayLength - sideDownOffset + grassOverhang; row++)
			{
				for (column = 10; column < 16; column++)
				{
					for (sample = 0; sample < 4; sample++)
					{
						// The second band covers columns 10 to 15 with 4 tries each, skipping half
						// at random and the first three tries on column 10.
						if (UnityEngine.Random.Range(0, 2) == 0 || (column == 10 && sample < 3) || Vector3.Distance(myMeshVertices[column * arrayLength + row], myMeshVertices[column * arrayLength + row - 1]) > 30f)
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
						// Fractions 0.1, 0.35, 0.6 and 0.85 place the blades between the two
						// columns; column 12 blades are lowered by 1.5 per try.
						foliage.localPosition = Vector3.Lerp(myMeshVertices[column * arrayLength + row], myMeshVertices[(column + 1) * arrayLength + row], sample / 4f + 0.1f);
						if (column == 12)
						{
							foliage.Translate(new Vector3(0f, -(1.5f * sample), 0f));
						}
						Vector3 localEulerAngles2 = foliage.localEulerAngles;
						localEulerAngles2.z = 57.29578f * Mathf.Atan2(myMeshNormals[column * arrayLength + row].y, myMeshNormals[column * arrayLength + row].x) - 90f;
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
			// Too many blades ends the coroutine with the second band left unmerged.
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

	/// <summary>
	/// Lays one box collider per line segment along column baseSideOffset and records each midpoint
	/// in TerrainControl.trace. The container is parented to this object's parent.
	/// </summary>
	public virtual void GenerateCollider()
	{
		Vector3 start = default(Vector3);
		Vector3 segment = default(Vector3);
		float angle = 0f;
		TerrainControl.trace = new List<Vector3>();
		myColliderObj = new GameObject("ColliderContainer").transform;
		myColliderObj.parent = base.transform.parent;
		myColliderObj.position = Vector3.zero;
		// The last segment reads row + 1 = arrayLength - myColliderOffset + 1, so myColliderOffset
		// must be at least 2 to stay inside the grid.
		for (int row = myColliderOffset - 1; row < arrayLength - myColliderOffset + 1; row++)
		{
			start = myMeshVertices[baseSideOffset * arrayLength + row];
			segment = myMeshVertices[baseSideOffset * arrayLength + row + 1] - start;
			float magnitude = segment.magnitude;
			// Length and angle are taken before z is set, so the box only moves 100 along z; a
			// segment from (0,0) to (10,10) gives length 14.14, a 45° angle and a centre at (5, 5,
			// z + 100).
			segment.z = 200f;
			angle = 57.29578f * Mathf.Atan2(segment.y, segment.x);
			segment = start + segment * 0.5f;
			TerrainControl.trace.Add(segment);
			intCubeCol = UnityEngine.Object.Instantiate(cubeCol, segment, Quaternion.Euler(0f, 0f, angle));
			// Shifts the box 12.5 along its own rotated up axis, so its top stays near the surface
			// of the sloped segment.
			intCubeCol.transform.position -= intCubeCol.transform.up * 12.5f;
			intCubeCol.transform.parent = myColliderObj.transform;
			Vector3 localScale = intCubeCol.transform.localScale;
			localScale.x = magnitude;
			intCubeCol.transform.localScale = localScale;
			((BoxCollider)intCubeCol.GetComponent(typeof(BoxCollider))).material = physMaterial;
		}
	}

	/// <summary>
	/// Paints a 3 by 6 pixel block per grid cell (row along x, column along y) into a temporary
	/// texture. It then adds that texture's blue channel onto a copy of the material's blend map.
	/// </summary>
	public virtual void ModifyBlendmap()
	{
		blendTexture = new Texture2D(arrayLength * 3, (arrayWidth + 2) * 6);
		float noiseLacunarity = 6.28f;
		float noiseH = 0.58f;
		float noiseOctaves = 8.319f;
		float noiseOffset = 1.04f;
		float noiseScale = 0.09f;
		// This replaces the mountain's noise generator with different parameters; the heights are
		// already built by this point.
		perlin = new Perlin();
		fractal = new FractalNoise(noiseH, noiseLacunarity, noiseOctaves, perlin);
		float heightStep = 0f;
		int pixelX = 0;
		int pixelY = 0;
		int blockX = 0;
		int blockY = 0;
		Color color = new Color(1f, 1f, 1f, 1f);
		float blue = 0f;
		int row = 0;
		int column = 0;
		row = 0;
		while (row < arrayLength)
		{
			column = 0;
			while (column < arrayWidth + 2)
			{
				if (column >= baseSideOffset + 2)
				{
					heightStep = float.Parse(mountainData[row][column].ToString()) - float.Parse(mountainData[row][column - 1].ToString());
					// A jump of 200 or more from the previous column paints the whole block a flat
					// 0.6 blue.
					if (Mathf.Abs(heightStep) >= 200f)
					{
						pixelX = blockX;
						while (pixelX < blockX + 3)
						{
							pixelY = blockY;
							while (pixelY < blockY + 6)
							{
								color = new Color(1f, 1f, 0.6f, 1f);
								blendTexture.SetPixel(pixelX, pixelY, color);
								pixelY++;
							}
							pixelX++;
						}
					}
					else
					{
						pixelX = blockX;
						while (pixelX < blockX + 3)
						{
							pixelY = blockY;
							while (pixelY < blockY + 6)
							{
								float deltaTime = Time.deltaTime;
								// Blue rises with the height step up the block; for a step of 100
								// the top row adds 0.005 * 100 * 0.05 * 5 = 0.125 to the noise.
								blue = fractal.HybridMultifractal(pixelX * noiseScale + deltaTime * 0.6f, pixelY * noiseScale + deltaTime * 0.6f, noiseOffset) * 0.3f + 0.005f * Mathf.Abs(heightStep) * 0.05f * (pixelY - blockY);
								color = new Color(1f, 1f, blue, 1f);
								blendTexture.SetPixel(pixelX, pixelY, color);
								pixelY++;
							}
							pixelX++;
						}
					}
				}
				else
				{
					// Left-side columns and the first line columns get noise only.
					pixelX = blockX;
					while (pixelX < blockX + 3)
					{
						pixelY = blockY;
						while (pixelY < blockY + 6)
						{
							float deltaTime2 = Time.deltaTime;
							blue = fractal.HybridMultifractal(pixelX * noiseScale + deltaTime2 * 0.6f, pixelY * noiseScale + deltaTime2 * 0.6f, noiseOffset) * 0.3f;
							color = new Color(1f, 1f, blue, 1f);
							blendTexture.SetPixel(pixelX, pixelY, color);
							pixelY++;
						}
						pixelX++;
					}
				}
				blockY += 6;
				column++;
			}
			blockX += 3;
			blockY = 0;
			row++;
		}
		blendTexture.Apply();
		// The original texture is fetched only once, so later rebuilds start from it rather than
		// from an earlier copy.
		if (!(bool)origBlendMap)
		{
			origBlendMap = GetComponent<Renderer>().material.GetTexture("_BlendMap");
		}
		Texture2D texture2D = blendMapCopy = (Texture2D)UnityEngine.Object.Instantiate(origBlendMap);
		// The blue channel is added to a copy of the material's own blend map, kept from the first
		// build, so that texture stays unchanged; DeactivateTerrain destroys the copy.
		TextureScaler.scale(blendTexture, texture2D.width, texture2D.height, FilterMode.Bilinear);
		row = 0;
		while (row < texture2D.width)
		{
			column = 0;
			while (column < texture2D.height)
			{
				Color pixel = blendTexture.GetPixel(row, column);
				color = texture2D.GetPixel(row, column);
				color.b += pixel.b;
				texture2D.SetPixel(row, column, color);
				column++;
			}
			row++;
		}
		texture2D.Apply();
		GetComponent<Renderer>().material.SetTexture("_BlendMap", texture2D);
	}

	/// <summary>
	/// Writes a _TrackMap texture of 10 by 20 pixel blocks per cell, transparent on columns
	/// baseSideOffset and baseSideOffset + 1 and opaque elsewhere; ActivateTerrain destroys it on
	/// the next build.
	/// </summary>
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

	/// <summary>
	/// Builds a one-quad-wide strip under the line column, from y = -3000 up to the line edge at
	/// column baseSideOffset, drawn with insideMaterial.
	/// </summary>
	public virtual void GenerateFlat()
	{
		flatInside = new GameObject();
		flatInside.name = "FlatInside";
		flatInside.transform.parent = base.transform;
		flatInside.transform.localPosition = Vector3.zero;
		Mesh mesh = new Mesh();
		Vector3[] vertices = new Vector3[arrayLength * 2];
		int[] triangles = new int[(arrayLength - 1) * 6];
		Vector2[] uvs = new Vector2[arrayLength * 2];
		int row = 0;
		int side = 0;
		row = 0;
		while (row < arrayLength)
		{
			side = 0;
			while (side < 2)
			{
				if (side == 0)
				{
					// The bottom edge takes x from column 0 of the row, which matches the line
					// column because every column in a row shares the same x, and z from column
					// baseSideOffset.
					vertices[row] = myMeshVertices[row];
					vertices[row].z = myMeshVertices[baseSideOffset * arrayLength + row].z;
					vertices[row].y = -3000f;
				}
				else
				{
					// The top edge is the line column's own vertices, so the wall meets the
					// terrain surface exactly.
					vertices[arrayLength + row] = myMeshVertices[baseSideOffset * arrayLength + row];
				}
				side++;
			}
			row++;
		}
		int index = 0;
		int cellRow = 0;
		int cellColumn = 0;
		cellRow = 0;
		while (cellRow < arrayLength - 1)
		{
			cellColumn = 0;
			while (cellColumn < 1)
			{
				// The same two-triangle layout as the main mesh, with one column of cells.
				triangles[index++] = cellColumn * arrayLength + cellRow;
				triangles[index++] = (cellColumn + 1) * arrayLength + cellRow;
				triangles[index++] = cellColumn * arrayLength + cellRow + 1;
				triangles[index++] = (cellColumn + 1) * arrayLength + cellRow;
				triangles[index++] = (cellColumn + 1) * arrayLength + cellRow + 1;
				triangles[index++] = cellColumn * arrayLength + cellRow + 1;
				cellColumn++;
			}
			cellRow++;
		}
		float uStep = 1f / (arrayLength - 1);
		float vStep = 1f;
		int uvRow = 0;
		int uvColumn = 0;
		uvRow = 0;
		while (uvRow < arrayLength)
		{
			uvColumn = 0;
			while (uvColumn < 2)
			{
				uvs[uvColumn * arrayLength + uvRow] = new Vector2(uvRow * uStep, uvColumn * vStep);
				uvColumn++;
			}
			uvRow++;
		}
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.uv = uvs;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		((MeshFilter)flatInside.AddComponent(typeof(MeshFilter))).mesh = mesh;
		MeshRenderer meshRenderer = (MeshRenderer)flatInside.AddComponent(typeof(MeshRenderer));
		meshRenderer.material = insideMaterial;
		// The wall neither casts nor receives shadows; DeactivateTerrain destroys both this mesh
		// and its object.
		meshRenderer.castShadows = false;
		meshRenderer.receiveShadows = false;
	}
}
