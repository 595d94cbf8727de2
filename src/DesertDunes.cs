/*
 * Builds a strip of desert terrain around the current track. Create2DArray pads the smoothed track
 * points into a row-by-column height grid, SmoothCurve fills the sides with parabolic slopes and
 * fractal noise, and GenerateMesh turns the grid into mesh vertices. ActivateTerrain runs that
 * pipeline and then, reading the same vertex array, places decorations, lays a chain of box
 * colliders along the track and writes a slope-based blend map into the material. The grid,
 * myMeshVertices and canPlant are shared fields, so each step must run after the one that fills
 * them. DeactivateTerrain destroys what ActivateTerrain created and restores the side offsets that
 * Create2DArray widens, so the two calls alternate; on an inactive object it runs Init instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/* handles the creation and deletion of the modular earth, every individual member of this group is a chunk
 */
[Serializable]
public class DesertDunes : MonoBehaviour
{

	public GameObject cubeCol;
	public Transform[] decorations;
	public Transform storm, pyramid;
	public float maxSlope, heightOffset, mountainWidthFactor;
	/// <summary>
	/// sideOffset is the count of padding rows added before and after the track, and baseSideOffset
	/// the column where the three-column track strip starts; Create2DArray widens both in place.
	/// extensionFactor scales the grid width, and any value above 1 selects SmoothMore over
	/// SmoothSingle.
	/// </summary>
	public int baseSideOffset, sideOffset, lineSmoothFactor, extensionFactor = 1;
	public Material MeshMaterial, insideMaterial;
	public PhysicsMaterial physMaterial;
	/// <summary>
	/// Parameters for the terrain FractalNoise; scaleX and scaleY scale grid indices before
	/// sampling. ModifyBlendmap builds its noise from its own local values instead.
	/// </summary>
	public float lacunarity = 6.18f, h = 0.69f, octaves = 8.379f, offset = 0.75f, scaleX = 0.02f, scaleY = 0.1f;
	private GameObject flatInside;
	private List<object> plantsArr;
	private Vector3[] innerArray;
	private float origBaseOffset;
	private GameObject intCubeCol;
	/// <summary>
	/// Height grid indexed [row][column], arrayLength rows by arrayWidth + 3 columns; cells hold
	/// boxed floats, so every read goes through float.Parse of ToString.
	/// </summary>
	private List<List<object>> mountainData;
	private bool isActive;
	/// <summary>
	/// The orig copies are taken once in Init and written back by DeactivateTerrain.
	/// </summary>
	private int arrayLength, arrayWidth, origBaseSideOffset, origSideOffset;
	private float TerrainAmplitude;
	/// <summary>
	/// Rows at each end that bend down to -(maxLineHeight + heightOffset) in SmoothCurve.
	/// </summary>
	private int sideDownOffset;
	private Perlin perlin;
	private FractalNoise fractal;
	private Transform myColliderObj;
	/// <summary>
	/// GenerateCollider starts at row myColliderOffset - 1 and stops myColliderOffset rows before
	/// the end.
	/// </summary>
	private int myColliderOffset;
	/// <summary>
	/// Flattened vertex grid, index column * arrayLength + row, kept after GenerateMesh for the
	/// decorations, the colliders and the flat strip.
	/// </summary>
	private Vector3[] myMeshVertices;
	private Texture2D blendTexture;
	private Texture2D trackTexture;
	private Texture origBlendMap;
	private Texture2D blendMapCopy;
	/// <summary>
	/// Plantable flag per cell of the decoration area, filled by GenerateMesh and released by
	/// GenerateDecorations.
	/// </summary>
	private bool[] canPlant;
	private bool isLoaded;
	private bool hasChanged;
	private float pondHeight;
	
	
	public virtual void  Init () {
		plantsArr = new List<object> ();

		if (extensionFactor < 1) {
			extensionFactor = 1;
		}
		

		origBaseSideOffset = baseSideOffset;
		origSideOffset = sideOffset;

		origBaseOffset = baseSideOffset + 1;

		if (!(MeshFilter) GetComponent (typeof(MeshFilter))) {
			gameObject.AddComponent (typeof(MeshFilter));
		}

		if (!(MeshRenderer) GetComponent (typeof(MeshRenderer))) {
			gameObject.AddComponent<MeshRenderer>();
		}

		// Create2DArray overwrites sideDownOffset with the widened sideOffset minus 15, while
		// myColliderOffset is not recomputed and stays based on the unwidened sideOffset.
		sideDownOffset = sideOffset - 10;

		myColliderOffset = sideOffset - 15;

		if (mountainWidthFactor <= 0) {
			mountainWidthFactor = 1;
		}
	}

