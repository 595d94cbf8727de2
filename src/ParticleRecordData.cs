/// <summary>
/// Holds a time, two flags and a float, all set directly by callers.
/// </summary>
public class ParticleRecordData
{
    public float timefr;
    public bool isEmitting;
    public float pVel;
    public bool isPlayingSound;
}
