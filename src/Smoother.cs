/*
 * Thickens a series of points by inserting smoothFactor new points between each input pair, with y
 * values taken from a Catmull-Rom style Hermite curve through the input y values. Input points are
 * spread evenly over a parameter from 0 to 1. New x values step evenly, using the spacing of the
 * first two inputs, and z is always 0. SmoothArray needs at least two input points.
 */
using System.Linq;
using UnityEngine;

public class Smoother
{
    private struct Point
    {
        public float point;
        public float time;

        public Point(float point, float time)
        {
            this.point = point;
            this.time = time;
        }
    }

    public struct Smoothing
    {
        public float from;
        public float to;
        public int stepsCount;

        public Smoothing(float from, float to, int stepsCount)
        {
            this.from = from;
            this.to = to;
            this.stepsCount = stepsCount;
        }
    }

    public static Vector3[] SmoothArray(Vector3[] inArr, int smoothFactor)
    {
        // A factor of zero returns the input array itself.
        if(smoothFactor == 0)
        {
            return inArr;
        }

        // For 3 input points and a factor of 2, the output has 3 + 2 × 2 = 7 points.
        Vector3[] outArr = new Vector3[inArr.Length + (inArr.Length-1) * smoothFactor];

        // The extra slot repeats the last y value, so the fourth control point read for the final
        // segment stays inside the array.
        Point[] pt = new Point[inArr.Length + 1];

        float from = inArr[0].y;
        float to = 1;
        float stepX = (inArr[1].x - inArr[0].x) / (smoothFactor + 1);

        // Input point i sits at time i / (n − 1); with 3 points that gives 0, 0.5 and 1, and the
        // extra point gets 1.5.
        float timeStep = to / (inArr.Length - 1);
        float time = 0;

        int i = 0;
        for (; i < inArr.Length; ++i)
        {
            pt[i] = new Point(inArr[i].y, timeStep * i);
        }
        pt[i] = new Point(inArr[i - 1].y, timeStep * i);

        outArr[0] = inArr[0];
        float posXcalc = inArr[0].x + stepX;

        for (i = 1; i < outArr.Length; ++i)
        {
            // With 7 outputs, i = 3 gives time 0.5, which lands exactly on input point 1.
            time = i * to / (outArr.Length - 1);

            outArr[i] = new Vector3(posXcalc, GetHermiteAtTime(time, ref pt), 0);
            posXcalc += stepX;
        }

        pt = null;

        return outArr;
    }

    private static float GetHermiteAtTime(float timeParam, ref Point[] points)
    {

        // At or past the last real input point, that point's value is returned and the extra point
        // is never the start of a segment.
        if (timeParam >= points[points.Length - 2].time)
        {
            return points[points.Length - 2].point;
        }

        int pointIdx = 1;
        // Finds the first point later than timeParam, starting at index 1 and capped at the last
        // real point; the segment begins one index before it.
        for (; pointIdx < points.Length - 2; ++pointIdx)
        {
            if (points[pointIdx].time > timeParam)
            {
                break;
            }
        }

        int idxFirstPoint = pointIdx - 1;
        // Local fraction inside the segment: time 0.25 between points at 0 and 0.5 gives 0.5.
        float t = (timeParam - points[idxFirstPoint].time) / (points[idxFirstPoint + 1].time - points[idxFirstPoint].time);
        t = Ease(t, 0, 1);
        return GetHermiteInternal(idxFirstPoint, t, ref points);
    }

    private static float Ease(float t, float k1, float k2)
    {
        float A = 0;
        float f1 = 0;

        // With k1 = 0 and k2 = 1, A is 1 and the middle branch returns t unchanged.
        A = k1 * 2 / Mathf.PI + (k2 - k1) + (1 - k2) * 2 / Mathf.PI;


        if (t < k1)
        {
            f1 = k1 * (2 / Mathf.PI) * (Mathf.Sin(t / k1 * Mathf.PI / 2 - Mathf.PI / 2) + 1);
        }
        else if (t < k2)
        {
            f1 = 2 * k1 / Mathf.PI + t - k1;
        }
        else
        {
            f1 = 2 * k1 / Mathf.PI + k2 - k1 + (1 - k2) * (2 / Mathf.PI) * Mathf.Sin(((t - k2) / (1 - k2)) * (Mathf.PI / 2));
        }

        return f1 / A;
    }

    private static float GetHermiteInternal(int idxFirstPoint, float t, ref Point[] points)
    {
        float t2 = t * t;
        float t3 = t2 * t;

        // point1, point2, point3,point 4
        float p1 = points[idxFirstPoint > 0 ? idxFirstPoint - 1 : 0].point;
        float p2 = points[idxFirstPoint].point;
        float p3 = points[idxFirstPoint + 1].point;
        float p4 = points[idxFirstPoint + 2].point;

        // tangents
        float _Tension = 0.5f; // 0.5 equivale a catmull-rom
        float tangent1 = _Tension * (p3 - p1);
        float tangent2 = _Tension * (p4 - p2);

        // calc each one of points
        float h00 = 2 * t3 - 3 * t2 + 1;
        float h10 = -2 * t3 + 3 * t2;
        float h01 = t3 - 2 * t2 + t;
        float h11 = t3 - t2;

        // multiplying and adding each of them
        return h00 * p2 + h10 * p3 + h01 * tangent1 + h11 * tangent2;
    }
}