	public virtual void  ActivateTerrain () {
		
		// Textures from a previous build are destroyed here, including CreateTrackmap's.
		if (blendTexture) {
			UnityEngine.Object.Destroy (blendTexture);
		}
		if (trackTexture) {
			UnityEngine.Object.Destroy (trackTexture);
		}
		// ModifyBlendmap replaces perlin and fractal with its own parameters, so the terrain noise
		// must be rebuilt here before SmoothCurve samples it.
		this.perlin = new Perlin ();
		this.fractal = new FractalNoise (this.h, this.lacunarity, this.octaves, this.perlin);

		isActive = true;

		// Create2DArray fills mountainData and innerArray, SmoothCurve shapes the grid, and
		// GenerateMesh reads innerArray and produces myMeshVertices and canPlant, which the
		// decoration and collider steps then read.
		Create2DArray ();
		SmoothCurve ();
		GenerateMesh ();
		
		if( GUISettingss.decorate && Application.loadedLevelName == "Game"){
			GenerateDecorations ();
		}
		GenerateCollider ();

		ModifyBlendmap ();
		

		// innerArray is needed only until GenerateMesh has taken the x spacing and origin from it.
		innerArray = null;
		
		myColliderObj.gameObject.active = false;
		myColliderObj.gameObject.active = true;
	}

	public virtual void  DeactivateTerrain () {
		// An inactive object is initialised rather than torn down, so calling this before the
		// first ActivateTerrain runs Init.
		if (isActive) {
			// Create2DArray widens the offsets in place; without this the next build would widen
			// them again, e.g. sideOffset 20 with lineSmoothFactor 2 becomes 58, then 172.
			if (hasChanged) {
				sideOffset = origSideOffset;
				baseSideOffset = origBaseSideOffset;
			}
			hasChanged = false;
			isActive = false;

			((MeshFilter) GetComponent (typeof(MeshFilter))).mesh.Clear ();
			Destroy(myColliderObj.gameObject);
			// plantsArr holds decorations, storms and the pyramid; each is destroyed and the list
			// replaced.
			foreach (object plant in plantsArr){
				UnityEngine.Object.Destroy(((Transform)plant).gameObject);
			}
			if(plantsArr != null){
				plantsArr = new List<object>();
			}
			UnityEngine.Object.Destroy(flatInside.GetComponent<MeshFilter>().sharedMesh);
			UnityEngine.Object.Destroy(flatInside);
			UnityEngine.Object.Destroy(blendMapCopy);
		}
		else
			Init ();
	}

	public virtual void  Create2DArray () {
		List<List<object>> tempMountainData = new List<List<object>> ();
		
		// A count n becomes n + (n - 1) * lineSmoothFactor, e.g. sideOffset 20 with
		// lineSmoothFactor 2 gives 20 + 19 * 2 = 58.
		sideOffset += (sideOffset - 1) * lineSmoothFactor;
		baseSideOffset += (baseSideOffset - 1) * lineSmoothFactor;

		sideDownOffset = sideOffset - 15;

		hasChanged = true;

		innerArray = Smoother.SmoothArray (GUISettingss.currentTrackPoints, lineSmoothFactor);
		
		// Rows are the smoothed points plus sideOffset padding rows at each end; each row has
		// arrayWidth + 3 columns, e.g. baseSideOffset 9 and extensionFactor 1 give arrayWidth 21
		// and 24 columns.
		arrayLength = innerArray.Length + (sideOffset * 2);
		arrayWidth = baseSideOffset * 2 * extensionFactor + 3;
		
		for (int i = 0; i < arrayLength; i++) {
			tempMountainData.Add (new List<object> ());

			for (int j = 0; j < arrayWidth + 2 + 1; j++)
				tempMountainData [i].Add (0f);

			for (int j = 0; j < arrayWidth + 2 + 1; j++) {
				// Leading padding rows take the first point's height in every column, the trailing
				// sideOffset + 1 rows the last point's; middle rows set only the three track
				// columns from the matching point and leave the rest 0 for SmoothCurve.
				if (i < sideOffset) {
					tempMountainData [i] [j] = innerArray [0].y;
				} else if (i >= arrayLength - sideOffset - 1) {
					tempMountainData [i] [j] = innerArray [innerArray.Length - 1].y;
				} else {
					if (j == baseSideOffset) {
						if (i >= sideOffset) {
							tempMountainData [i] [j] = innerArray [i - sideOffset].y;
						}
					}
					if (j == baseSideOffset + 1) {
						if (i >= sideOffset) {
							tempMountainData [i] [j] = innerArray [i - sideOffset].y;
						}
					}
					if (j == baseSideOffset + 2) {
						if (i >= sideOffset) {
							tempMountainData [i] [j] = innerArray [i - sideOffset].y;
						}
					}
				}
			}
		}

		float pondHeightSum = 0;
		// Averages 20 points around the middle of the track, or all of a shorter one. The result
		// sets the noise base in SmoothMore and the pyramid height.
		for(int i = Math.Max(0, (int)((innerArray.Length*0.5f)-10f)); i < Mathf.Min(innerArray.Length, (innerArray.Length*0.5f)+10f); i++){
			pondHeightSum += innerArray[i].y;
		}
		pondHeight = pondHeightSum / Math.Min(20, innerArray.Length);
		
		mountainData = tempMountainData;
	}
	
