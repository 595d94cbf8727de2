/*
 * Lets the user draw a track profile left to right and shows it as a ribbon mesh. While the
 * pointer is held, Update checks positions with IsValidPoint and fills the gap from the last point
 * in x steps of minSmoothDistance. On release it fixes the end, and each frame it rebuilds the
 * mesh. points holds LineSection objects edited in place, and tempPoints holds raw positions. The
 * SmoothCurve coroutine re-smooths heights from tempPoints when movAvgLength changes and publishes
 * GUISettingss.currentTrackPoints, which SetPoints reads back.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
[RequireComponent (typeof (MeshFilter))]
public class LineTracer : MonoBehaviour {
	public GameObject startingPoint;
	public GameObject endPoint;
	public float minDistance;
	public float minSmoothDistance;
	public float height;
	public Color lineColor;
	public float minAngle;
	/// <summary>
	/// Half-width of the height average: each smoothed y averages 2*movAvgLength+1 raw points.
	/// </summary>
	public int movAvgLength;

	private float prevminSmoothDistance;
	private float prevMovAvgLength;
	private float vectAngle;
	private bool isUpPeack;
	private float angleStep;
	private Vector3 screenSpace;

	/// <summary>
	/// tempPoints stores boxed Vector3 copies, so rewriting point.y in points leaves it unsmoothed
	/// and repeated smoothing doesn't compound.
	/// </summary>
	System.Collections.Generic.List<System.Object> points = new System.Collections.Generic.List<System.Object>();
	System.Collections.Generic.List<System.Object> tempPoints = new System.Collections.Generic.List<System.Object>();
	LineSection tempPoint;
	
	Mesh mesh;
	Vector3[] vertices;
	Color[] colors;
	Vector2[] uv;
	
	Vector3 tempVect;
	Vector3 deltaV3;
	Vector3 deltaV3a;
	Vector3 deltaV3b;
	Vector3 vector1;
	Vector3 vector2;
	float distCounter;
	int i;
	int j;
	int k;

	bool crossUp;
	
	public virtual void  Start (){
		// Only the depth of the world origin's screen position is used, putting unprojected
		// pointer points on that plane.
		screenSpace = Camera.main.WorldToScreenPoint(new Vector3(0, 0, 0));
		mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
		ResetValues ();
		StartCoroutine (SmoothCurve ());
	}

	public virtual void ResetValues () {
		crossUp = false;
		prevminSmoothDistance = 0f;
		prevMovAvgLength = 0f;
		points = new System.Collections.Generic.List<System.Object>();
		tempPoints = new System.Collections.Generic.List<System.Object>();
		mesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
		mesh.Clear();
		tempPoint = new LineSection();
		// Both lists start with the start marker, so the first step has a previous point to
		// measure from.
		tempPoint.point = startingPoint.transform.position;
		tempPoint.upDir = Vector3.up;
		tempPoints.Add (tempPoint.point);
		points.Add (tempPoint);
	}
	
	public virtual void  Update (){
		// In gamepad mode drawing needs crossUp, set once Brake and A are both released, so a held
		// press doesn't start a line.
		if (GUISettingss.ps3 && !Input.GetButton ("Brake") && !InputManager.GetButton ("A", 1)) {
			crossUp = true;
		}
		if (GUISettingss.retrace) {
			ResetValues ();
			GUISettingss.retrace = false;
			((TerrainControl)GameObject.Find("Terrains").GetComponent(typeof(TerrainControl))).ActivateTerrain(1000);
		} 
		((MeshRenderer)GetComponent(typeof(MeshRenderer))).enabled = !GUISettingss.isTerrainLoaded;
		// Returning here also skips the mesh rebuild, leaving last frame's ribbon.
		if (GUISettingss.isSaving || GUISettingss.isLoading || GUISettingss.isHelping || GUISettingss.isTrackOfNewVersion) {
			return;
		}
		
		if (GUISettingss.isLineEdit && !GUISettingss.lineEnded) {
			float slope = 0f;
			Vector3 step = Vector3.zero;
			if ((!GUISettingss.ps3 && Input.GetKey (KeyCode.Mouse0)) 
					||
						(GUISettingss.ps3 && 
				 		 PencilControl.navRef == 1
				 		 && crossUp
				 		 && !GUINavegation.paused 
					     && (Input.GetButton ("Brake") 
					     || InputManager.GetButton ("A", 1))
				    )) {
				if (GUISettingss.ps3) {
					tempVect = PencilControl.newLoc;
				}
				else {
					tempVect = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
				}
				if (IsValidPoint (tempVect)) {
					// The loop runs ceil(dx/step) times along a straight line: dx 25 with step 10
					// adds points at +10, +20 and +30.
					deltaV3 = tempVect - (Vector3)tempPoints [tempPoints.Count - 1];
					slope = deltaV3.y / deltaV3.x;
					step = new Vector3 (minSmoothDistance, minSmoothDistance * slope);
					distCounter = 0f;
					if (deltaV3.x > minSmoothDistance) {
						distCounter = deltaV3.x / minSmoothDistance;
						for (i = 0; i < distCounter; ++i) {
							tempPoint = new LineSection();
							tempPoint.point = (Vector3)tempPoints [tempPoints.Count - 1] + step;
							tempPoint.upDir = Vector3.up;
							tempPoints.Add (tempPoint.point + Vector3.zero);
							points.Add (tempPoint);
						}
					}
					
				}
			} else {
				// Release ends the line only if a point was added after the seed.
				if (points.Count > 1) {
					GUISettingss.lineEnded = true;
					GUIEditor.focus = GUIEditor.objLen + 3;
					PencilControl.navRef = 4;
					float endAngle = Vector3.Angle (endPoint.transform.position - 
												(points [points.Count - 1] as LineSection).point,
												Vector3.up);
					Vector3 tempPos = endPoint.transform.position;
					// Keeps the last segment at least minAngle from vertical via dy = dx /
					// tan(minAngle): dx 100 at 45 degrees gives dy 100, or -100 for a steep drop.
					if (endAngle < minAngle) {
						tempPos.y = (points [points.Count - 1] as LineSection).point.y + 
									(tempPos.x - (points [points.Count - 1] as LineSection).point.x) / 
									Mathf.Tan (Mathf.Deg2Rad * minAngle);
					} else {
						if (endAngle > 180f - minAngle) {
							tempPos.y = (points [points.Count - 1] as LineSection).point.y - 
										(tempPos.x - (points [points.Count - 1] as LineSection).point.x) / 
										Mathf.Tan (Mathf.Deg2Rad * minAngle);
						}
					}
					endPoint.transform.position = tempPos;
					deltaV3 = endPoint.transform.position - (Vector3)tempPoints [tempPoints.Count - 1];
					slope = deltaV3.y / deltaV3.x;
					step = new Vector3 (minSmoothDistance, minSmoothDistance * slope);
					distCounter = 0f;
					if (deltaV3.x > minSmoothDistance) {
						distCounter = deltaV3.x / minSmoothDistance;
						for (i = 0; i < distCounter; ++i) {
							tempPoint = new LineSection();
							tempPoint.point = (Vector3)tempPoints [tempPoints.Count - 1] + step;
							tempPoint.upDir = Vector3.up;
							tempPoints.Add (tempPoint.point + Vector3.zero);
							points.Add (tempPoint);
						}
					}
					GUISettingss.blockSize = minSmoothDistance * 4f;
				}
			} 
		}
		
		mesh.Clear();

		if (points.Count < 2)
			return;
		
		// A preview point at the pointer is added for this frame's mesh and removed once the
		// arrays are built.
		if (!GUISettingss.lineEnded) {
			tempPoint = new LineSection();
			if (GUISettingss.ps3) {
				tempPoint.point = PencilControl.newLoc;
			} else {
				tempPoint.point = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
			}
			tempPoint.upDir = Vector3.up;
			points.Add (tempPoint);
		}

		vertices = new Vector3[points.Count * 2];
		colors = new Color[points.Count * 2];
		uv = new Vector2[points.Count * 2];
		LineSection currentSection = (LineSection)points [0];

		// Ends are snapped to the markers each frame, so moving a marker moves the ribbon's end.
		Matrix4x4 worldToLocalMatrix = transform.worldToLocalMatrix;
		(points [0] as LineSection).point = startingPoint.transform.position;
		if (GUISettingss.lineEnded) {
			(points [points.Count - 1] as LineSection).point = endPoint.transform.position;
		}

		for (i = 0; i < points.Count; ++i) {
			currentSection = (LineSection)points [i];
			Vector3 currentUp = currentSection.upDir;
			// Each point gives a bottom vertex and one height along upDir above it, in local
			// space; u follows local x, v runs 0 to 1.
			vertices [i * 2] = worldToLocalMatrix.MultiplyPoint (currentSection.point);
			vertices [i * 2 + 1] = worldToLocalMatrix.MultiplyPoint (currentSection.point + currentUp * height);
			uv [i * 2] = new Vector2 (vertices [i * 2].x, 0);
			uv [i * 2 + 1] = new Vector2 (vertices [i * 2 + 1].x, 1);
			colors [i * 2] = lineColor;
			colors [i * 2 + 1] = lineColor;
		}
		
		int[] triangles = new int[(points.Count - 1) * 2 * 3];
		
		// Two triangles per neighbouring pair: for i 0 they are (0,1,2) and (2,1,3).
		for (i = 0; i < triangles.Length / 6; i++) {
			triangles [i * 6 + 0] = (i * 2) + 0;
			triangles [i * 6 + 1] = (i * 2) + 1;
			triangles [i * 6 + 2] = (i * 2) + 2;
			triangles [i * 6 + 3] = (i * 2) + 2;
			triangles [i * 6 + 4] = (i * 2) + 1;
			triangles [i * 6 + 5] = (i * 2) + 3;
		}
		
		if (!GUISettingss.lineEnded) {
			points.RemoveAt (points.Count - 1);
		}

		mesh.vertices = vertices;
		mesh.colors = colors;
		mesh.uv = uv;
		mesh.triangles = triangles;
	}

	public virtual IEnumerator SmoothCurve () {
		while (true) {			
			// Runs only after the line ends and when movAvgLength differs from the last value
			// used; 0 or less becomes 1.
			if (GUISettingss.lineEnded && prevMovAvgLength != movAvgLength) {
				if (movAvgLength <= 0) {
					movAvgLength = 1;
				}
				float tempHeight = 0f;
				GUISettingss.currentTrackPoints = new Vector3[points.Count];
				for (j = 0; j < tempPoints.Count; ++j) {
					// The first and last movAvgLength points keep their y so the window stays in
					// range; movAvgLength 2 at j 5 averages raw y of 3 to 7.
					if (j < movAvgLength || j >= tempPoints.Count - movAvgLength) {
						tempHeight = (points [j] as LineSection).point.y;
					} else {
						tempHeight = 0f;
						for (k = j - movAvgLength; k <= j + movAvgLength; ++k) {
							Vector3 rawPoint = (Vector3)tempPoints [k];
							tempHeight += rawPoint.y;
						}
						tempHeight /= (movAvgLength * 2 + 1);
					}
					(points [j] as LineSection).point.y = tempHeight;
					GUISettingss.currentTrackPoints [j] = (points [j] as LineSection).point;
				}
				prevMovAvgLength = movAvgLength;
			}
			yield return null;
		}
	}

	public virtual bool IsValidPoint (Vector3 newPoint) {
		// The seed is refreshed to the start marker, which may have moved since ResetValues.
		if (tempPoints.Count == 1) {
			tempPoints [0] = startingPoint.transform.position;
			(points [0] as LineSection).point = startingPoint.transform.position;
		} 
		// Rejects heights beyond ±maxLineHeight, x behind the last point, x within 400 of either
		// marker, steps under minDistance, and steps within minAngle of vertical.
		if (newPoint.y > GUISettingss.maxLineHeight || newPoint.y < -GUISettingss.maxLineHeight) {
			return false;
		}
		if (newPoint.x < (points [points.Count - 1] as LineSection).point.x) { 
			return false; 
		} 
		if (newPoint.x > endPoint.transform.position.x - 400f) {
			return false;
		}
		if (newPoint.x < startingPoint.transform.position.x + 400f) {
			return false;
		}
		
		deltaV3 = newPoint - (points [points.Count - 1] as LineSection).point;
		vectAngle = Vector3.Angle (deltaV3, Vector3.up);
		if (deltaV3.magnitude < minDistance) { 
			return false; 
		} 
		if (vectAngle < minAngle || vectAngle > (180f - minAngle)) {
			return false; 
		}		
		return true;		
	}



	/// <summary>
	/// Rebuilds points and tempPoints from saved track points and marks the line ended.
	/// prevMovAvgLength is synced so SmoothCurve doesn't re-smooth data that is already smoothed.
	/// </summary>
	public virtual void SetPoints () {
		GUISettingss.lineEnded = true;
		points = new System.Collections.Generic.List<System.Object>();
		tempPoints = new System.Collections.Generic.List<System.Object>();
		prevMovAvgLength = movAvgLength;
		for (int i = 0; i < GUISettingss.currentTrackPoints.Length; ++i) {
			tempPoint = new LineSection();
			tempPoint.point = GUISettingss.currentTrackPoints[i];
			tempPoint.upDir = Vector3.up;
			tempPoints.Add (tempPoint.point);
			points.Add (tempPoint);
		}
		// Markers move to the loaded ends because Update snaps the first and last points to them.
		startingPoint.transform.position = GUISettingss.currentTrackPoints [0];
		endPoint.transform.position = GUISettingss.currentTrackPoints [GUISettingss.currentTrackPoints.Length - 1];
	}

}

/// <summary>
/// A class, so casts from points edit point.y in place; upDir times height gives the top edge.
/// </summary>
[Serializable]
public class LineSection {
	public Vector3 point;
	public Vector3 upDir;
}
