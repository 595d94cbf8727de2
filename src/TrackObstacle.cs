/// <summary>
/// Plain data for an obstacle placed on a track: name, track id, position and rotation as
/// three-float arrays, a uniform scale and a distance from the finish. Both constructors allocate
/// zeroed arrays, mark the obstacle dynamic and set scale to 50, leaving distancefromFinish at 0.
/// </summary>
public class TrackObstacle {

    public string name;
    public int trackID;
    public bool isDynamic;
    public float[] position;
    public float[] rotation;
    public float scale;
    public float distancefromFinish;



    public TrackObstacle()
    {

        name = "";
        trackID = 0;
        position = new float[3];
        rotation = new float[3];
        isDynamic = true;
        scale = 50;
    }

    public TrackObstacle(string name, int trackID)
    {
        this.name = name;
        this.trackID = trackID;
        position = new float[3];
        rotation = new float[3];
        isDynamic = true;
        scale = 50;
    }
    
}