	public virtual void  SmoothCurve () {
		if (extensionFactor == 1)
			SmoothSingle ();
		else
			SmoothMore ();
	}

	public virtual void  SmoothMore () {
		float height = 0;

		int i = 0;
		int j = 0;

		// Columns from startVal to the right edge hold pure noise around pondHeight - 300, sampled
		// with Time.time added so each build differs.
		float startVal = (2 * baseSideOffset + 3);

		for (i = 0; i < arrayLength; i++) {
			for (j = (int) startVal; j < arrayWidth + 3; j++) {
				mountainData [i] [j] = ( pondHeight - 300f )+100 * fractal.HybridMultifractal (i * scaleX + Time.time, j * scaleY + Time.time, offset);
			}

		}

		// Left of the track a parabola drops from the track height, e.g. track 50, maxLineHeight
		// 100, heightOffset 0 and baseSideOffset 10 give a factor of -1.5, so column 9 is 49.2 and
		// column 0 is 50 - 1.5 * 9.75^2 ≈ -92.6.
		for (i = sideDownOffset; i < arrayLength - sideDownOffset; i++) {
			for (j = 0; j < startVal; j++) {
				if (j < baseSideOffset) {
					height = -(((float.Parse (mountainData [i] [baseSideOffset].ToString ()) + GUISettingss.maxLineHeight) + heightOffset)) / Mathf.Pow (baseSideOffset, 2);
					mountainData [i] [j] = ((float.Parse (mountainData [i] [baseSideOffset].ToString ()) + height * Mathf.Pow ((baseSideOffset - j) - 0.25f, 2)));
				} else if (j > baseSideOffset + 2) {
					// Right of the track a parabola rises from the track height and would meet the
					// noise value exactly at startVal, because startVal - baseSideOffset - 2
					// equals baseSideOffset + 1.
					height = (-float.Parse (mountainData [i] [baseSideOffset].ToString ()) + float.Parse (mountainData [i] [(int) startVal].ToString ())) / Mathf.Pow (baseSideOffset + 1, 2);
					mountainData [i] [j] = (float.Parse (mountainData [i] [baseSideOffset].ToString ()) + height * Mathf.Pow ((j - baseSideOffset) - 2, 2));
				}
			}
		}
		// Both ends bend every column down over sideDownOffset rows from the row just inside, so
		// the first and last rows land at exactly -(maxLineHeight + heightOffset).
		for (j = 0; j < arrayWidth + 2 + 1; j++) {
			for (i = 0; i < sideDownOffset; i++) {
				height = -(float.Parse (mountainData [sideDownOffset] [j].ToString ()) + GUISettingss.maxLineHeight + heightOffset) / Mathf.Pow (sideDownOffset, 2);
				mountainData [i] [j] = float.Parse (mountainData [sideDownOffset] [j].ToString ()) + height * Mathf.Pow ((sideDownOffset - i), 2);
			}
		}

		for (j = 0; j < arrayWidth + 2 + 1; j++) {
			for (i = arrayLength - sideDownOffset; i < arrayLength; i++) {
				height = -(float.Parse (mountainData [(arrayLength - sideDownOffset) - 1] [j].ToString ()) + GUISettingss.maxLineHeight + heightOffset) / Mathf.Pow (sideDownOffset, 2);
				mountainData [i] [j] = float.Parse (mountainData [(arrayLength - sideDownOffset) - 1] [j].ToString ()) + height * Mathf.Pow ((i - arrayLength) + sideDownOffset + 1, 2);
			}
		}
	}

