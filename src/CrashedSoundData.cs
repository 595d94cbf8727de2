/// <summary>
/// Holds one crash sound event time, set by the constructor.
/// </summary>
public class CrashedSoundData
{
    public float timefr;

    public CrashedSoundData(float timefr)
    {
        this.timefr = timefr;
    }
}
