/*
 * Holds one track's data (name, terrain index, a polyline of points, obstacles, best time, image
 * and author) and converts it to and from a length-prefixed binary layout. Each constructor picks
 * per-platform folders for the track kinds. The Save and Load entry points point the shared path
 * field at one of them, then call SaveTrackData or LoadTrackData, which build the file path from
 * path and trackName. PrepareTrackStream and LoadTrackStream use the same layout without the image
 * block, and loading from a file or from trackData hashes that image-free stream into HashCode.
 * The reader, writer and path fields are reused by every call, so path must be set right before a
 * file path is built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

public class Track
{
    /// <summary>
    /// Type codes kept in trackType. LoadTrackInt maps 0 to the original folder, 1 to the online
    /// folder on disk and 3 to the PS3 folder; every other value, 2 included, goes to the custom
    /// folder.
    /// </summary>
    public const int ORIGINAL_TYPE = 0;

    public const int ONLINE_TYPE = 1;

    public const int CUSTOM_TYPE = 2;

    public const int PS3_TYPE = 3;

    public string trackName;

    public string verificationName;

    public string author;

    /// <summary>
    /// Stored as a point count followed by x, y and z floats for each point, so ten points take 4 +
    /// 10 * 12 = 124 bytes.
    /// </summary>
    public Vector3[] trackLine;

    /// <summary>
    /// SetObstacles copies this into each obstacle it builds, so set it before that call.
    /// </summary>
    public int terrainIndex;

    public List<TrackObstacle> obstacles;

    public int trackType;

    /// <summary>
    /// Only the file layout carries it, as an int32 length followed by the raw bytes. SaveTrackData
    /// reads its Length, so it must be set before saving.
    /// </summary>
    public byte[] imageData;

    public float bestTime;

    /// <summary>
    /// Per-platform folder for original tracks. SaveTrack, LoadTrack and TrackExists point path
    /// here, and every constructor also starts path here.
    /// </summary>
    private string trackDirectory;

    private string onlineTrackDirectory;

    private string customTrackDirectory;

    /// <summary>
    /// Assigned only in the desktop branch of the constructors, so it stays null on iPhone and
    /// Android.
    /// </summary>
    private string ps3TrackDirectory;

    /// <summary>
    /// Folder for the next save, load or existence check. Each public entry point overwrites it
    /// before GetTrackFilePath reads it.
    /// </summary>
    private string path;

    private string trackFile;

    /// <summary>
    /// Uppercase hex SHA-1 of the image-free stream. It is set only at the end of a completed
    /// LoadTrackData or LoadOnlineTrack and stays null before then.
    /// </summary>
    private string hashCode;

    private byte[] trackData;

    private int imgArraysize;

    /// <summary>
    /// Each load or serialization call replaces these fields with a new reader or writer over its
    /// own stream.
    /// </summary>
    private BinaryReader binReader;

    private BinaryWriter binWriter;

    public string HashCode
    {
        get
        {
            return this.hashCode;
        }
    }

    /// <summary>
    /// Leaves trackName, trackLine, imageData and author unset, so they must be filled before
    /// saving. trackType is CUSTOM_TYPE, while path still starts at the original folder.
    /// </summary>
    public Track()
    {
        // iPhone uses Library/Caches under the personal folder, Android uses persistentDataPath,
        // and other platforms use Library/Application Support under the personal folder. Only that
        // last branch also sets a PS3 folder.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            this.customTrackDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Library/Caches") + "/Motorbike/Custom Tracks";
            this.onlineTrackDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Library/Caches") + "/Motorbike/Online Tracks";
            this.trackDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Library/Caches") + "/Motorbike/Original Tracks";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            this.customTrackDirectory = Application.persistentDataPath + "/Custom Tracks";
            this.onlineTrackDirectory = Application.persistentDataPath + "/Online Tracks";
            this.trackDirectory = Application.persistentDataPath + "/Original Tracks";
        }
        else
        {
            this.customTrackDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/Motorbike/Custom Tracks";
            this.onlineTrackDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/Motorbike/Online Tracks";
            this.trackDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/Motorbike/Original Tracks";
            this.ps3TrackDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/Motorbike/PS3 Tracks";
        }
        this.obstacles = new List<TrackObstacle>();
        this.path = this.trackDirectory;
        this.trackType = CUSTOM_TYPE;
    }

    /// <summary>
    /// Names a track for a later load. LoadTrackInt uses trackType to choose the folder, and a file
    /// load succeeds only if the name stored in the file equals trackName.
    /// </summary>
    public Track(string trackName, int trackType)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            this.customTrackDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Library/Caches") + "/Motorbike/Custom Tracks";
            this.onlineTrackDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Library/Caches") + "/Motorbike/Online Tracks";
            this.trackDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Library/Caches") + "/Motorbike/Original Tracks";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            this.customTrackDirectory = Application.persistentDataPath + "/Custom Tracks";
            this.onlineTrackDirectory = Application.persistentDataPath + "/Online Tracks";
            this.trackDirectory = Application.persistentDataPath + "/Original Tracks";
        }
        else
        {
            this.customTrackDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/Motorbike/Custom Tracks";
            this.onlineTrackDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/Motorbike/Online Tracks";
            this.trackDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/Motorbike/Original Tracks";
            this.ps3TrackDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/Motorbike/PS3 Tracks";
        }
        this.trackName = trackName;
        this.obstacles = new List<TrackObstacle>();
        this.path = this.trackDirectory;
        this.trackType = trackType;
    }

    /// <summary>
    /// Keeps the bytes for LoadOnlineTrack and marks the track ONLINE_TYPE. Nothing is parsed here.
    /// </summary>
    public Track(string trackName, byte[] trackData)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            this.customTrackDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Library/Caches") + "/Motorbike/Custom Tracks";
            this.onlineTrackDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Library/Caches") + "/Motorbike/Online Tracks";
            this.trackDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Library/Caches") + "/Motorbike/Original Tracks";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            this.customTrackDirectory = Application.persistentDataPath + "/Custom Tracks";
            this.onlineTrackDirectory = Application.persistentDataPath + "/Online Tracks";
            this.trackDirectory = Application.persistentDataPath + "/Original Tracks";
        }
        else
        {
            this.customTrackDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/Motorbike/Custom Tracks";
            this.onlineTrackDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/Motorbike/Online Tracks";
            this.trackDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/Motorbike/Original Tracks";
            this.ps3TrackDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/Motorbike/PS3 Tracks";
        }
        this.trackName = trackName;
        this.trackData = trackData;
        this.obstacles = new List<TrackObstacle>();
        this.path = this.trackDirectory;
        this.trackType = ONLINE_TYPE;
    }

    /// <summary>
    /// Matches the online byte-array constructor but sets PS3_TYPE. isPS3 is never read; the extra
    /// parameter only selects this overload.
    /// </summary>
    public Track(string trackName, byte[] trackData, bool isPS3)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            this.customTrackDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Library/Caches") + "/Motorbike/Custom Tracks";
            this.onlineTrackDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Library/Caches") + "/Motorbike/Online Tracks";
            this.trackDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Library/Caches") + "/Motorbike/Original Tracks";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            this.customTrackDirectory = Application.persistentDataPath + "/Custom Tracks";
            this.onlineTrackDirectory = Application.persistentDataPath + "/Online Tracks";
            this.trackDirectory = Application.persistentDataPath + "/Original Tracks";
        }
        else
        {
            this.customTrackDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/Motorbike/Custom Tracks";
            this.onlineTrackDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/Motorbike/Online Tracks";
            this.trackDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/Motorbike/Original Tracks";
            this.ps3TrackDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Library/Application Support/quabeTix Games/Motorbike/PS3 Tracks";
        }
        this.trackName = trackName;
        this.trackData = trackData;
        this.obstacles = new List<TrackObstacle>();
        this.path = this.trackDirectory;
        this.trackType = PS3_TYPE;
    }

    /// <summary>
    /// Builds one obstacle per scene object from its world position, its Euler angles in degrees
    /// and the x of its local scale, and appends it without clearing obstacles first. dynamics is
    /// indexed in step with the objects array, and names containing "_Out" use up a slot but add
    /// nothing. For A, B_Out, C: A takes dynamics[0], dynamics[1] is skipped and C takes
    /// dynamics[2].
    /// </summary>
    public void SetObstacles(GameObject[] obstacles, bool[] dynamics)
    {
        TrackObstacle trackObstacle = null;
        int dynamicIndex = 0;
        foreach (GameObject gameObject in obstacles)
        {
            if (gameObject.name.Contains("_Out"))
            {
                // Keeps the flag index aligned with the object's position in the array.
                dynamicIndex++;
            }
            else
            {
                trackObstacle = new TrackObstacle(gameObject.name, this.terrainIndex);
                trackObstacle.position[0] = gameObject.transform.position.x;
                trackObstacle.position[1] = gameObject.transform.position.y;
                trackObstacle.position[2] = gameObject.transform.position.z;
                trackObstacle.rotation[0] = gameObject.transform.eulerAngles.x;
                trackObstacle.rotation[1] = gameObject.transform.eulerAngles.y;
                trackObstacle.rotation[2] = gameObject.transform.eulerAngles.z;
                trackObstacle.isDynamic = dynamics[dynamicIndex++];
                trackObstacle.scale = gameObject.transform.localScale.x;
                this.obstacles.Add(trackObstacle);
            }
        }
    }

    public void SaveTrack()
    {
        this.path = this.trackDirectory;
        this.SaveTrackData();
    }

    public void SaveOnlineTrack()
    {
        this.path = this.onlineTrackDirectory;
        this.SaveTrackData();
    }

    public void SaveCustomTrack()
    {
        this.path = this.customTrackDirectory;
        this.SaveTrackData();
    }

    public void SavePS3Track()
    {
        this.path = this.ps3TrackDirectory;
        this.SaveTrackData();
    }

    /// <summary>
    /// Writes, in order: name, terrain index, point count and points, obstacle count and obstacles,
    /// best time, image length and bytes, then author. Strings use BinaryWriter's length prefix.
    /// Each obstacle is its name, an int32 id, six floats, a one-byte flag and a float scale.
    /// LoadTrackData must read fields in exactly this order. FileMode.Create truncates any existing
    /// file of that name.
    /// </summary>
    public void SaveTrackData()
    {
        if (!Directory.Exists(this.path))
        {
            Directory.CreateDirectory(this.path);
        }
        // Null means the name resolves outside the folder, for example a name holding ../. The
        // save stops before any file is opened, although the folder may already have been created.
        this.trackFile = this.GetTrackFilePath();
        if (this.trackFile == null)
        {
            throw new IOException("Invalid track name");
        }
        // The file is closed on leaving, even when a write fails midway.
        using BinaryWriter fileWriter = this.binWriter = new BinaryWriter(File.Open(this.trackFile, FileMode.Create));
        this.binWriter.Write(this.trackName);
        this.binWriter.Write(this.terrainIndex);
        this.binWriter.Write(this.trackLine.Length);
        for (int i = 0; i < this.trackLine.Length; i++)
        {
            this.binWriter.Write(this.trackLine[i].x);
            this.binWriter.Write(this.trackLine[i].y);
            this.binWriter.Write(this.trackLine[i].z);
        }
        this.binWriter.Write(this.obstacles.Count);
        using (List<TrackObstacle>.Enumerator enumerator = this.obstacles.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                TrackObstacle trackObstacle = enumerator.Current;
                this.binWriter.Write(trackObstacle.name);
                this.binWriter.Write(trackObstacle.trackID);
                this.binWriter.Write(trackObstacle.position[0]);
                this.binWriter.Write(trackObstacle.position[1]);
                this.binWriter.Write(trackObstacle.position[2]);
                this.binWriter.Write(trackObstacle.rotation[0]);
                this.binWriter.Write(trackObstacle.rotation[1]);
                this.binWriter.Write(trackObstacle.rotation[2]);
                this.binWriter.Write(trackObstacle.isDynamic);
                this.binWriter.Write(trackObstacle.scale);
            }
        }
        this.binWriter.Write(this.bestTime);
        this.imgArraysize = this.imageData.Length;
        this.binWriter.Write(this.imgArraysize);
        this.binWriter.Write(this.imageData);
        this.binWriter.Write(this.author);
        this.binWriter.Close();
    }

    /// <summary>
    /// Writes the same fields as SaveTrackData except the image length and image bytes, and returns
    /// them as an array. LoadTrackStream reads this layout, and the load methods hash it for
    /// HashCode, so the hash does not depend on the image. Replaces the shared binWriter field.
    /// </summary>
    public byte[] PrepareTrackStream()
    {
        MemoryStream memoryStream = new MemoryStream();
        this.binWriter = new BinaryWriter(memoryStream);
        this.binWriter.Write(this.trackName);
        this.binWriter.Write(this.terrainIndex);
        this.binWriter.Write(this.trackLine.Length);
        for (int i = 0; i < this.trackLine.Length; i++)
        {
            this.binWriter.Write(this.trackLine[i].x);
            this.binWriter.Write(this.trackLine[i].y);
            this.binWriter.Write(this.trackLine[i].z);
        }
        this.binWriter.Write(this.obstacles.Count);
        using (List<TrackObstacle>.Enumerator enumerator = this.obstacles.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                TrackObstacle trackObstacle = enumerator.Current;
                this.binWriter.Write(trackObstacle.name);
                this.binWriter.Write(trackObstacle.trackID);
                this.binWriter.Write(trackObstacle.position[0]);
                this.binWriter.Write(trackObstacle.position[1]);
                this.binWriter.Write(trackObstacle.position[2]);
                this.binWriter.Write(trackObstacle.rotation[0]);
                this.binWriter.Write(trackObstacle.rotation[1]);
                this.binWriter.Write(trackObstacle.rotation[2]);
                this.binWriter.Write(trackObstacle.isDynamic);
                this.binWriter.Write(trackObstacle.scale);
            }
        }
        this.binWriter.Write(this.bestTime);
        this.binWriter.Write(this.author);
        byte[] result = memoryStream.ToArray();
        this.binWriter.Close();
        // Closing the writer has already closed memoryStream, which sets CanWrite to false, so
        // this branch is skipped after that.
        if (memoryStream.CanWrite)
        {
            memoryStream.Close();
        }
        return result;
    }

    /// <summary>
    /// ONLINE_TYPE reads the copy saved in the online folder, not trackData. Any unknown code loads
    /// from the custom folder.
    /// </summary>
    public bool LoadTrackInt()
    {
        if (this.trackType == ORIGINAL_TYPE)
        {
            return this.LoadTrack();
        }
        if (this.trackType == ONLINE_TYPE)
        {
            return this.LoadOfflineTrack();
        }
        if (this.trackType == PS3_TYPE)
        {
            return this.LoadPS3Track();
        }
        return this.LoadCustomTrack();
    }

    public bool LoadTrack()
    {
        this.path = this.trackDirectory;
        return this.LoadTrackData();
    }

    public bool LoadOfflineTrack()
    {
        this.path = this.onlineTrackDirectory;
        return this.OnlineTrackExists() && this.LoadTrackData();
    }

    public bool LoadPS3Track()
    {
        this.path = this.ps3TrackDirectory;
        return this.PS3TrackExists() && this.LoadTrackData();
    }

    public bool LoadCustomTrack()
    {
        this.path = this.customTrackDirectory;
        return this.LoadTrackData();
    }

    /// <summary>
    /// Parses the SaveTrackData layout into this object. Returns true only when every field was
    /// read and the stored name matched trackName. Returns false when the path escapes the folder,
    /// the file is missing, the name differs or the data ends early; exceptions inside the try are
    /// logged, not rethrown. Fields read before a failure keep their new values, so false can leave
    /// a new terrainIndex and trackLine and a cleared obstacles list.
    /// </summary>
    public bool LoadTrackData()
    {
        this.trackFile = this.GetTrackFilePath();
        bool result = false;
        if (this.trackFile != null && File.Exists(this.trackFile))
        {
            this.binReader = new BinaryReader(File.Open(this.trackFile, FileMode.Open));
            try
            {
                this.verificationName = this.binReader.ReadString();
                // The name inside the file must match the name used to find it. A mismatch goes to
                // the generic catch below and yields false.
                if (!this.verificationName.Equals(this.trackName))
                {
                    throw new Exception("FileNameHasChanged");
                }
                this.terrainIndex = this.binReader.ReadInt32();
                int count = this.binReader.ReadInt32();
                // The count comes from the data, and a negative value makes this allocation throw,
                // which is caught and yields false.
                this.trackLine = new Vector3[count];
                for (int i = 0; i < count; i++)
                {
                    this.trackLine[i] = new Vector3(this.binReader.ReadSingle(), this.binReader.ReadSingle(), this.binReader.ReadSingle());
                }
                // Clearing first makes the loaded obstacles replace the current ones, unlike
                // SetObstacles, which appends.
                this.obstacles.Clear();
                count = this.binReader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    // The initializer reads in source order, matching the writer: name, id, three
                    // position floats, three rotation floats, flag, scale. position and rotation
                    // are filled through their indexers, so the parameterless TrackObstacle
                    // constructor must already create those arrays.
                    TrackObstacle item = new TrackObstacle
                    {
                        name = this.binReader.ReadString(),
                        trackID = this.binReader.ReadInt32(),
                        position = 
                        {
                            [0] = this.binReader.ReadSingle(),
                            [1] = this.binReader.ReadSingle(),
                            [2] = this.binReader.ReadSingle()
                        },
                        rotation = 
                        {
                            [0] = this.binReader.ReadSingle(),
                            [1] = this.binReader.ReadSingle(),
                            [2] = this.binReader.ReadSingle()
                        },
                        isDynamic = this.binReader.ReadBoolean(),
                        scale = this.binReader.ReadSingle()
                    };
                    this.obstacles.Add(item);
                }
                this.bestTime = this.binReader.ReadSingle();
                this.imgArraysize = this.binReader.ReadInt32();
                // ReadBytes returns a shorter array instead of throwing when the data ends early.
                // A short image is therefore accepted, and the failure comes from the author read
                // below.
                this.imageData = this.binReader.ReadBytes(this.imgArraysize);
                this.author = this.binReader.ReadString();
                // Re-serializes the fields just read and hashes them. BitConverter gives text such
                // as 0A-FF, and removing the dashes leaves 0AFF: two uppercase hex digits per
                // byte, 40 characters for SHA-1.
                this.hashCode = BitConverter.ToString(new SHA1CryptoServiceProvider().ComputeHash(this.PrepareTrackStream())).Replace("-", "");
                result = true;
            }
            catch (EndOfStreamException ex)
            {
                Debug.Log(ex.Message);
            }
            catch (Exception ex)
            {
                Debug.Log(ex.Message);
            }
            finally
            {
                this.binReader.Close();
            }
        }
        return result;
    }

    /// <summary>
    /// Reads the PrepareTrackStream layout, which has no image block, so imageData, imgArraysize
    /// and hashCode keep their old values. The stored name goes only into verificationName;
    /// trackName is neither compared nor changed. Logs and returns false on short or malformed
    /// input, and fields read before the failure stay overwritten.
    /// </summary>
    public bool LoadTrackStream(byte[] byteStream)
    {
        MemoryStream memoryStream = new MemoryStream(byteStream);
        this.binReader = new BinaryReader(memoryStream);
        bool result = false;
        try
        {
            this.verificationName = this.binReader.ReadString();
            this.terrainIndex = this.binReader.ReadInt32();
            int count = this.binReader.ReadInt32();
            this.trackLine = new Vector3[count];
            for (int i = 0; i < count; i++)
            {
                this.trackLine[i] = new Vector3(this.binReader.ReadSingle(), this.binReader.ReadSingle(), this.binReader.ReadSingle());
            }
            this.obstacles.Clear();
            count = this.binReader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                TrackObstacle item = new TrackObstacle
                {
                    name = this.binReader.ReadString(),
                    trackID = this.binReader.ReadInt32(),
                    position = 
                    {
                        [0] = this.binReader.ReadSingle(),
                        [1] = this.binReader.ReadSingle(),
                        [2] = this.binReader.ReadSingle()
                    },
                    rotation = 
                    {
                        [0] = this.binReader.ReadSingle(),
                        [1] = this.binReader.ReadSingle(),
                        [2] = this.binReader.ReadSingle()
                    },
                    isDynamic = this.binReader.ReadBoolean(),
                    scale = this.binReader.ReadSingle()
                };
                this.obstacles.Add(item);
            }
            this.bestTime = this.binReader.ReadSingle();
            this.author = this.binReader.ReadString();
            result = true;
        }
        catch (EndOfStreamException ex)
        {
            Debug.Log(ex.Message);
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
        }
        finally
        {
            this.binReader.Close();
            // The reader's Close has already closed memoryStream and made CanRead false, so this
            // branch is skipped after it.
            if (memoryStream.CanRead)
            {
                memoryStream.Close();
            }
        }
        return result;
    }

    /// <summary>
    /// Parses trackData in the file layout, image block included, and requires its stored name to
    /// equal trackName. On success it sets HashCode the same way LoadTrackData does.
    /// </summary>
    public bool LoadOnlineTrack()
    {
        bool result = false;
        MemoryStream input = new MemoryStream(this.trackData);
        this.binReader = new BinaryReader(input);
        try
        {
            this.verificationName = this.binReader.ReadString();
            if (!this.verificationName.Equals(this.trackName))
            {
                throw new Exception("FileNameHasChanged");
            }
            this.terrainIndex = this.binReader.ReadInt32();
            int count = this.binReader.ReadInt32();
            this.trackLine = new Vector3[count];
            for (int i = 0; i < count; i++)
            {
                this.trackLine[i] = new Vector3(this.binReader.ReadSingle(), this.binReader.ReadSingle(), this.binReader.ReadSingle());
            }
            this.obstacles.Clear();
            count = this.binReader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                TrackObstacle item = new TrackObstacle
                {
                    name = this.binReader.ReadString(),
                    trackID = this.binReader.ReadInt32(),
                    position = 
                    {
                        [0] = this.binReader.ReadSingle(),
                        [1] = this.binReader.ReadSingle(),
                        [2] = this.binReader.ReadSingle()
                    },
                    rotation = 
                    {
                        [0] = this.binReader.ReadSingle(),
                        [1] = this.binReader.ReadSingle(),
                        [2] = this.binReader.ReadSingle()
                    },
                    isDynamic = this.binReader.ReadBoolean(),
                    scale = this.binReader.ReadSingle()
                };
                this.obstacles.Add(item);
            }
            this.bestTime = this.binReader.ReadSingle();
            this.imgArraysize = this.binReader.ReadInt32();
            this.imageData = this.binReader.ReadBytes(this.imgArraysize);
            this.author = this.binReader.ReadString();
            this.hashCode = BitConverter.ToString(new SHA1CryptoServiceProvider().ComputeHash(this.PrepareTrackStream())).Replace("-", "");
            result = true;
        }
        catch (EndOfStreamException ex)
        {
            Debug.Log(ex.Message);
        }
        catch (Exception ex)
        {
            Debug.Log(ex.Message);
        }
        finally
        {
            this.binReader.Close();
        }
        return result;
    }

    /// <summary>
    /// Also points path at the original folder, so a later SaveTrackData or LoadTrackData call uses
    /// that folder.
    /// </summary>
    public bool TrackExists()
    {
        this.path = this.trackDirectory;
        string file = this.GetTrackFilePath();
        return file != null && File.Exists(file);
    }

    /// <summary>
    /// Same check for the online folder; LoadOfflineTrack calls it before reading.
    /// </summary>
    public bool OnlineTrackExists()
    {
        this.path = this.onlineTrackDirectory;
        string file = this.GetTrackFilePath();
        return file != null && File.Exists(file);
    }

    /// <summary>
    /// Same check for the PS3 folder, which is null on iPhone and Android.
    /// </summary>
    public bool PS3TrackExists()
    {
        this.path = this.ps3TrackDirectory;
        string file = this.GetTrackFilePath();
        return file != null && File.Exists(file);
    }

    /// <summary>
    /// Joins path, trackName and .trk, then resolves the file and the folder (with a trailing
    /// separator) to full paths. Returns the unresolved file string only if the file's full path
    /// starts with the folder's, compared ordinally. With path /tracks and name Hill it returns
    /// /tracks/Hill.trk; with name ../Hill the full path is /Hill.trk, which is outside /tracks/,
    /// so it returns null.
    /// </summary>
    private string GetTrackFilePath()
    {
        string file = this.path + "/" + this.trackName + ".trk";
        string root = Path.GetFullPath(this.path + "/");
        return Path.GetFullPath(file).StartsWith(root, StringComparison.Ordinal) ? file : null;
    }

    /// <summary>
    /// The array is new, but it holds the same obstacle objects as the list.
    /// </summary>
    public TrackObstacle[] GetObstaclesArray()
    {
        return this.obstacles.ToArray();
    }

    public string GetDirectoryPath()
    {
        return this.trackDirectory;
    }

    public string GetOfflineDirectoryPath()
    {
        return this.onlineTrackDirectory;
    }

    public string GetCustomDirectoryPath()
    {
        return this.customTrackDirectory;
    }

    /// <summary>
    /// Null on iPhone and Android, where no PS3 folder is set.
    /// </summary>
    public string GetPS3DirectoryPath()
    {
        return this.ps3TrackDirectory;
    }
}