	public virtual void  SmoothSingle () {
		float height = 0;
		int i = 0;
		int j = 0;
		float[] tempArray = new float[arrayLength];
		float[] tempSmoothArray = new float[arrayLength];

		// Per-row offset for the right slope: a quarter of maxLineHeight minus the track height
		// plus noise, sampled at the fixed column baseSideOffset, so it varies only along the
		// track.
		for (i = 0; i < arrayLength; i++) {
			tempArray [i] = (((GUISettingss.maxLineHeight)) * 0.25f) - float.Parse (mountainData [i] [baseSideOffset].ToString ()) + 100 * fractal.HybridMultifractal (i * scaleX + Time.time, baseSideOffset * scaleX + Time.time, offset);
		}

		float tempHeight = 0;

		// Seven-row moving average; the first and last three rows keep their raw values because
		// the window would leave the array.
		for (i = 0; i < arrayLength; i++) {
			if (i < 3 || i >= arrayLength - 3) {
				tempHeight = tempArray [i];
			} else {
				tempHeight = 0;
				for (int z = i - 3; z <= i + 3; z++) {
					tempHeight += tempArray [z];
				}
				tempHeight = tempHeight / 7;
			}
			tempSmoothArray [i] = tempHeight;
		}

		for (i = sideDownOffset; i < arrayLength - sideDownOffset; i++) {
			for (j = 0; j < arrayWidth + 3; j++) {
				if (j < baseSideOffset) {
					height = -(((float.Parse (mountainData [i] [baseSideOffset].ToString ()) + GUISettingss.maxLineHeight) + heightOffset)) / Mathf.Pow (baseSideOffset, 2);
					mountainData [i] [j] = ((float.Parse (mountainData [i] [baseSideOffset].ToString ()) + height * Mathf.Pow ((baseSideOffset - j) - 0.25f, 2)));
				} else if (j > baseSideOffset + 2) {
					// The rise is tempSmoothArray[i] * ((j - baseSideOffset - 2) /
					// baseSideOffset)^2, so column 2 * baseSideOffset + 2 reaches a quarter of
					// maxLineHeight plus the averaged noise, shifted by how far this row's track
					// height differs from its seven-row mean.
					height = tempSmoothArray [i] / Mathf.Pow (baseSideOffset, 2);
					mountainData [i] [j] = (float.Parse (mountainData [i] [baseSideOffset].ToString ()) + height * Mathf.Pow ((j - baseSideOffset) - 2, 2));
				}
			}
		}

		// In end rows only the track and left columns slope down; columns right of the track keep
		// the rising profile built on the row's track column, which this loop has already lowered
		// because columns are visited in ascending order.
		for (j = 0; j < arrayWidth + 2 + 1; j++) {
			for (i = 0; i < sideDownOffset; i++) {
				if (j <= baseSideOffset + 2) {
					height = -(float.Parse (mountainData [sideDownOffset] [j].ToString ()) + GUISettingss.maxLineHeight + heightOffset) / Mathf.Pow (sideDownOffset, 2);
					mountainData [i] [j] = float.Parse (mountainData [sideDownOffset] [j].ToString ()) + height * Mathf.Pow ((sideDownOffset - i), 2);
				} else {
					height = tempSmoothArray [i] / Mathf.Pow (baseSideOffset, 2);
					mountainData [i] [j] = (float.Parse (mountainData [i] [baseSideOffset].ToString ()) + height * Mathf.Pow ((j - baseSideOffset) - 2, 2));
				}
			}
		}

		for (j = 0; j < arrayWidth + 2 + 1; j++) {
			for (i = arrayLength - sideDownOffset; i < arrayLength; i++) {
				if (j <= baseSideOffset + 2) {
					height = -(float.Parse (mountainData [(arrayLength - sideDownOffset) - 1] [j].ToString ()) + GUISettingss.maxLineHeight + heightOffset) / Mathf.Pow (sideDownOffset, 2);
					mountainData [i] [j] = float.Parse (mountainData [(arrayLength - sideDownOffset) - 1] [j].ToString ()) + height * Mathf.Pow ((i - arrayLength) + sideDownOffset + 1, 2);
				} else {
					height = tempSmoothArray [i] / Mathf.Pow (baseSideOffset, 2);
					mountainData [i] [j] = (float.Parse (mountainData [i] [baseSideOffset].ToString ()) + height * Mathf.Pow ((j - baseSideOffset) - 2, 2));
				}
			}
		}
	}

