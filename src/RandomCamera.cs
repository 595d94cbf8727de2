/*
 * Drives an intro camera. It wanders along a four-point spline of random points while looking at
 * one logo. After a few seconds it blasts two groups of rigidbodies apart and glides down toward a
 * second logo. On a VisionOS device outside the editor, the sequence waits for the headset camera
 * to rise, and the camera is never turned toward the target.
 */
using System;
using UnityEngine;

public class RandomCamera : MonoBehaviour
{
	private void Awake()
	{
		// Away from a VisionOS device, the centre is put at height 0. On a device, Update raises
		// it to the head height instead.
		if (Application.platform != RuntimePlatform.VisionOS || Application.isEditor)
		{
			center.position = new Vector3(center.position.x, 0f, center.position.z);
		}
	}

	private void Start()
	{
		if (Application.platform != RuntimePlatform.VisionOS || Application.isEditor)
		{
			// A nonzero start time lets Update run at once. Zero marks a sequence that has not
			// begun.
			startTime = -0.0001f;
		}
		for (int i = 0; i < path.Length; i++)
		{
			if (i < 10)
			{
				path[i] = new Vector3(0f, 1.48f, -1f);
			}
			else
			{
				path[i] = RandomPoint();
			}
			// Creates one empty marker object per path point. SetMarkers keeps the markers on the
			// points as the path shifts.
			GameObject marker = new GameObject();
			marker.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
			marker.transform.position = path[i];
			markers[i] = marker.transform;
		}
		// Dividing by the path length turns speed into a distance rate. For example, speed 2 over
		// a path of length 4 gives 0.5 of the path per second.
		_speed = speed / GetPathLength();
		_target.position = quabetixLogo.position;
	}

	private void Update()
	{
		if (Application.platform == RuntimePlatform.VisionOS && !Application.isEditor && startTime == 0f)
		{
			Transform cameraTransform = Camera.main.transform;
			// Start waits until the head rises above 0.5. That height is then stored in the shared
			// start height and given to the centre.
			if (cameraTransform.position.y > 0.5f)
			{
				startTime = Time.time;
				vosStartHeight = cameraTransform.position.y;
				center.position = new Vector3(center.position.x, vosStartHeight, center.position.z);
			}
		}
		if (startTime == 0f)
		{
			return;
		}
		if (Time.time - startTime < time2)
		{
			// iTween samples the spline through the four points at fraction, which runs from 0 at
			// the first point to 1 at the last.
			transform.position = iTween.PointOnPath(path, fraction);
			if (Application.platform != RuntimePlatform.VisionOS)
			{
				transform.LookAt(_target);
			}
			fraction += Time.deltaTime * _speed;
			// Past two thirds, the points shift one slot and the current position becomes the
			// second point. A fresh random point ends the path. Fraction resets to one third,
			// which is the second point, so the camera moves on from where it is.
			if (fraction > boundary)
			{
				path[0] = path[1];
				path[1] = transform.position;
				path[2] = path[3];
				path[3] = RandomPoint();
				fraction = 0.33333334f;
				_speed = speed / GetPathLength();
				SetMarkers();
			}
		}
		else if (!godown)
		{
			Vector3 position = quabetixLogo.position;
			position.z -= 0.1f;
			// Iterating a Transform visits its direct children. Each child is made dynamic, woken
			// and pushed by force 200 within radius 20, with no upward bias, from a point 0.1
			// toward -z from the logo.
			foreach (object obj in cubes)
			{
				Transform cube = (Transform)obj;
				cube.GetComponent<Rigidbody>().isKinematic = false;
				cube.GetComponent<Rigidbody>().WakeUp();
				cube.GetComponent<Rigidbody>().AddExplosionForce(200f, position, 20f, 0f);
			}
			foreach (object obj2 in games)
			{
				Transform game = (Transform)obj2;
				game.GetComponent<Rigidbody>().isKinematic = false;
				game.GetComponent<Rigidbody>().WakeUp();
				game.GetComponent<Rigidbody>().AddExplosionForce(200f, position, 20f, 0f);
			}
			// Setting godown makes the explosion run only once.
			godown = true;
		}
		if (godown)
		{
			// Lerping by deltaTime*2 covers a share of the remaining distance each frame, about 3%
			// at 60 fps, so both movements ease in.
			_target.position = Vector3.Lerp(_target.position, gameLogo.position, Time.deltaTime * 2f);
			transform.position = Vector3.Lerp(transform.position, new Vector3(0f, 0.48f, -1.5f), Time.deltaTime * 2f);
			if (Application.platform != RuntimePlatform.VisionOS)
			{
				transform.LookAt(_target);
			}
		}
	}

	private void SetMarkers()
	{
		for (int i = 0; i < markers.Length; i++)
		{
			markers[i].position = path[i];
		}
	}

	private float GetPathLength()
	{
		float length = 0f;
		for (int i = 1; i < path.Length; i++)
		{
			length += Vector3.Distance(path[i - 1], path[i]);
		}
		return length;
	}

	private Vector3 RandomPoint()
	{
		Vector3 result;
		// For the first 2 seconds after start, new points fall inside a fixed box. After that,
		// every new point is (0, 0, -1), which pulls the path downward.
		if (Time.time - startTime < time1)
		{
			float x = UnityEngine.Random.Range(-0.5f, 0.5f);
			float y = UnityEngine.Random.Range(1.18f, 1.78f);
			float z = UnityEngine.Random.Range(-0.3f, -1f);
			result = new Vector3(x, y, z);
		}
		else
		{
			result = new Vector3(0f, 0f, -1f);
		}
		return result;
	}

	public Transform _target;

	public Transform quabetixLogo;

	public Transform gameLogo;

	public Transform quabetix;

	public Transform cubes;

	public Transform games;

	public Transform center;

	private float fraction;

	private float _speed;

	private bool godown;

	private float startTime;

	public static float vosStartHeight;

	public float speed = 2f;

	private float time1 = 2f;

	private float time2 = 4f;

	private Transform[] markers = new Transform[4];

	private Vector3[] path = new Vector3[4];

	private float boundary = 0.6666667f;
}
