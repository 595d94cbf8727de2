/// <summary>
/// Stores a time with either pitch and volume bytes or a smoke flag; each constructor zeroes
/// whatever the other one sets.
/// </summary>
public class QuickMotoSoundData
{
    public float timefr;
    public bool withSmoke;
    public byte sPitch;
    public byte sVolume;

    public QuickMotoSoundData(float timefr, byte sPitch, byte sVolume)
    {
        this.timefr = timefr;
        this.sPitch = sPitch;
        this.sVolume = sVolume;
        this.withSmoke = false;
    }

    public QuickMotoSoundData(float timefr, bool withSmoke)
    {
        this.timefr = timefr;
        this.sPitch = 0;
        this.sVolume = 0;
        this.withSmoke = withSmoke;
    }
}