	public virtual void  GenerateMesh () {

		// Vertex index is j * arrayLength + i for row i and column j; GenerateCollider and
		// GenerateFlat read the same layout.
		Mesh mesh = ((MeshFilter) GetComponent (typeof(MeshFilter))).mesh;

		myMeshVertices = new Vector3[arrayLength * (arrayWidth + 2 + 1)];

		int[] triangles = new int[(arrayLength - 1) * (arrayWidth + 2 + 1 - 1) * 6];
		Vector2[] uv = new Vector2[arrayLength * (arrayWidth + 2 + 1)];

		// The x spacing of the first two smoothed points is applied to every row, and xOrigin
		// steps back sideOffset spacings so the padding rows come before the first point.
		float xDif = (innerArray [1].x - innerArray [0].x);
		float yDif = (GUISettingss.lineWidth * mountainWidthFactor) * (1/((float)lineSmoothFactor+1));
		float xOrigin = (innerArray [0].x - (xDif * sideOffset));
		// With lineWidth 10, lineSmoothFactor 1 and a baseSideOffset of 5 (widened to 9,
		// origBaseOffset 6), track columns 9 to 11 sit at z = -10, 0, 10, left columns run from
		// -60 to -20 in steps of 5 whatever mountainWidthFactor is, and column 12 is at 10 + 5 *
		// mountainWidthFactor.
		float zOrigin = -(mountainWidthFactor * GUISettingss.lineWidth) * origBaseOffset;
		
		int i = 0;
		int j = 0;
		
		float differenceZ = 0;
		float differenceZMinusX = 0;
		float differenceXMinusZ = 0;
		float differenceZPlusX = 0;

		// canPlant covers rows sideDownOffset to arrayLength - sideDownOffset - 1 and columns
		// baseSideOffset + 6 to arrayWidth - 2, indexed (j - baseSideOffset - 6) * rows + (i -
		// sideDownOffset).
		canPlant = new bool[ (arrayLength - sideDownOffset*2) * (arrayWidth-6-baseSideOffset-1) ];
		float canPlantPerpendicularLength = (arrayLength - sideDownOffset*2);

		for (i = 0; i < arrayLength; i++)
			for (j = 0; j < arrayWidth + 2 + 1; j++) {
			if (j > baseSideOffset + 2) {
				myMeshVertices [j * arrayLength + i] = 
					new Vector3 (xOrigin + i * xDif,
				             	float.Parse (mountainData [i] [j].ToString ()), 
				              	GUISettingss.lineWidth + (j - baseSideOffset - 2) * GUISettingss.lineWidth * mountainWidthFactor * (1/((float)lineSmoothFactor+1)));
				if( j >= baseSideOffset+6 && j<arrayWidth-1 && i >= sideDownOffset && i < arrayLength-sideDownOffset){
					// A cell is plantable when the steepest of its four neighbour gradients, row
					// steps divided by xDif and column steps by yDif, is below maxSlope.
					differenceZ = Mathf.Abs((float.Parse (mountainData [i] [j].ToString ()) - float.Parse(mountainData[i-1][j].ToString())) / xDif );
					differenceZMinusX = Mathf.Abs((float.Parse (mountainData [i+1] [j].ToString ()) - float.Parse(mountainData[i][j].ToString())) / xDif );
					differenceXMinusZ = Mathf.Abs((float.Parse (mountainData [i] [j].ToString ()) - float.Parse(mountainData[i][j-1].ToString())) / yDif );
					differenceZPlusX = Mathf.Abs((float.Parse (mountainData [i] [j+1].ToString ()) - float.Parse(mountainData[i][j].ToString())) / yDif );
					differenceZ = Mathf.Max(Mathf.Max(Mathf.Max(differenceZ,differenceZMinusX),differenceXMinusZ),differenceZPlusX);
					
					canPlant[ (j-baseSideOffset-6) * (int)canPlantPerpendicularLength + (i - sideDownOffset) ] = ( differenceZ < maxSlope ); 
				}
			}
			else if (j < baseSideOffset ) {
				myMeshVertices [j * arrayLength + i] = 
					new Vector3 (xOrigin + i * xDif,
				             	float.Parse (mountainData [i] [j].ToString ()),
				              	zOrigin / mountainWidthFactor + j * GUISettingss.lineWidth * (1/((float)lineSmoothFactor+1)));
			} else
				myMeshVertices [j * arrayLength + i] = 
						new Vector3 (xOrigin + i * xDif,
				             		float.Parse (mountainData [i] [j].ToString ()), 
				              		zOrigin / mountainWidthFactor + (j - baseSideOffset + origBaseOffset - 1) * GUISettingss.lineWidth);
		}

		int cnt = 0;
		int l = 0;
		int k = 0;

		// Each grid cell becomes two triangles over corners (k, l), (k + 1, l), (k, l + 1) and (k
		// + 1, l + 1).
		for (l = 0; l < (arrayLength - 1); l++) {
			for (k = 0; k < arrayWidth + 2 + 1 - 1; k++) {
				triangles [cnt++] = k * arrayLength + l;
				triangles [cnt++] = (k + 1) * arrayLength + l;
				triangles [cnt++] = k * arrayLength + l + 1;
				triangles [cnt++] = (k + 1) * arrayLength + l;
				triangles [cnt++] = (k + 1) * arrayLength + l + 1;
				triangles [cnt++] = k * arrayLength + l + 1;
			}
		}

		// UVs span 0 to 1 across rows and columns.
		float xCoord = 1f / (arrayLength - 1);
		float yCoord = 1f / (arrayWidth + 2 + 1 - 1);

		for (i = 0; i < arrayLength; i++) {
			for (j = 0; j < arrayWidth + 2 + 1; j++) {
				uv [j * arrayLength + i] = 
						new Vector2 (i * xCoord, j * yCoord);
			}
		}

		// Vertices go in before triangles so the new indices are checked against the new vertex
		// count; DeactivateTerrain clears this mesh between builds.
		mesh.vertices = myMeshVertices;
		mesh.triangles = triangles;
		mesh.uv = uv;
		GetComponent<Renderer> ().material = MeshMaterial;

		mesh.RecalculateNormals ();
		mesh.RecalculateBounds ();
		
		// GenerateFlat reads myMeshVertices, so it has to follow the vertex fill.
		GenerateFlat ();
	}

