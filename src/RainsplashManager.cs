/*
 * Builds a flat mesh of numberOfParticles randomly placed quads once, on the first
 * GetPreGennedMesh call, and returns the same Mesh on every later call.
 */
using UnityEngine;

/// <summary>
/// Shares one pre-built splash mesh among its RainsplashBox children: small flat quads scattered
/// over an areaSize by areaSize square.
/// </summary>
public class RainsplashManager : MonoBehaviour
{
    public int numberOfParticles = 700;
    public float areaSize = 40.0f;
    public float areaHeight = 15.0f;
    public float splashSize = 0.1f;

    /// <summary>
    /// Built lazily; Unity's null check also treats a destroyed mesh as missing, so it would be
    /// rebuilt.
    /// </summary>
    private Mesh m_PreGennedMesh;

    public Mesh GetPreGennedMesh()
    {
        if (m_PreGennedMesh == null)
        {
            m_PreGennedMesh = CreateMesh();
        }
        return m_PreGennedMesh;
    }

    private Mesh CreateMesh()
    {
        // Each quad takes four vertices and six indices (two triangles); with the default 700 that
        // is 2800 vertices and 4200 indices.
        Vector3[] verts = new Vector3[numberOfParticles * 4];
        Vector2[] uvs = new Vector2[numberOfParticles * 4];
        int[] tris = new int[numberOfParticles * 6];
        for (int i = 0; i < numberOfParticles; i++)
        {
            // Centers fall anywhere in [-areaSize/2, areaSize/2] on x and z, at y 0; with areaSize
            // 40 that is -20 to 20.
            Vector3 center = new Vector3(Random.Range(-areaSize * 0.5f, areaSize * 0.5f), 0, Random.Range(-areaSize * 0.5f, areaSize * 0.5f));
            int v = i * 4;
            // splashSize is a half-width: each quad spans 2 * splashSize, which is 0.2 units with
            // the default.
            verts[v] = center + new Vector3(-splashSize, 0, -splashSize);
            verts[v + 1] = center + new Vector3(splashSize, 0, -splashSize);
            verts[v + 2] = center + new Vector3(splashSize, 0, splashSize);
            verts[v + 3] = center + new Vector3(-splashSize, 0, splashSize);
            uvs[v] = new Vector2(0, 0);
            uvs[v + 1] = new Vector2(1, 0);
            uvs[v + 2] = new Vector2(1, 1);
            uvs[v + 3] = new Vector2(0, 1);
            int t = i * 6;
            // The winding v, v+2, v+1 and then v, v+3, v+2 gives both triangles an upward (+y)
            // normal, so the quads face up.
            tris[t] = v;
            tris[t + 1] = v + 2;
            tris[t + 2] = v + 1;
            tris[t + 3] = v;
            tris[t + 4] = v + 3;
            tris[t + 5] = v + 2;
        }
        Mesh kMesh = new Mesh();
        kMesh.vertices = verts;
        kMesh.uv = uvs;
        kMesh.triangles = tris;
        return kMesh;
    }
}
