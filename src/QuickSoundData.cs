/// <summary>
/// Stores a time together with one pitch byte and one volume byte.
/// </summary>
public class QuickSoundData
{
    public float timefr;
    public byte sPitch;
    public byte sVolume;

    public QuickSoundData(float timefr, byte sPitch, byte sVolume)
    {
        this.timefr = timefr;
        this.sPitch = sPitch;
        this.sVolume = sVolume;
    }
}