	public virtual void  GenerateDecorations () {
		Transform parent = this.transform;
		Transform decORplant = null;
		
		int posX, posZ;
		int i = 0;
		int j = 0;
		int z = 0;

		int chunkNum = -1;
		
		int plantChance = 5;
		int jitter = 10;
		
		int difZ = 6;
		int difX = 6;

		// Steps are sized for roughly six samples along the track and across the decoration area;
		// thirdZ and thirdX count the samples taken.
		int difZNum = ((arrayLength - sideDownOffset*2) / difZ);
		int difXNum = Math.Max(1, (arrayWidth-7-baseSideOffset) / difX);

		float canPlantPerpendicularLength = (arrayLength - sideDownOffset*2);

		int thirdZ = 0;
		int thirdX = 0;
		
		for (i = sideDownOffset; i < (arrayLength - sideDownOffset); i+= difZNum) {
			thirdZ++;
			thirdX = 0;
			for (j = baseSideOffset + 6; j < arrayWidth - 1; j += difXNum) {
				thirdX++;
				z = UnityEngine.Random.Range (0, decorations.Length);
				
				// Rows jitter by -10 to 9 (0 to 9 near the start) plus 3 on odd columns, and
				// columns by -1 or 0, since integer Random.Range excludes its maximum.
				posX = (i + UnityEngine.Random.Range (( i - jitter > 0 ? -jitter : 0), jitter) + ( j%2 == 0 ? 0 : ( jitter/3 ) ));

				posZ = j + UnityEngine.Random.Range (( j - 1 > 0 ? -1 : 0), 1);
				
				chunkNum = (posZ -baseSideOffset-6) * (int)canPlantPerpendicularLength + (posX - sideDownOffset);

				// Samples are skipped only when thirdX is above 4 and thirdZ is 3, 4 or 5.
				if( thirdX <= 4 || thirdZ <= 2 || thirdZ >= 6){
					if(chunkNum > 0 && chunkNum < canPlant.Length ){
						// Plantable spots pass a 4-in-9 roll (Random.Range(1, 10) gives 1 to 9)
						// for a random decoration; a spot failing either test gets a storm 10
						// units above the surface.
						if ( canPlant[(posZ-baseSideOffset-6) * (int)canPlantPerpendicularLength + (posX - sideDownOffset)]  
								    	&& 
									UnityEngine.Random.Range (1, 10) < plantChance) {
									decORplant = ((Transform) UnityEngine.Object.Instantiate (decorations [z]));								

									decORplant.parent = parent;
									decORplant.localPosition = myMeshVertices [posZ * arrayLength + posX];

									decORplant.localScale = Vector3.one * UnityEngine.Random.Range (20f, 25f);
									decORplant.localRotation = Quaternion.Euler (0, UnityEngine.Random.Range (0, 360), 0);
									plantsArr.Add (decORplant);						
								} else {
									decORplant = ((Transform) UnityEngine.Object.Instantiate (storm));

									decORplant.parent = parent;
									decORplant.localPosition = myMeshVertices [posZ * arrayLength + posX] + new Vector3 (0, 10, 0);
									if (GUISettingss.nightMode) {
										decORplant.gameObject.GetComponent<Renderer> ().material.SetColor ("_TintColor", new Color (0.24f, 0.24f, 0.24f, 0.16f));
									}

								
									plantsArr.Add (decORplant);						
								}
					}
				}
			}
		}
		
		if(GUISettingss.decorate){
			Transform tempPyramid = ((Transform) UnityEngine.Object.Instantiate (pyramid));
			
			tempPyramid.parent = parent;

			// The pyramid joins plantsArr so DeactivateTerrain removes it with the rest.
			tempPyramid.localPosition = new Vector3(0,pondHeight - 50f, 4700);
			
			tempPyramid.localRotation = Quaternion.Euler (0, UnityEngine.Random.Range (0, 360), 0);
			plantsArr.Add (tempPyramid);
		}

		// canPlant is released, so another call needs GenerateMesh to rebuild it first.
		canPlant = null;
		decORplant = null;
		parent = null;
	}

