// Small replacement of outside code: iTween's point on a Catmull-Rom path through the given points.
using UnityEngine;

public class iTween
{
	// percent 0..1 runs over the whole path, each segment between two given points taking an equal share.
	public static Vector3 PointOnPath(Vector3[] path, float percent)
	{
		if (path == null || path.Length == 0)
		{
			return Vector3.zero;
		}
		int last = path.Length - 1;
		if (last == 0)
		{
			return path[0];
		}
		if (percent < 0f)
		{
			percent = 0f;
		}
		if (percent > 1f)
		{
			percent = 1f;
		}
		float position = percent * last;
		int segment = (int)position;
		if (segment > last - 1)
		{
			segment = last - 1;
		}
		float t = position - segment;
		Vector3 p1 = path[segment];
		Vector3 p2 = path[segment + 1];
		// Beyond the ends the path continues straight, mirrored from the neighbouring point.
		Vector3 p0 = segment > 0 ? path[segment - 1] : p1 + (p1 - p2);
		Vector3 p3 = segment + 2 <= last ? path[segment + 2] : p2 + (p2 - p1);
		float t2 = t * t;
		float t3 = t2 * t;
		return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
	}
}
