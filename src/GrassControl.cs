using UnityEngine;

[System.Serializable]

public class GrassControl : MonoBehaviour 
{
	Transform cam;
	float dist;
	
    public virtual void Start()
    {
        var meshFilter = (MeshFilter)GetComponent(typeof(MeshFilter));

        // This is to trick bushes' AO: render them as if they were soft normal surfaces, otherwise they'd get too much AO
        if (meshFilter != null)
        {
            var mesh = meshFilter.mesh;
            var normals = mesh.normals;
            for (var i = 0; i < normals.Length; i++) 
			{
                // Every normal points straight up, so the ambient occlusion shades the mesh like a
                // flat soft surface.
                normals[i] = new Vector3(0.0f, 1.0f, 0.0f);
            }
            mesh.normals = normals;
        }

        // This throws if no object named "Main Camera" exists in the scene.
        cam = GameObject.Find("Main Camera").transform;
	}
}