	public virtual void  GenerateCollider () {

		Vector3 p1;
		Vector3 d;
		float r;

		Vector3 pos;
		Vector3 tempScale;

		float rotZ = 0;

		// trace is replaced with the midpoint of each collider segment.
		TerrainControl.trace = new List<Vector3> ();

		myColliderObj = new GameObject ("ColliderContainer").transform;

		myColliderObj.parent = transform.parent;
		myColliderObj.position = Vector3.zero;

		// One box per segment between consecutive vertices of column baseSideOffset. r is taken
		// before d.z is set to 200, so the length and angle stay in the x-y plane while the
		// midpoint shifts 100 along z.
		for (int i = myColliderOffset-1; i < arrayLength - myColliderOffset + 1; i++) {
			p1 = myMeshVertices [baseSideOffset * arrayLength + i];
			d = myMeshVertices [baseSideOffset * arrayLength + i + 1] - p1;
			r = d.magnitude;
			d.z = 200;

			rotZ = (Mathf.Rad2Deg * Mathf.Atan2 (d.y, d.x));

			pos = (p1 + (d * 0.5f));
				
			TerrainControl.trace.Add (pos);

			intCubeCol = ((GameObject) Instantiate (cubeCol, pos, Quaternion.Euler (0, 0, rotZ)));
			// Each box moves 12.5 down along its own tilted up axis and is stretched along x to
			// the segment length.
			intCubeCol.transform.position = intCubeCol.transform.position - intCubeCol.transform.up * 12.5f;
			intCubeCol.transform.parent = myColliderObj.transform;

			tempScale = intCubeCol.transform.localScale;
			tempScale.x = r;

			intCubeCol.transform.localScale = tempScale;

			((BoxCollider)intCubeCol.GetComponent (typeof(BoxCollider))).material = physMaterial;
		}
	}

	public virtual void ModifyBlendmap() {

		// Each cell, for columns up to arrayWidth + 1, maps to a 3 by 6 pixel block whose corner
		// _l and _k track.
		this.blendTexture = new UnityEngine.Texture2D((arrayLength*3), ((arrayWidth+2)*6));

		float lacunarity = 6.28f;
		float h = 0.58f;
		float octaves = 8.319f;
		float offset = 1.04f;
		float scale = 0.09f;
		this.perlin = new Perlin();
		// Overwrites the terrain noise fields, which is why ActivateTerrain recreates them at its
		// start.
		this.fractal = new FractalNoise(h, lacunarity, octaves, this.perlin);
		
		float modH = 0;
		float modV = 0;
		int x, y;
		
		int i = 0, j = 0, _k = 0, _l = 0;
		Color color = new Color(1f,1f,1f,1f);
		
		float t1 = 0;

		for(i = 0; i < arrayLength; i++){
			for(j = 0; j<arrayWidth+2; j++){
				if(i < 1){
					modH = 20;
				}else{
					// The first row and column use 20 in place of a difference, which pushes their
					// blue value to 0 before noise.
					modH = float.Parse(mountainData[i][j].ToString()) - float.Parse(mountainData[i-1][j].ToString());
				}
				if(j < 1){
					modV = 20;
				}else{
					modV = float.Parse(mountainData[i][j].ToString()) - float.Parse(mountainData[i][j-1].ToString());
				}
				for(x = _l; x < _l+3; x ++){
					for(y = _k; y <_k+6; y++){
						// Time.deltaTime is the same for the whole loop, so it only shifts where
						// the noise is sampled for this build.
						float noise = Time.deltaTime;

						// Blue falls with slope: a row difference of 4 and a column difference of
						// 6 give max(0.3, 0.4) = 0.4, so t1 = 0.6 plus a tenth of the noise; a
						// diffH above 1 clamps t1 to 0 first.
						float diffH = Mathf.Max( ( 0.05f * Mathf.Abs(modV) ) , ( 0.1f * Mathf.Abs(modH) ) );
						
						t1  = (1 - (diffH)); 
						t1 = (1 - (diffH));
						if(t1<0){
							t1 = 0;	
						}
						t1 += fractal.HybridMultifractal(x*scale+noise*0.6f,y*scale+noise*0.6f,offset)*0.1f;
						
						color = new Color(1f,1f,t1, 1f);
						this.blendTexture.SetPixel(x,y,color);
					}
				}
				_k+=6;
			}
			_l+=3;
			_k=0;
		}
		
		this.blendTexture.Apply();

		// Works on a copy of the material's own _BlendMap, kept from the first build, so the source
		// texture is not changed; DeactivateTerrain destroys the copy.
		if (!origBlendMap) {
			origBlendMap = GetComponent<Renderer> ().material.GetTexture ("_BlendMap");
		}
		Texture2D tempTex = blendMapCopy = ((Texture2D)Texture2D.Instantiate (origBlendMap));

		// The pixel loop below reads blendTexture at the copy's width and height, which is why it
		// is scaled to those dimensions first.
		TextureScaler.scale(this.blendTexture,tempTex.width,tempTex.height, FilterMode.Bilinear);

		// Only the blue channel comes from the generated map; the copy keeps its own red, green
		// and alpha.
		for (i = 0; i < tempTex.width; i ++){
			for (j = 0; j < tempTex.height; j++) {
				Color thisColor = this.blendTexture.GetPixel(i,j); ;
				color = tempTex.GetPixel(i,j);
				color.b = thisColor.b;
				tempTex.SetPixel(i,j,color);
			}
		}
		
		tempTex.Apply ();
		GetComponent<Renderer>().material.SetTexture("_BlendMap", tempTex);
		
	}

