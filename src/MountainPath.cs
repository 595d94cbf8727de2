/*
 * Builds a procedural mountain terrain mesh around a smoothed track line, and tears it down again.
 * ActivateTerrain runs the steps in a fixed order. Create2DArray fills mountainData as a height
 * grid, and AddNoise shapes the slopes and end ramps. GenerateMesh turns the grid into vertices,
 * cached in myMeshVertices, and builds the flat inner wall; decorations and a chain of box
 * colliders are then placed from those vertices. Spawned objects are kept in plantsArr, so
 * DeactivateTerrain can destroy them and restore the offsets that Create2DArray enlarges.
 * ModifyBlendmap and CreateTrackmap paint the material's _BlendMap texture.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable] 
public class MountainPath : MonoBehaviour
{
	public GameObject cubeCol;
	public Transform[] decorations;
	public Transform rock;
	public int baseSideOffset;
	public int sideOffset;
	public int lineSmoothFactor;
	public float noiseAmplitude;
	public float downHeight;
	public Material MeshMaterial;
	public Material MeshMaterialDecor;
	public Material insideMaterial;
	public PhysicsMaterial physMaterial;
	public float lacunarity = 6.18f;
	public float h = 0.69f;
	public float octaves = 8.379f;
	public float offset = 0.75f;
	public float scale = 0.09f;
	public Transform waterfall;
	public Transform retainer;
	private GameObject flatInside;
	/// <summary>
	/// Every decoration, rock, waterfall and retainer transform that GenerateDecorations spawns is
	/// added here, so DeactivateTerrain can destroy them.
	/// </summary>
	private List<System.Object> plantsArr;
	private Vector3[] innerArray;
	private float origBaseSideOffset;
	private float origSideOffset;
	private GameObject intCubeCol;
	/// <summary>
	/// Height grid indexed [row][column]. There are arrayLength rows along the track, and each row
	/// holds arrayWidth + 3 boxed floats, which the code reads back through float.Parse of
	/// ToString.
	/// </summary>
	private List<List<System.Object>> mountainData;
	private bool isActive;
	private int arrayLength;
	private int arrayWidth;
	private int sideDownOffset;
	private Perlin perlin;
	private FractalNoise fractal;
	private Transform myColliderObj;
	private int myColliderOffset;
	private Vector3[] myMeshVertices;
	private Texture2D blendTexture; 
	private Texture2D trackTexture; 
	private bool hasChanged = false;
	private bool isLoaded;

	public virtual void Start()
	{
		plantsArr = new List<System.Object>();
		// The originals are kept so DeactivateTerrain can undo the enlargement that Create2DArray
		// applies to sideOffset on every activation.
		this.origBaseSideOffset = this.baseSideOffset;
		this.origSideOffset = this.sideOffset;
		if (!(MeshFilter) this.GetComponent(typeof(MeshFilter)))
		{
			this.gameObject.AddComponent(typeof(MeshFilter));
		}
		if (!(MeshRenderer) this.GetComponent(typeof(MeshRenderer)))
		{
			this.gameObject.AddComponent<MeshRenderer>();
		}
		// Both derived offsets use sideOffset before Create2DArray enlarges it, so they stay in
		// original row units. For example, sideOffset 30 gives 20 end-ramp rows and a collider
		// offset of 10.
		this.sideDownOffset = this.sideOffset - 10;
		this.myColliderOffset = this.sideOffset - 20;
	}

	public virtual void ActivateTerrain()
	{
		if (this.blendTexture)
		{
			UnityEngine.Object.Destroy(this.blendTexture);
		}
		if (this.trackTexture)
		{
			UnityEngine.Object.Destroy(this.trackTexture);
		}
		this.perlin = new Perlin();
		this.fractal = new FractalNoise(h, lacunarity, octaves, perlin);
		this.isActive = true;
		// Order matters: AddNoise needs the grid, GenerateMesh needs the shaped grid and
		// innerArray, and the decorations and collider read the myMeshVertices that GenerateMesh
		// writes.
		this.Create2DArray();
		this.AddNoise();
		this.GenerateMesh();
		if (GUISettingss.decorate && Application.loadedLevelName == "Game")
		{
			this.GenerateDecorations();
		}
		this.GenerateCollider();
		// innerArray is needed only up to GenerateMesh, which takes the x spacing from it.
		this.innerArray = null;
		myColliderObj.gameObject.active = false;
		myColliderObj.gameObject.active = true;
	}

	public virtual void DeactivateTerrain()
	{
		this.isActive = false;
		// Without this restore, each activation would enlarge sideOffset again, starting from the
		// already enlarged value.
		if (this.hasChanged)
		{
			this.sideOffset = (int)this.origSideOffset;
			this.baseSideOffset = (int)this.origBaseSideOffset;
		}
		((MeshFilter) this.GetComponent(typeof(MeshFilter))).mesh.Clear();
		UnityEngine.Object.Destroy(this.blendTexture);
		UnityEngine.Object.Destroy(this.trackTexture);
		if (myColliderObj != null)
		{
			UnityEngine.Object.Destroy(myColliderObj.gameObject);
		}

		// The loop runs before the list is replaced. The cast to Transform holds because only
		// transforms are ever added.
		foreach ( Transform plant in plantsArr)
		{
			UnityEngine.Object.Destroy(plant.gameObject);

		}
		if (plantsArr != null)
			plantsArr = new List<System.Object>();
    
		if (this.flatInside)
			UnityEngine.Object.Destroy(((MeshFilter) this.flatInside.GetComponent(typeof(MeshFilter))).sharedMesh);
		UnityEngine.Object.Destroy(this.flatInside);
	}

	public virtual void Create2DArray()
	{
		List<List<System.Object>> data = new List<List<System.Object>>();
		// Scales the end padding to the smoothed point density. With sideOffset 30 and
		// lineSmoothFactor 2, it becomes 30 + 29 * 2 = 88 rows at each end.
		this.sideOffset += (this.sideOffset - 1) * this.lineSmoothFactor;
		this.hasChanged = true;
		this.innerArray = Smoother.SmoothArray(GUISettingss.currentTrackPoints, this.lineSmoothFactor);
		// The smoothed track fills rows sideOffset to sideOffset + innerArray.Length - 1, with
		// sideOffset padding rows at each end. Columns baseSideOffset to baseSideOffset + 2 form
		// the track band, with baseSideOffset columns on the near side.
		this.arrayLength = innerArray.Length + sideOffset * 2;
		this.arrayWidth = this.baseSideOffset * 2 + 3;
		for (int i = 0; i < this.arrayLength; i++)
		{
			data.Add(new List<System.Object>());
			for (int j = 0; j < this.arrayWidth + 2 + 1; j++)
			{
				data[i].Add((float) 0);
				// Padding rows copy the first or last track height across every column. The
				// threshold arrayLength - sideOffset - 1 maps to the last smoothed point, so both
				// cases agree there. All other cells stay 0 until AddNoise.
				if (i < this.sideOffset)
				{
					data[i][j] = this.innerArray[0].y;
				}
				else if(i >= arrayLength - sideOffset -1)
				{
					data[i][j] = this.innerArray[this.innerArray.Length - 1].y;
				}
				else if (j == this.baseSideOffset || j == this.baseSideOffset + 1 || j == this.baseSideOffset + 2)
				{
					if (i >= this.sideOffset)
					{
						data[i][j] = this.innerArray[i - this.sideOffset].y;
					}
				}
			}
		}
		this.mountainData = data;
	}

	public virtual void AddNoise()
	{
		float height = 0;
		// Only rows sideDownOffset to arrayLength - sideDownOffset - 1 are shaped here; the outer
		// rows get the ramps below.
		for (int i = sideDownOffset; i < this.arrayLength - sideDownOffset; i++)
		{
			for (int j = 0; j < this.arrayWidth; j++)
			{
				if (j < this.baseSideOffset)
				{
					// Near side: a straight ramp from -(maxLineHeight + downHeight) at column 0 up
					// to the track height at column baseSideOffset. For example, track 100,
					// maxLineHeight 200, downHeight 50 and baseSideOffset 10 give -250 at column
					// 0, rising by 35 per column.
					height = (float.Parse(this.mountainData[i][this.baseSideOffset].ToString()) + GUISettingss.maxLineHeight + this.downHeight) / this.baseSideOffset;
					this.mountainData[i][j] = - GUISettingss.maxLineHeight - this.downHeight + height * j;
				}
				else if (j > this.baseSideOffset + 2)
				{
					// Far side: rises above the track height by a noise value clamped to 1300–1600
					// and scaled by (j - baseSideOffset - 2) / baseSideOffset, so the last column
					// (2 * baseSideOffset + 2) gets the full amount. Time.time feeds the noise, so
					// each activation gives a different ridge.
					height = Mathf.Clamp(100 * this.fractal.HybridMultifractal(i * this.scale + Time.time, j * this.scale + Time.time, this.offset) + 1200, 1300, 1600) * (0 + (j - this.baseSideOffset) - 2) / this.baseSideOffset;
					this.mountainData[i][j] = float.Parse(this.mountainData[i][this.baseSideOffset].ToString()) + height;
				}
			}
			// The three extra columns copy the last real column.
			for (int j = this.arrayWidth; j < this.arrayWidth + 2 + 1; ++j)
			{
				this.mountainData[i][j] = float.Parse(this.mountainData[i][this.arrayWidth - 1].ToString());
			}
		}
		// In this start cap, i is the column and j the row. Each column bends down along a
		// parabola from its value at row sideDownOffset to -(maxLineHeight + downHeight) at row 0.
		for (int i = 0; i < this.arrayWidth + 2 + 1; ++i)
		{
			for (int j = 0; j < this.sideDownOffset; ++j)
			{
				height = - (float.Parse(this.mountainData[this.sideDownOffset][i].ToString()) + GUISettingss.maxLineHeight + this.downHeight) / Mathf.Pow((this.sideDownOffset), 2);
				this.mountainData[j][i] = float.Parse(this.mountainData[this.sideDownOffset][i].ToString()) + height * Mathf.Pow((this.sideDownOffset - j), 2);
			}
		}
		// The end cap mirrors it. It is anchored on row arrayLength - sideDownOffset - 1 and
		// reaches the same low value at the last row, where the squared term equals sideDownOffset
		// squared.
		for (int i = 0; i < this.arrayWidth + 2 + 1; ++i)
		{
			for (int j = arrayLength - this.sideDownOffset; j < arrayLength; ++j)
			{
				height = - (float.Parse(this.mountainData[this.arrayLength - this.sideDownOffset - 1][i].ToString()) + GUISettingss.maxLineHeight + this.downHeight) / Mathf.Pow((this.sideDownOffset), 2);
				this.mountainData[j][i] = float.Parse(this.mountainData[this.arrayLength - this.sideDownOffset - 1][i].ToString()) + height * Mathf.Pow(j - this.arrayLength + this.sideDownOffset + 1, 2);
			}
		}
	}

	public virtual void GenerateMesh()
	{
		Mesh mesh = ((MeshFilter) this.GetComponent(typeof(MeshFilter))).mesh;
		// Vertices are stored column-major at index j * arrayLength + i, so each column is a
		// contiguous run of arrayLength vertices along the track.
		this.myMeshVertices = new Vector3[this.arrayLength * (this.arrayWidth + 2 + 1)];
		int[] triangles = new int[(this.arrayLength - 1) * (this.arrayWidth + 2 + 1 - 1) * 6];
		Vector2[] uvs = new Vector2[this.arrayLength * (this.arrayWidth + 2 + 1)];
		// The x spacing is taken from the first two smoothed points and applied uniformly. startX
		// places row sideOffset on the first track point.
		float stepX = this.innerArray[1].x - this.innerArray[0].x;
		float startX = this.innerArray[0].x - stepX * this.sideOffset;
		// From this start, column baseSideOffset sits at z = -lineWidth/2 and column
		// baseSideOffset + 1 at +lineWidth/2.
		float startZ = GUISettingss.lineWidth * (-0.5f - this.baseSideOffset);
		for (int i = 0; i < this.arrayLength; i++)
		{
			for (int j = 0; j < this.arrayWidth + 2 + 1; j++)
			{
				// Rows within sideOffset - 10 of either end get random x jitter of up to 10 *
				// noiseAmplitude. In the other rows, column baseSideOffset + 1 stays exact, and
				// every other column, baseSideOffset included, shifts toward -z by up to 80 *
				// noiseAmplitude.
				if ( i < this.sideOffset - 10 || i > arrayLength - sideOffset + 9)
				{
					this.myMeshVertices[j * this.arrayLength + i] = new Vector3(startX + i * stepX + UnityEngine.Random.Range( - this.noiseAmplitude,  this.noiseAmplitude) * 10, float.Parse(this.mountainData[i][j].ToString()), startZ + j * GUISettingss.lineWidth);
				}
				else if (j > this.baseSideOffset && j <= this.baseSideOffset + 1)
				{
					this.myMeshVertices[j * this.arrayLength + i] = new Vector3(startX + i * stepX,  float.Parse(this.mountainData[i][j].ToString()), startZ + j * GUISettingss.lineWidth);
				}
				else
				{					
					this.myMeshVertices[j * this.arrayLength + i] = new Vector3(startX + i * stepX, float.Parse(this.mountainData[i][j].ToString()), startZ + j * GUISettingss.lineWidth + UnityEngine.Random.Range(-this.noiseAmplitude, 0) * 80);
				
				}
			}
		}
		int triIndex = 0;
		for (int i = 0; i < this.arrayLength - 1; i++)
		{
			for (int j = 0; j < this.arrayWidth + 2 + 1 - 1; j++)
			{
				// Two triangles per grid cell, sharing the edge between (column j+1, row i) and
				// (column j, row i+1).
				triangles[triIndex++] = j * this.arrayLength + i;
				triangles[triIndex++] = (j + 1) * this.arrayLength + i;
				triangles[triIndex++] = j * this.arrayLength + i + 1;
				triangles[triIndex++] = (j + 1) * this.arrayLength + i;
				triangles[triIndex++] = (j + 1) * this.arrayLength + i + 1;
				triangles[triIndex++] = j * this.arrayLength + i + 1;
			}
		}
		// The UVs stretch the whole grid once over 0..1 in both directions.
		float uStep = 1.0f / (this.arrayLength - 1);
		float vStep = 1.0f / (this.arrayWidth + 2 + 1 - 1);
		for (int i = 0; i < this.arrayLength; i++)
		{
			for (int j = 0; j < this.arrayWidth + 2 + 1; j++)
			{
				uvs[j * this.arrayLength + i] = new Vector2(i * uStep, j * vStep);
			}
		}
		mesh.vertices = this.myMeshVertices;
		mesh.triangles = triangles;
		mesh.uv = uvs;
		if (GUISettingss.decorate)
		{
			((MeshRenderer) this.GetComponent(typeof(MeshRenderer))).material = this.MeshMaterialDecor;
		}
		else
		{
			((MeshRenderer) this.GetComponent(typeof(MeshRenderer))).material = this.MeshMaterial;
		}
		mesh.RecalculateNormals();
		// Tangents need the normals just computed, and GenerateFlat reads myMeshVertices, so these
		// calls follow the mesh assignments.
		this.RecalculateTangents(mesh);
		mesh.RecalculateBounds();
		this.GenerateFlat();
	}

	/// <summary>
	/// Adds per-triangle tangent (sdir) and bitangent (tdir) directions, derived from position and
	/// UV differences, into each of the triangle's vertices. Each result is then orthonormalised
	/// against its normal, and w stores the handedness as ±1.
	/// </summary>
	public virtual void RecalculateTangents(Mesh theMesh)
	{
		int vertexCount = theMesh.vertexCount;
		Vector3[] vertices = theMesh.vertices;
		Vector3[] normals = theMesh.normals;
		Vector2[] texcoords = theMesh.uv;
		int[] triangles = theMesh.triangles;
		int triangleCount = triangles.Length / 3;
		Vector4[] tangents = new Vector4[vertexCount];
		Vector3[] tan1 = new Vector3[vertexCount];
		Vector3[] tan2 = new Vector3[vertexCount];
		int tri = 0;
		for (int i = 0; i < triangleCount; i++)
		{
			int i1 = triangles[tri];
			int i2 = triangles[tri + 1];
			int i3 = triangles[tri + 2];
			Vector3 v1 = vertices[i1];
			Vector3 v2 = vertices[i2];
			Vector3 v3 = vertices[i3];
			Vector2 w1 = texcoords[i1];
			Vector2 w2 = texcoords[i2];
			Vector2 w3 = texcoords[i3];
			float x1 = v2.x - v1.x;
			float x2 = v3.x - v1.x;
			float y1 = v2.y - v1.y;
			float y2 = v3.y - v1.y;
			float z1 = v2.z - v1.z;
			float z2 = v3.z - v1.z;
			float s1 = w2.x - w1.x;
			float s2 = w3.x - w1.x;
			float t1 = w2.y - w1.y;
			float t2 = w3.y - w1.y;
			// Inverse of the UV determinant. The regular UV grid from GenerateMesh gives every
			// triangle a non-zero UV area.
			float r = 1.0f / (s1 * t2 - s2 * t1);
			Vector3 sdir = new Vector3((t2 * x1 - t1 * x2) * r, (t2 * y1 - t1 * y2) * r, (t2 * z1 - t1 * z2) * r);
			Vector3 tdir = new Vector3((s1 * x2 - s2 * x1) * r, (s1 * y2 - s2 * y1) * r, (s1 * z2 - s2 * z1) * r);
			tan1[i1] += sdir;
			tan1[i2] += sdir;
			tan1[i3] += sdir;
			tan2[i1] += tdir;
			tan2[i2] += tdir;
			tan2[i3] += tdir;
			tri += 3;
		}
		for (int i = 0; i < vertexCount; i++)
		{
			Vector3 n = normals[i];
			Vector3 t = tan1[i];
			Vector3.OrthoNormalize(ref n, ref t);
			tangents[i].x = t.x;
			tangents[i].y = t.y;
			tangents[i].z = t.z;
			// w is -1 when the summed bitangent points against normal × tangent.
			tangents[i].w = (Vector3.Dot(Vector3.Cross(n, t), tan2[i]) < 0.0f) ? -1.0f : 1.0f;
		}
		theMesh.tangents = tangents;
	}

	public virtual void GenerateDecorations()
	{
		Transform parentTransform = this.transform;
		Transform instance = null;
		Transform holder = null;
		int row = 0;
		int column = 0;
		int vertexRow = 0;
		int vertexColumn = 0;
		int decorationIndex = 0;
		int plantChance = 7;
		int jitter = 5;
		Vector3 edge = Vector3.zero;
		int rowDivisions = 10;
		int columnDivisions = 4;
		// Samples a lattice over the far-side slope. Rows step by a tenth of the shaped span, and
		// columns start just past the track band, at baseSideOffset + 3.
		int rowStep = (this.arrayLength - 2 * this.sideDownOffset) / rowDivisions;
		int columnStep = Math.Max(1, (this.arrayWidth - this.baseSideOffset - 4) / columnDivisions);
		int rowCount = 0;
		int columnCount = 0;
		bool shiftRow = false;
		for (row = this.sideDownOffset + 1; row < this.arrayLength - this.sideDownOffset - 1; row += rowStep)
		{
			++rowCount;
			columnCount = 0;
			for (column = this.baseSideOffset + 3; column < this.arrayWidth - 1; column += columnStep)
			{
				++columnCount;
				decorationIndex = UnityEngine.Random.Range(0, this.decorations.Length);
				// The row jitter is an integer in -5..4 (Random.Range excludes the max), or 0..4
				// near row 0. shiftRow flips after each placement, so alternate placements move
				// half a row step further.
				vertexRow = row + UnityEngine.Random.Range(row - jitter > 0 ? -jitter : 0, jitter) + (!shiftRow ? 0 : rowStep / 2);
				vertexColumn = column;
				// Only the first four columns of each row are used.
				if (columnCount <= 4)
				{
					// edge points from this vertex to the vertex one row earlier in the same
					// column; a plant is set 20–50 % along it.
					edge = this.myMeshVertices[vertexColumn * this.arrayLength + vertexRow - 1] - this.myMeshVertices[vertexColumn * this.arrayLength + vertexRow];
					// Random.Range(1, 10) yields 1..9, so values 1..6 (6 in 9) place a plant, and
					// only in lattice rows 3 to 9. Otherwise a rock is placed when decorate is
					// set.
					if (UnityEngine.Random.Range(1, 10) < plantChance && rowCount > 2 && rowCount < 10)
					{
						holder = new GameObject("Decoration").transform;
						holder.parent = parentTransform;
						instance = (Transform)UnityEngine.Object.Instantiate(this.decorations[decorationIndex]);
						instance.parent = holder;
						instance.localPosition = Vector3.zero;
						holder.localPosition = this.myMeshVertices[vertexColumn * this.arrayLength + vertexRow] + edge * UnityEngine.Random.Range((float) 0.2, (float) 0.5);
						holder.localScale = Vector3.one * UnityEngine.Random.Range(30f, 60f);
						holder.localRotation = Quaternion.Euler(290, 0, 0);
						foreach (Transform i in holder)
						{
							i.localRotation = Quaternion.Euler(0, UnityEngine.Random.Range(0, 360), 0);
						}
						this.plantsArr.Add(holder);
					}
					else if(GUISettingss.decorate)
					{
						instance = (Transform) UnityEngine.Object.Instantiate(rock);
						instance.parent = parentTransform;
						instance.localPosition = this.myMeshVertices[vertexColumn * this.arrayLength + vertexRow];
						instance.localScale = Vector3.one * UnityEngine.Random.Range(100f, 200f);
						instance.localRotation = Quaternion.Euler(UnityEngine.Random.Range(0, 360), UnityEngine.Random.Range(0, 360), 0);
						this.plantsArr.Add(instance);
					}
					shiftRow = !shiftRow;
				}
			}
		}
		holder = null;
		instance = null;
		parentTransform = null;
		UnityEngine.Vector3 startVertex;
		UnityEngine.Vector3 startPosition;
		UnityEngine.Vector3 endVertex;
		UnityEngine.Vector3 endPosition;
		UnityEngine.Vector3 startBackVertex;
		UnityEngine.Vector3 startBackPosition;
		if (GUISettingss.decorate)
		{
			// Waterfalls sit on the last shaped column, 70 rows from each end. Each one's particle
			// system is advanced 10 seconds by Simulate.
			instance = (Transform) UnityEngine.Object.Instantiate(waterfall, this.myMeshVertices[(this.arrayWidth - 1) * this.arrayLength + 70] + new Vector3(0, 0, -60), Quaternion.identity);
			((ParticleSystem) instance.GetComponent(typeof(ParticleSystem))).Simulate(10);
			if (GUISettingss.nightMode)
			{
				instance.gameObject.GetComponent<UnityEngine.Renderer>().material.SetColor("_TintColor", new UnityEngine.Color((float) 0.2, (float) 0.2392, (float) 0.2431, (float) 0.3764));
			}
			this.plantsArr.Add(instance);
			instance = (Transform) UnityEngine.Object.Instantiate(waterfall, this.myMeshVertices[(this.arrayWidth - 1) * this.arrayLength + this.arrayLength - 70] + new Vector3(0, 0, -60), Quaternion.identity);
			((ParticleSystem) instance.GetComponent(typeof(ParticleSystem))).Simulate(10);
			if (GUISettingss.nightMode)
			{
				instance.gameObject.GetComponent<UnityEngine.Renderer>().material.SetColor("_TintColor", new UnityEngine.Color((float) 0.2, (float) 0.2392, (float) 0.2431, (float) 0.3764));
			}
			this.plantsArr.Add(instance);

			startVertex = this.myMeshVertices[this.baseSideOffset * this.arrayLength + 70];
			startPosition = this.myMeshVertices[this.baseSideOffset * this.arrayLength + 70];
			// Retainers stand on track-column vertices 70 rows in from each end, with z and tilt
			// set by height. For example, y 600 gives heightRatio 0.5, z = -475 and an x tilt of
			// 7.5 degrees.
			float heightRatio = startVertex.y / 1200;
			startPosition.z = -500 + heightRatio * 50;
			instance = (Transform) UnityEngine.Object.Instantiate(retainer, startPosition, Quaternion.identity);
			instance.Rotate(new Vector3(15 - heightRatio * 15, 0, 0));
			this.plantsArr.Add(instance);
			endVertex = this.myMeshVertices[this.baseSideOffset * this.arrayLength + this.arrayLength - 70];
			endPosition = this.myMeshVertices[this.baseSideOffset * this.arrayLength + this.arrayLength - 70];
			heightRatio = endVertex.y / 1200;
			endPosition.z = -500 + heightRatio * 50;
			instance = (Transform) UnityEngine.Object.Instantiate(retainer, endPosition, Quaternion.identity);
			instance.Rotate(new Vector3(15 - heightRatio * 15, 0, 0));
			this.plantsArr.Add(instance);
			startBackVertex = this.myMeshVertices[this.baseSideOffset * this.arrayLength + 70];
			startBackPosition = this.myMeshVertices[this.baseSideOffset * this.arrayLength + 70];
			heightRatio = startBackVertex.y / 1200;
			// The back pair sits 200 units further toward -z, with its AudioSource and PauseScript
			// disabled.
			startBackPosition.z = -500 + heightRatio * 50 + -200;
			instance = (Transform) UnityEngine.Object.Instantiate(retainer, startBackPosition, Quaternion.identity);
			instance.Rotate(new Vector3(15 - heightRatio * 15, 0, 0));
			((AudioSource) instance.GetComponent(typeof(AudioSource))).enabled = false;
			((PauseScript) instance.GetComponent("PauseScript")).enabled = false;
			this.plantsArr.Add(instance);
			Vector3 endBackVertex = this.myMeshVertices[this.baseSideOffset * this.arrayLength + this.arrayLength - 70];
			Vector3 endBackPosition = this.myMeshVertices[this.baseSideOffset * this.arrayLength + this.arrayLength - 70];
			heightRatio = endBackVertex.y / 1200;
			endBackPosition.z = -500 + heightRatio * 50 + -200;
			instance = (Transform) UnityEngine.Object.Instantiate(retainer, endBackPosition, Quaternion.identity);
			instance.Rotate(new Vector3(15 - heightRatio * 15, 0, 0));
			((AudioSource) instance.GetComponent(typeof(AudioSource))).enabled = false;
			((PauseScript) instance.GetComponent("PauseScript")).enabled = false;
			this.plantsArr.Add(instance);
		}
	}

	public virtual void GenerateCollider()
	{
		Vector3 start;
		Vector3 segment;
		float angle = 0;
		// Each collider midpoint is also appended to TerrainControl.trace, which is replaced on
		// every call.
		TerrainControl.trace = new List<Vector3>();
		myColliderObj = new GameObject("ColliderContainer").transform;
		myColliderObj.parent = this.transform.parent;
		myColliderObj.position = Vector3.zero;

		// Walks the track column from row myColliderOffset - 1 to arrayLength - myColliderOffset
		// and also reads row i + 1. That stays inside the grid only while myColliderOffset is at
		// least 2, meaning sideOffset was 22 or more at Start.
		for (int i = this.myColliderOffset - 1; i < this.arrayLength - this.myColliderOffset + 1; i++)
		{
			start = this.myMeshVertices[this.baseSideOffset * this.arrayLength + i];
			segment = this.myMeshVertices[this.baseSideOffset * this.arrayLength + i + 1] - start;
			// The length is taken before z is forced to 200, so the box spans only the x–y
			// distance. The angle comes from the y/x slope, and the midpoint ends up 100 units
			// further in z than the vertex.
			float length = segment.magnitude;
			segment.z = 200;
			angle = (180 / Mathf.PI) * Mathf.Atan2(segment.y, segment.x);
			segment = start + segment * 0.5f;
			TerrainControl.trace.Add(segment);
			this.intCubeCol = (GameObject)UnityEngine.Object.Instantiate(this.cubeCol, segment, Quaternion.Euler(0, 0, angle));
			// Each box is lowered 12.5 units along its own up axis and stretched in x to the
			// segment length.
			this.intCubeCol.transform.position = this.intCubeCol.transform.position - this.intCubeCol.transform.up * 12.5f;
			this.intCubeCol.transform.parent = myColliderObj.transform;
			Vector3 colliderScale = this.intCubeCol.transform.localScale;
			colliderScale.x = length;
			this.intCubeCol.transform.localScale = colliderScale;
			((BoxCollider) this.intCubeCol.GetComponent(typeof(BoxCollider))).material = this.physMaterial;
		}
	}
	public virtual void ModifyBlendmap()
	{
		blendTexture = new Texture2D(256, 256);
		float time = 0;
		float blendLacunarity = (float) 6.28;
		float blendH = (float) 0.58;
		float blendOctaves = (float) 8.319;
		float blendOffset = (float) 1.04;
		float blendScale = (float) 0.09;
		// Replaces perlin and fractal with different parameters. ActivateTerrain recreates both
		// before its own AddNoise call.
		perlin = new Perlin();
		float noiseValue = 0;
		fractal = new FractalNoise(blendH, blendLacunarity, blendOctaves, perlin);
		for (int i = 0; i < 256; i++)
		{
			for (int j = 0; j < 256; j++)
			{
				// Time.deltaTime is read per pixel, but it is the same for the whole loop within
				// one frame.
				time = Time.deltaTime;
				noiseValue = fractal.HybridMultifractal(i * blendScale + time * 0.6f, j * blendScale + time * 0.6f, blendOffset);
				// Noise below 0.3 becomes 0 and noise above 0.6 becomes 1; values in between pass
				// through into alpha.
				if (noiseValue < 0.3)
					noiseValue = 0;
				if (noiseValue > 0.6)
					noiseValue = 1;
				Color color = new Color(1, 1, 1, noiseValue);
				blendTexture.SetPixel(i, j, color);
			}
		}
		blendTexture.Apply();
		GetComponent<Renderer>().material.SetTexture("_BlendMap", blendTexture);
	}

	public virtual void CreateTrackmap()
	{
		// Each grid cell becomes a 10 x 20 pixel block. Red is 1 on the two track columns,
		// baseSideOffset and baseSideOffset + 1, and 0 elsewhere.
		trackTexture = new Texture2D(this.arrayLength * 10, (this.arrayWidth + 2) * 20);
		float red = 0;
		int x = 0;
		int y = 0;
		int px = 0;
		int py = 0;
		Color pixel = new Color(1, 1, 1, 1);
		int pixelX = 0;
		int pixelY = 0;
		for (x = 0; x < this.arrayLength; ++x)
		{
			for (y = 0; y < this.arrayWidth + 2; ++y)
			{
				red = 0;
				if (y == this.baseSideOffset || y == this.baseSideOffset + 1)
				{
					red = 1;
				}
				for (px = pixelX;px < pixelX + 10; ++px)
				{
					for (py = pixelY; py < pixelY + 20; ++py)
					{
						trackTexture.SetPixel(px, py, new Color(red, 1, 1, 1));
					}
				}
				pixelY += 20;
			}
			pixelX += 10;
			pixelY = 0;
		}
		trackTexture.Apply();
		// Needs _BlendMap to be set beforehand, as ModifyBlendmap does. A copy is edited so that
		// only its red channel is replaced by the rescaled track mask, keeping green, blue and
		// alpha.
		Texture2D blendMap =  (Texture2D) (UnityEngine.Object.Instantiate((Texture) GetComponent<Renderer>().material.GetTexture("_BlendMap")));
		TextureScaler.scale(trackTexture, blendMap.width, blendMap.height, FilterMode.Bilinear);
		for (x = 0; x < blendMap.width; ++x)
		{
			for (y = 0; y < blendMap.height; ++y)
			{
				UnityEngine.Color trackPixel = trackTexture.GetPixel(x, y);
				pixel = blendMap.GetPixel(x, y);
				pixel.r = trackPixel.r;
				blendMap.SetPixel(x, y, pixel);
			}
		}
		blendMap.Apply();
		GetComponent<Renderer>().material.SetTexture("_BlendMap", blendMap);
	}

	public virtual void GenerateFlat()
	{
		// Builds a two-row strip. The bottom row sits at y = -3000, taking x from column 0 and z
		// from the track column; the top row copies track column baseSideOffset. Together they
		// form a wall below the track's near edge.
		this.flatInside = new GameObject();
		this.flatInside.name = "FlatInside";
		this.flatInside.transform.parent = this.transform;
		this.flatInside.transform.localPosition = Vector3.zero;
		Mesh flatMesh = new Mesh();
		Vector3[] vertices = new Vector3[this.arrayLength * 2];
		int[] triangles = new int[(this.arrayLength - 1) * 6];
		Vector2[] uvs = new Vector2[this.arrayLength * 2];
		int column = 0;
		int side = 0;
		for (column = 0; column < this.arrayLength; ++column)
		{
			for (side = 0; side < 2; ++side)
			{
				if (side == 0)
				{
					vertices[column] = this.myMeshVertices[column];
					vertices[column].z = this.myMeshVertices[this.baseSideOffset * this.arrayLength + column].z;
					vertices[column].y = -3000;
				}
				else 
				{
					vertices[this.arrayLength + column] = this.myMeshVertices[this.baseSideOffset * this.arrayLength + column];
				}
			}
		}
		int triIndex = 0;
		int quadColumn = 0;
		int quadRow = 0;
		quadColumn = 0;
		for (; quadColumn < this.arrayLength - 1; ++quadColumn)
		{
			quadRow = 0;
			for (; quadRow < 1; ++quadRow)
			{
				// Same quad pattern as GenerateMesh, with a single row of cells.
				triangles[triIndex++] = quadRow * this.arrayLength + quadColumn;
				triangles[triIndex++] = (quadRow + 1) * this.arrayLength + quadColumn;
				triangles[triIndex++] = quadRow * this.arrayLength + quadColumn + 1;
				triangles[triIndex++] = (quadRow + 1) * this.arrayLength + quadColumn;
				triangles[triIndex++] = (quadRow + 1) * this.arrayLength + quadColumn + 1;
				triangles[triIndex++] = quadRow * this.arrayLength + quadColumn + 1;
			}
		}
		float uStep = 1.0f / (this.arrayLength - 1);
		float vStep = 1;
		int u = 0;
		int v = 0;
		u = 0;
		for (; u < this.arrayLength; ++u)
		{
			v = 0;
			for (; v < 2; ++v)
			{
				uvs[v * this.arrayLength + u] = new Vector2(u * uStep, v * vStep);
			}
		}
		flatMesh.vertices = vertices;
		flatMesh.triangles = triangles;
		flatMesh.uv = uvs;
		NormalSolver.RecalculateNormals(flatMesh, 10);
		flatMesh.RecalculateBounds();
		((MeshFilter) this.flatInside.AddComponent(typeof(MeshFilter))).mesh = flatMesh;
		MeshRenderer flatRenderer = (MeshRenderer) this.flatInside.AddComponent(typeof(MeshRenderer));
		flatRenderer.material = this.insideMaterial;
		flatRenderer.castShadows = false;
		flatRenderer.receiveShadows = false;
	}
}
