/*
 * Builds one small triangular-prism mesh and installs it as the shared mesh of this object's
 * MeshCollider. The mesh is static, so the first instance to run Start creates it and every later
 * instance reuses it.
 */
using UnityEngine;

public class triangleCollision : MonoBehaviour {
    
    public static Mesh collision;    
    
	/// <summary>
	/// Top triangle at y = 0.055 and bottom triangle at y = -0.055; together they form a prism 0.11
	/// units in every direction.
	/// </summary>
	Vector3[] verts = {	new Vector3(0f , 0.055f,-0.055f),
                            new Vector3(0.055f , 0.055f,0.055f),
                            new Vector3(-0.055f, 0.055f,0.055f),
                                
                            new Vector3(0f , -0.055f,-0.055f),
                            new Vector3(0.055f , -0.055f,0.055f),
                            new Vector3(-0.055f, -0.055f,0.055f)};
    
    /// <summary>
    /// 24 indices make 8 triangles: the top and bottom caps, plus two triangles for each of the
    /// three side faces.
    /// </summary>
    int[] triangles = { 0, 1, 2, 3, 4, 5, 0, 3, 4, 1, 0, 4, 0, 3, 5, 0, 5, 2, 2, 4, 5, 2, 5, 1 };

	// Use this for initialization
	void Start () 
    {
        // The null check makes the build happen only once per run; the object must also have a
        // MeshCollider, since the cast below expects one.
        if (collision == null)
        {
            collision = new Mesh();
            collision.vertices = verts;
            collision.triangles = triangles;
		    collision.RecalculateNormals();
            collision.RecalculateBounds();
        }

        ((MeshCollider)transform.GetComponent(typeof(MeshCollider))).sharedMesh = collision;
	
	}
}