	public virtual void CreateTrackmap() {

		// Each cell gets 10 by 20 pixels; columns baseSideOffset and baseSideOffset + 1 get alpha
		// 0 and all others alpha 1 before the result goes into _TrackMap.
		this.trackTexture = new UnityEngine.Texture2D(((arrayLength*10)), ((arrayWidth+2)*20));
		
		float color = 0;
		int i = 0, j = 0, _k = 0, _l = 0;

		int k = 0;
		int l = 0;

		for(i = 0; i < arrayLength; i++){

			for(j = 0; j<arrayWidth+2; j++){

				
				color = 1;
				if(j == baseSideOffset || j == baseSideOffset + 1){
					color = 0;
				}
				for(k = _l; k < _l+10; k ++){
					for(l = _k; l <_k+20; l++){
						this.trackTexture.SetPixel(k,l,new Color(1f,1f,1f, color));
					}
				}
				_k+=20;
			}
			_l+=10;
			_k=0;
		}
		
		this.trackTexture.Apply();
		GetComponent<Renderer>().material.SetTexture("_TrackMap", this.trackTexture);
		
	}
	
	public virtual void GenerateFlat(){
		// Child strip under the track whose lower edge sits at y = -3000 and whose upper edge
		// copies the vertices of column baseSideOffset, which lie at z = -lineWidth;
		// DeactivateTerrain destroys its mesh and object.
		flatInside = new GameObject();
    flatInside.name = "FlatInside";
   	flatInside.transform.parent = this.transform;
   	flatInside.transform.localPosition = Vector3.zero;
    Mesh mesh = new Mesh();
   
   	Vector3[] flatVertices = new Vector3[(arrayLength)*2];
   
   	int[] triangles = new int[(arrayLength-1)*6];
   	Vector2[] uv = new Vector2[(arrayLength)*2];
   
   	int i = 0; 
   	int j = 0;
   	for (i = 0;i<arrayLength;i++){
   	    for ( j = 0; j<2;j++){
   	       if (j == 0){
   	       	// Column 0's x is used because x depends only on the row, so it matches the track
   	       	// column.
   	       	flatVertices[ i] =
   	                       new Vector3(myMeshVertices[i].x, -3000, myMeshVertices[(baseSideOffset*arrayLength) + i].z);
   	        } 
   	    else
   	       	flatVertices[((arrayLength)+ i)] =
   	    	 			 new Vector3( myMeshVertices[(baseSideOffset*arrayLength)+i].x, 
   	       	             			myMeshVertices[(baseSideOffset*arrayLength)+i].y, 
   	       	             			myMeshVertices[(baseSideOffset*arrayLength)+i].z);
   	        
   	    }  
   	}
   
   
   int cnt = 0;
   int l = 0;
   int k = 0;
   
   // Same two-triangles-per-cell pattern as GenerateMesh with a single column of cells; below, v
   // is 0 on the bottom edge and 1 on the top.
   for ( l = 0; l < (arrayLength-1); l++) {
      for (k = 0; k < 1; k++) {
			triangles [cnt++] = k * arrayLength + l;
			triangles [cnt++] = (k + 1) * arrayLength + l;
			triangles [cnt++] = k * arrayLength + l + 1;
			triangles [cnt++] = (k + 1) * arrayLength + l;
			triangles [cnt++] = (k + 1) * arrayLength + l + 1;
			triangles [cnt++] = k * arrayLength + l + 1;
      }
   }
   
   
   float xCoord = 1f/((arrayLength)-1);
   float yCoord = 1f;
   
         
   for ( i = 0;i<arrayLength;i++){
           for ( j = 0;j<2;j++){
                   uv[(j)*arrayLength+i] = new Vector2(i*xCoord, j*yCoord);
           }  
   }
   
   mesh.vertices = flatVertices;
   mesh.triangles = triangles;
   mesh.uv = uv;

   mesh.RecalculateNormals();
   mesh.RecalculateBounds();
   ((MeshFilter)flatInside.AddComponent(typeof(MeshFilter))).mesh = mesh;
   MeshRenderer renderer = (MeshRenderer)flatInside.AddComponent(typeof(MeshRenderer));
   renderer.material = insideMaterial;
   renderer.castShadows = false;
   renderer.receiveShadows = false;
	}
}
