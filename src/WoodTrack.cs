/*
 * Builds a raised wooden track from GUISettingss.currentTrackPoints and removes it again.
 * ActivateTerrain runs a fixed chain: Create2DArray smooths and pads the points into mountainData,
 * a grid of five height columns per row; PrepareTrack fills the lower columns; GenerateMesh turns
 * the grid into a closed beam mesh, caps both ends on the endings object and calls
 * GenerateCollider; AddTrackPillars then stacks support blocks underneath. Create2DArray grows
 * sideOffset in place, so each activation must follow a DeactivateTerrain, which restores the
 * padding, clears both meshes and destroys the collider container.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class WoodTrack : MonoBehaviour {
	public GameObject cubeCol;
	public GameObject cubeElement;
	public GameObject rampElement;
	public GameObject cubeFullElement;
	public GameObject endings;
	
	public float trackHeightOffset;
	public float minRampHeight;
	public int lineSmoothFactor;
	/// <summary>
	/// Padding rows at each end; Create2DArray scales it in place and DeactivateTerrain resets it
	/// from origSideOffset.
	/// </summary>
	public int sideOffset;
	
	public Material MeshMaterial;
	public PhysicsMaterial physMaterial;
	
	public Transform[] clouds;
	public Transform zeppelin;

	
	
	private GameObject intCubeCol;
	private Vector3[] innerArray;	
	private bool isActive;
	private int arrayOffset;	
	private GameObject tempElement;
	private int numOfFloors;
	private float rampOffset;
	private float origSideOffset;
	/// <summary>
	/// arrayLength rows of arrayWidth boxed floats: columns 1 and 2 hold the track top at front and
	/// back, 0 and 3 sit below them, and 4 repeats column 0 so the cross-section closes into a
	/// loop.
	/// </summary>
	private List<List<object>> mountainData;
	private int arrayLength;
	private int arrayWidth;
	private GameObject supports;
	private Transform myColliderObj;
	private bool isMaterialAssigned;
	private Vector3[] MeshVertices;
	private bool hasChanged;



	/// <summary>
	/// Adds mesh components if missing and creates the Supports child, which has its own mesh
	/// components and becomes the parent of every pillar block.
	/// </summary>
	public virtual void  Start (){
		origSideOffset = sideOffset;
		if (!(MeshFilter)GetComponent(typeof(MeshFilter))){
			gameObject.AddComponent(typeof(MeshFilter));
		}
		if (!(MeshRenderer)GetComponent(typeof(MeshRenderer))){
			gameObject.AddComponent<MeshRenderer>();
		}
		supports = new GameObject("Supports");
		supports.transform.parent = transform;
		supports.transform.localPosition = Vector3.zero;
		supports.AddComponent(typeof(MeshFilter));
		supports.AddComponent<MeshRenderer>();
	}
	
	
	
	
	
	/// <summary>
	/// Order is required: PrepareTrack needs the grid, GenerateMesh reads innerArray for x spacing,
	/// and AddTrackPillars reads column 1 of the grid.
	/// </summary>
	public virtual void  ActivateTerrain (){
		isActive = true;
		Create2DArray();
		PrepareTrack();
		GenerateMesh();
		if (GUISettingss.decorate){
			if (Application.loadedLevelName == "Game"){
				GenerateDecorations();
			}
		}
		AddTrackPillars();
		// innerArray is dropped here, so GenerateMesh cannot run again without a fresh
		// Create2DArray.
		innerArray = null;
		myColliderObj.gameObject.active = false;
		myColliderObj.gameObject.active = true;
	}
	
	
	
	
	
	public virtual void  DeactivateTerrain (){
		isActive = false;
		if (hasChanged){
			sideOffset = (int)origSideOffset;
		}
		hasChanged = false;
		((MeshFilter)GetComponent(typeof(MeshFilter))).mesh.Clear();
		((MeshFilter)supports.GetComponent(typeof(MeshFilter))).mesh.Clear();
		foreach (GameObject obj in GameObject.FindGameObjectsWithTag("TerrainObject")){
			Destroy (obj);
		}
		
		if(myColliderObj != null){
			Destroy (myColliderObj.gameObject);	
		}
	}
	
	
	
	
	
	public virtual void  Create2DArray (){
		List<List<object>> tempArray = new List<List<object>>();
		// Padding is scaled to the smoothed point density. With sideOffset 3 and lineSmoothFactor
		// 4 it grows to 3 + 3*4 = 15.
		sideOffset += sideOffset * lineSmoothFactor;
		hasChanged = true;
		innerArray = Smoother.SmoothArray(GUISettingss.currentTrackPoints, lineSmoothFactor);
		// Length is padded to a multiple of four plus one. With 50 smoothed points and padding 15,
		// 80 is already a multiple of four, so arrayOffset becomes 1 and arrayLength 81.
		arrayLength = innerArray.Length + (sideOffset * 2);
		arrayOffset = arrayLength % 4;
		if (arrayOffset > 0){
			arrayOffset = 4 - arrayOffset;
		}
		arrayOffset += 1;
		arrayLength += arrayOffset;
		arrayWidth = 5;
		for (int a = 0; a < arrayLength; a++){
			tempArray.Add(new List<object>());
			for (int b = 0; b < arrayWidth; b++){
				tempArray[a].Add(0f);
				if (a < sideOffset){
					tempArray[a][b] = innerArray[0].y;
				}
				else if (a >= arrayLength - sideOffset - arrayOffset - 1){
					tempArray[a][b] = innerArray[innerArray.Length - 1].y;
				}
				else if (b == 1 || b == 2){
					if (a >= sideOffset){
						tempArray[a][b] = innerArray[a - sideOffset].y;
					}
				}
			}
		}
		mountainData = tempArray;
	}
	
	
	
	
	
	public virtual void  PrepareTrack (){
		for (int a = 0; a < arrayLength; a++){
			// Lower columns are set 20 below the top, but only the two end rows and the end caps
			// use them as vertex heights; interior lower vertices are placed along the normal in
			// GenerateMesh.
			mountainData[a][0] = float.Parse(mountainData[a][1].ToString()) - 20.0f;
			mountainData[a][4] = mountainData[a][0];
			mountainData[a][3] = float.Parse(mountainData[a][2].ToString()) - 20.0f;
		}
	}
	
	
	
	
	
	
	public virtual void  GenerateMesh (){
		Mesh mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
		// Vertices are stored column by column: row i, column j lives at j * arrayLength + i.
		MeshVertices = new Vector3[arrayLength * arrayWidth];
		int[] triangles = new int[(arrayLength - 1) * (arrayWidth - 1) * 3 * 2];
		Vector2[] uv = new Vector2[arrayLength * arrayWidth];
		float step = innerArray[1].x - innerArray[0].x;
		// Rows lie on an even x grid spaced like the first two smoothed points, starting
		// sideOffset steps left of the first point.
		float offset = innerArray[0].x - (step * sideOffset);
		// Columns 0, 1 and 4 sit at z = -lineWidth and columns 2 and 3 at +lineWidth, giving a
		// beam 2 * lineWidth deep.
		float zPos = GUISettingss.lineWidth * -1f;
		for (int i = 0; i < arrayLength; i++){
			for (int j = 0; j < arrayWidth; j++){
				if (i == 0 || i == arrayLength - 1){
					if (j < 2 || j == 4){
						MeshVertices[(j * arrayLength) + i] = new Vector3(offset + (i * step), float.Parse(mountainData[i][j].ToString()), zPos);
					}
					else {
						MeshVertices[(j * arrayLength) + i] = new Vector3(offset + (i * step), float.Parse(mountainData[i][j].ToString()), zPos + GUISettingss.lineWidth * 2f);
					}
				}
				else if (j == 1 || j == 2){
					if (j < 2 || j == 4){
						MeshVertices[(j * arrayLength) + i] = new Vector3(offset + (i * step), float.Parse(mountainData[i][j].ToString()), zPos);
					}
					else {
						MeshVertices[(j * arrayLength) + i] = new Vector3(offset + (i * step), float.Parse(mountainData[i][j].ToString()), zPos + GUISettingss.lineWidth * 2f);
					}
				}
				else {
					Vector2 v1 = new Vector2(offset + ((i - 1) * step), float.Parse(mountainData[i - 1][1].ToString()));
					Vector2 v2 = new Vector2(offset + (i * step), float.Parse(mountainData[i][1].ToString()));
					Vector2 v3 = new Vector2(offset + ((i + 1) * step), float.Parse(mountainData[i + 1][1].ToString()));
					// Turning the chord from the previous to the next top point clockwise gives a
					// unit normal below the track, and the lower vertex goes 20 units along it so
					// thickness stays even on slopes. Flat from (0,10) to (20,10) gives (0,-1) and
					// height -10; a 45-degree rise gives (0.707,-0.707), moving 14.1 right and
					// 14.1 down.
					Vector2 newPath = new Vector2(v3.y - v1.y, -(v3.x - v1.x)).normalized;
					Vector2 pos = v2 + newPath * 20f;
					if (j < 2 || j == 4){
						MeshVertices[(j * arrayLength) + i] = new Vector3(pos.x, pos.y, zPos);
					}
					else {
						MeshVertices[(j * arrayLength) + i] = new Vector3(pos.x, pos.y, zPos + GUISettingss.lineWidth * 2f);
					}
				}
			}
		}
		int index = 0;
		// Each cell between rows x, x+1 and columns y, y+1 becomes two triangles sharing the
		// diagonal from (x, y+1) to (x+1, y).
		for (int x = 0; x < arrayLength - 1; x++){
			for (int y = 0; y < arrayWidth - 1; y++){
				triangles[index++] = (y * arrayLength) + x;
				triangles[index++] = ((y + 1) * arrayLength) + x;
				triangles[index++] = (y * arrayLength) + x + 1;
				triangles[index++] = ((y + 1) * arrayLength) + x;
				triangles[index++] = ((y + 1) * arrayLength) + x + 1;
				triangles[index++] = (y * arrayLength) + x + 1;
			}
		}
		// u runs 0 to 1 along the track; v is fixed per column at 0, 58/1024, 512/1024, 570/1024
		// and 1, so each face of the beam samples its own band of the texture.
		float widthStep = 1f / (arrayLength - 1);
		for (int i = 0; i < arrayLength; i++){
			for (int j = 0; j < arrayWidth; j++){
				float heigthCoord = 0f;		
				if (j == 1){
					heigthCoord = 58f / 1024f;
				}
				if (j == 2){
					heigthCoord = 512f / 1024f;
				}
				if (j == 3){
					heigthCoord = 570f / 1024f;
				}
				if (j == 4){
					heigthCoord = 1f;
				}
				uv[(j * arrayLength) + i] = new Vector2(i * widthStep, heigthCoord);
			}
		}
		mesh.vertices = MeshVertices;
		mesh.triangles = triangles;
		GetComponent<Renderer>().material = MeshMaterial;
		mesh.uv = uv;
		NormalSolver.RecalculateNormals(mesh, 60f);
		// RecalculateTangents reads the mesh's normals and uv, so it must follow both the uv
		// assignment and the normal pass.
		RecalculateTangents(mesh);
		mesh.RecalculateBounds();
        GenerateCollider();
		Mesh mesh2 = ((MeshFilter)endings.GetComponent(typeof(MeshFilter))).mesh;
		// Each end cap is a quad from the four stored heights of its end row: columns 0 and 1 at
		// the front z, 2 and 3 at the back z.
		Vector3[] MeshVertices2 = new Vector3[4 * 2];
		int[] triangles2 = new int[12];
		Vector2[] uv2 = new Vector2[4 * 2];
		for (int i = 0; i < 4; i++){
			if (i < 2){
				MeshVertices2[i] = new Vector3(offset, float.Parse(mountainData[0][i].ToString()), zPos);
				MeshVertices2[i + 4] = new Vector3(offset + ((arrayLength - 1) * step), float.Parse(mountainData[arrayLength - 1][i].ToString()), zPos);
			}
			else {
				MeshVertices2[i] = new Vector3(offset, float.Parse(mountainData[0][i].ToString()), zPos + GUISettingss.lineWidth * 2f);
				MeshVertices2[i + 4] = new Vector3(offset + ((arrayLength - 1) * step), float.Parse(mountainData[arrayLength - 1][i].ToString()), zPos + GUISettingss.lineWidth * 2f);
			}
		}
		int index2 = 0;
		// The start cap is wound 2-1-0, 0-3-2 and the end cap 4-5-6, 6-7-4, so the two caps face
		// opposite ways.
		triangles2[index2++] = 2;
		triangles2[index2++] = 1;
		triangles2[index2++] = 0;
		triangles2[index2++] = 0;
		triangles2[index2++] = 3;
		triangles2[index2++] = 2;
		triangles2[index2++] = 4;
		triangles2[index2++] = 5;
		triangles2[index2++] = 6;
		triangles2[index2++] = 6;
		triangles2[index2++] = 7;
		triangles2[index2++] = 4;
		uv2[0] = new Vector2(0f, 0f);
		uv2[1] = new Vector2(0f, 512f / 2048f);
		uv2[2] = new Vector2(0.05f, 512f / 2048f);
		uv2[3] = new Vector2(0.05f, 0f);
		uv2[4] = new Vector2(0f, 0f);
		uv2[5] = new Vector2(0f, 512f / 2048f);
		uv2[6] = new Vector2(0.05f, 512f / 2048f);
		uv2[7] = new Vector2(0.05f, 0f);
		mesh2.vertices = MeshVertices2;
		mesh2.triangles = triangles2;
		endings.GetComponent<Renderer>().material = MeshMaterial;
		mesh2.uv = uv2;
		mesh2.RecalculateNormals();
		RecalculateTangents(mesh2);
		mesh2.RecalculateBounds();
	}
	
	
	
	
	
	public virtual void  GenerateDecorations (){
		if (GUISettingss.decorate){
			Instantiate(zeppelin).localPosition = new Vector3(UnityEngine.Random.Range(-4000, 4000), UnityEngine.Random.Range(1000, 3000), UnityEngine.Random.Range(4000, 6000));
		}
	}
	
	
	public virtual void  GenerateCollider (){
		Vector3 vertex = new Vector3();
		Vector3 vDist = new Vector3();
		float angle = 0f;
		TerrainControl.trace = new List<Vector3>();
		myColliderObj = (new GameObject("ColliderContainer")).transform;
		myColliderObj.parent = transform.parent;
		myColliderObj.position = Vector3.zero;
		// One box collider per segment between consecutive front top-edge vertices, which are
		// column 1 starting at index arrayLength.
		for (int i = 0; i < arrayLength - 1; i++) {
			vertex = MeshVertices[arrayLength + i];
			vDist = MeshVertices[arrayLength + i + 1] - vertex;
			float distance = vDist.magnitude;
			// Length is taken before this; setting z to 200 then puts the halved midpoint 100
			// units further along z than the front edge.
			vDist.z = 200f;
			// 57.29578 converts radians to degrees, so the box is rolled about z to the segment
			// slope.
			angle = 57.29578f * Mathf.Atan2(vDist.y, vDist.x);
			vDist = vertex + vDist * .5f;
			TerrainControl.trace.Add(vDist);
			intCubeCol = Instantiate (cubeCol, vDist, Quaternion.Euler (0f, 0f, angle));
			// The 12.5 shift follows the box's tilted up axis, so it stays perpendicular to the
			// segment.
			intCubeCol.transform.position = intCubeCol.transform.position - intCubeCol.transform.up * 12.5f;
			intCubeCol.transform.parent = myColliderObj.transform;
			// Only x is scaled to the segment length: a segment from (0,0) to (30,40) gives length
			// 50 and an angle of about 53.13 degrees.
			intCubeCol.transform.localScale = new Vector3(distance, intCubeCol.transform.localScale.y, intCubeCol.transform.localScale.z);
			((BoxCollider)intCubeCol.GetComponent(typeof(BoxCollider))).material = physMaterial;
		}	
	}
	
	
	
	
	
	/// <summary>
	/// Places one pillar every four unsmoothed track points, reading mountainData at point index
	/// times lineSmoothFactor + 1.
	/// </summary>
	public virtual void  AddTrackPillars (){
		float nudge = 20f;
		float step = GUISettingss.currentTrackPoints[1].x - GUISettingss.currentTrackPoints[0].x;
		float offset = GUISettingss.currentTrackPoints[0].x - 380f;
		// Uses origSideOffset because sideOffset has already been scaled by Create2DArray.
		int paddedPointCount = GUISettingss.currentTrackPoints.Length + ((int)origSideOffset * 2);
		int linesPerSegment = lineSmoothFactor + 1;
		int counter = 0;
		for (int i = 2; i < paddedPointCount - 2; i += 4) {
			float lowestY = Mathf.Min(new float[]{
				float.Parse(mountainData[(i - 2) * linesPerSegment][1].ToString()), float.Parse(mountainData[(i - 1) * linesPerSegment][1].ToString()), float.Parse(mountainData[i * linesPerSegment][1].ToString()), float.Parse(mountainData[(i + 1) * linesPerSegment][1].ToString()), float.Parse(mountainData[(i + 2) * linesPerSegment][1].ToString())
			});
			// The block count is truncated: lowestY 100, maxLineHeight 300, trackHeightOffset 0
			// and blockSize 80 give 5 floors, and a negative sum gives none.
			numOfFloors = (int)((lowestY + GUISettingss.maxLineHeight + trackHeightOffset) / GUISettingss.blockSize);
			for (int floor = 0; floor < numOfFloors; floor++){
				counter++;
				if (i == 2 || i > paddedPointCount - 6){
					tempElement = Instantiate(cubeFullElement, new Vector3(offset + (i * step), lowestY - nudge - (GUISettingss.blockSize * floor), 0f), Quaternion.identity);
				}
				else {
					tempElement = Instantiate(cubeElement, new Vector3(offset + (i * step), lowestY - nudge - (GUISettingss.blockSize * floor), 0f), Quaternion.identity);
				}
				tempElement.transform.localScale = new Vector3(160f, 160f, 160f);
				tempElement.transform.parent = supports.transform;
				if (!isMaterialAssigned){
					supports.GetComponent<Renderer>().material = tempElement.transform.Find("Cube").GetComponent<Renderer>().material;
					isMaterialAssigned = true;
				}
			}
			counter++;
			// Slope is 0.9 of the height change across the five sampled points; a rise of 100
			// gives 90, which sets the ramp's y scale and lifts it by blockSize * 90 / 160.
			float slope = 0.9f * (float.Parse(mountainData[(i + 2) * linesPerSegment][1].ToString()) - float.Parse(mountainData[(i - 2) * linesPerSegment][1].ToString()));
			tempElement = Instantiate(rampElement, new Vector3(offset + (i * step), lowestY - nudge + (GUISettingss.blockSize * Mathf.Abs(slope) / 160f), 0f), Quaternion.identity);
			tempElement.transform.parent = supports.transform;
			// Level or falling spans turn the ramp 180 degrees about y so it leans the other way.
			if (slope <= 0f){
				Vector3 rotation = tempElement.transform.eulerAngles;
				rotation.y = 180;
				tempElement.transform.eulerAngles = rotation;
			}
			tempElement.transform.localScale = new Vector3(160f, (Mathf.Abs(slope)), 160f);
		}
	}
	
	
	
	
	/// <summary>
	/// Combines every MeshFilter under Supports into one mesh on Supports, using world matrices,
	/// and hides the renderers of the first 391 filters visited.
	/// </summary>
	public virtual void  MergeMeshes (){
		int count = 0;
		Component[] componentsInChildren = supports.gameObject.GetComponentsInChildren(typeof(MeshFilter));
		List<CombineInstance> nodes = new List<CombineInstance>();
		CombineInstance ci = new CombineInstance();
		foreach(MeshFilter mf in componentsInChildren)
		{
			count++;
			ci = new CombineInstance();
			ci.mesh = mf.sharedMesh;
			ci.transform = mf.transform.localToWorldMatrix;
			nodes.Add(ci);
			if (count < 392){
				mf.GetComponent<Renderer>().enabled = false;
			}
		}
		CombineInstance[] combine = nodes.ToArray();
		((MeshFilter)supports.GetComponent(typeof(MeshFilter))).mesh = new Mesh();
		((MeshFilter)supports.GetComponent(typeof(MeshFilter))).mesh.CombineMeshes(combine);
		// Supports is itself among the visited filters, so its renderer is switched back on here.
		supports.GetComponent<Renderer>().enabled = true;
	}
	
	
	
	
	/// <summary>
	/// For each triangle, solves the 2x2 system between position edges and uv deltas for the
	/// directions of increasing u (sdir) and v (tdir), and adds both to all three vertices.
	/// </summary>
	public virtual void  RecalculateTangents ( Mesh theMesh  ){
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
		for (int i = 0; i < triangleCount; i += 1)
		{
			int i1 = triangles[tri + 0];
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
			float r = 1f / (s1 * t2 - s2 * t1);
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
	
			// Makes the summed tangent perpendicular to the normal; w stores handedness, -1 when
			// cross(normal, tangent) points against the summed v direction.
			Vector3.OrthoNormalize(ref n, ref t);
			tangents[i].x = t.x;
			tangents[i].y = t.y;
			tangents[i].z = t.z;
	
			tangents[i].w = (Vector3.Dot(Vector3.Cross(n, t), tan2[i]) < 0f) ? -1f : 1f;
		}
		theMesh.tangents = tangents;
	}
}
