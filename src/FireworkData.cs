/*
 * Holds one firework event: a time offset, a type index, a position copied into three floats, and
 * a flag that is true for real events and false for unfired placeholders.
 */
using UnityEngine;

public class FireworkData
{
    public float timefr;
    public sbyte fType;
    public float[] pos;
    public bool isFired;

    /// <summary>
    /// Unfired placeholder at the origin with type 0.
    /// </summary>
    public FireworkData()
    {
        this.timefr = 0;
        this.pos = new float[3];
        this.fType = 0;
        this.isFired = false;
    }

    public FireworkData(float timefr, sbyte fType, Vector3 pos)
    {
        this.timefr = timefr;
        this.fType = fType;
        this.pos = new float[] { pos.x, pos.y, pos.z };
        this.isFired = true;
    }
}
