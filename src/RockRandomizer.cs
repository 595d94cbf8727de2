/*
 * Roughens a rock mesh once at start. Each vertex is offset by Perlin noise on all three axes, and
 * vertices that share a position get the same offset so shared edges stay closed. Normals,
 * tangents and bounds are then rebuilt, and the mesh is handed to the MeshCollider if there is
 * one. The material is picked from materiales by the TerrainControl terrain index. A rock without
 * a collider is also shifted by an amount that depends on that index.
 */
using UnityEngine;

[System.Serializable]
public class RockRandomizer : MonoBehaviour
{
    private float noiseAmplitude;
    public Material[] materiales;
    private MeshCollider myCollider;
    private Perlin perlin;

    public virtual void Start ()
    {
        noiseAmplitude = 0.3f;
        perlin = new Perlin();
        Mesh theMesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
        Vector3[] vertices = theMesh.vertices;
        Vector3[] originalVertices = theMesh.vertices;

        myCollider = (MeshCollider)GetComponent(typeof(MeshCollider));
        if (myCollider)
        {
            // The collider is non-convex while its mesh is replaced and is switched back to convex
            // afterwards.
            myCollider.convex = false;
        }

        bool foundMatch = false;
        for (int i = 0; i < vertices.Length; i++)
        {
            foundMatch = false;
            // Compares against every earlier vertex's original position. If vertex 7 sits where
            // vertex 2 did, it copies vertex 2's already displaced value instead of getting new
            // noise.
            for (int it = 0; it<i; it++)
            {
                if (originalVertices[it] == originalVertices[i])
                {
                    vertices[i] = vertices[it];
                    foundMatch = true;
                    break;
                }
            }
            if (!foundMatch)
            {
                // Axes are displaced in turn, so the y noise samples the already moved x, and z
                // samples both moved values.
                vertices[i].x += perlin.Noise(vertices[i].x, vertices[i].y, vertices[i].z) * noiseAmplitude;
                vertices[i].y += perlin.Noise(vertices[i].x, vertices[i].y, vertices[i].z) * noiseAmplitude;
                vertices[i].z += perlin.Noise(vertices[i].x, vertices[i].y, vertices[i].z) * noiseAmplitude;
            }
        }

        theMesh.vertices = vertices;
        theMesh.RecalculateNormals();
        RecalculateTangents(theMesh);
        theMesh.RecalculateBounds();

        if (myCollider)
        {
            myCollider.sharedMesh=theMesh;
        }

        if (myCollider)
        {
            myCollider.convex = true;
        }

        int terrainIndex = ((TerrainControl) GameObject.Find("Terrains").GetComponent(typeof(TerrainControl))).GetTerrainIndex();

        // materiales needs an entry at each terrain index TerrainControl can return.
        GetComponent<Renderer>().material=materiales[terrainIndex];

        // Rocks without a collider move 20 units along z for terrain indices 0 and 2, and 40 units
        // up for index 1.
        if(myCollider==null && terrainIndex==0)
        {
            transform.position = new Vector3(transform.position.x,transform.position.y,transform.position.z+20);
        }

        if(myCollider==null && terrainIndex==1)
        {
            transform.position = new Vector3(transform.position.x,transform.position.y+40,transform.position.z);
        }

        if(myCollider==null && terrainIndex==2)
        {
            transform.position = new Vector3(transform.position.x,transform.position.y,transform.position.z+20);
        }
    }

    /// <summary>
    /// Builds per-vertex tangents from triangle edges and UVs. Each triangle adds its u-direction
    /// (sdir) and v-direction (tdir) to its three vertices. Each summed u-direction is then made
    /// perpendicular to the normal, and w stores handedness. The mesh needs UVs and normals first,
    /// which is why Start calls this after RecalculateNormals.
    /// </summary>
    public virtual void RecalculateTangents(Mesh theMesh)
    {
        int vertexCount = theMesh.vertexCount;
        Vector3[] vertices = theMesh.vertices;
        Vector3[] normals = theMesh.normals;
        Vector2[] texcoords = theMesh.uv;
        int[] triangles = theMesh.triangles;

        int triangleCount = triangles.Length / 3;
        
        Vector4[] tangents = new Vector4[vertexCount];
        Vector3[] tan1 = new Vector3[vertexCount];
        Vector3[] tan2 = new Vector3[vertexCount];
        
        int tri = 0;
        for (int i = 0; i < triangleCount; i++)
        {
            int i1 = triangles[tri];
            int i2 = triangles[tri + 1];
            int i3 = triangles[tri + 2];
            
            Vector3 v1 = vertices[i1];
            Vector3 v2 = vertices[i2];
            Vector3 v3 = vertices[i3];
            
            Vector2 w1 = texcoords[i1];
            Vector2 w2 = texcoords[i2];
            Vector2 w3 = texcoords[i3];
            
            float x1 = v2.x - v1.x;
            float x2 = v3.x - v1.x;
            float y1 = v2.y - v1.y;
            float y2 = v3.y - v1.y;
            float z1 = v2.z - v1.z;
            float z2 = v3.z - v1.z;
            
            float s1 = w2.x - w1.x;
            float s2 = w3.x - w1.x;
            float t1 = w2.y - w1.y;
            float t2 = w3.y - w1.y;

            // r is one over the UV determinant. For UV edges (1,0) and (0,1), r is 1, sdir equals
            // the first position edge, and tdir equals the second.
            float r = 1.0f / (s1 * t2 - s2 * t1);
            Vector3 sdir = new Vector3((t2 * x1 - t1 * x2) * r, (t2 * y1 - t1 * y2) * r, (t2 * z1 - t1 * z2) * r);
            Vector3 tdir = new Vector3((s1 * x2 - s2 * x1) * r, (s1 * y2 - s2 * y1) * r, (s1 * z2 - s2 * z1) * r);
            
            tan1[i1] += sdir;
            tan1[i2] += sdir;
            tan1[i3] += sdir;
            
            tan2[i1] += tdir;
            tan2[i2] += tdir;
            tan2[i3] += tdir;
            
            tri += 3;
        }
        
        for (int i = 0; i < vertexCount; ++i)
        {
            Vector3 n = normals[i];
            Vector3 t = tan1[i];

            Vector3.OrthoNormalize(ref n, ref t);
            tangents[i].x = t.x;
            tangents[i].y = t.y;
            tangents[i].z = t.z;
            // w is -1 when the cross of normal and tangent points against the summed v-direction,
            // as in mirrored UV regions, and 1 otherwise.
            tangents[i].w = (Vector3.Dot(Vector3.Cross(n, t), tan2[i]) < 0.0f) ? -1.0f : 1.0f;

        }
        theMesh.tangents = tangents;
    }
}
