/*
 * Builds a flat ring of 48 segments between radius 0.5 - Thickness and 0.5, coloured by vertex.
 * Each property setter stores its value and rebuilds the whole mesh. The mesh is created on the
 * first rebuild and assigned to the wired MeshFilter, so nothing is drawn until a setter first
 * runs.
 */
using UnityEngine;

// The ring drawn around a unit (its area) and its boost glow: a ring mesh whose inner edge has Color and whose outer
// edge fades to GradientColor.
public class CircularMesh : MonoBehaviour
{
    private const int SEGMENTS = 48;
    private const float RADIUS = 0.5f;

    [SerializeField] private MeshFilter m_MeshFilter;
    [SerializeField] private float m_Thickness = 0.05f;
    [SerializeField] private Color m_Color = Color.white;
    [SerializeField] private Color m_GradientColor = Color.white;
    private Mesh m_Mesh;

    public float Thickness
    {
        get { return m_Thickness; }
        set { m_Thickness = value; Rebuild(); }
    }

    public Color Color
    {
        get { return m_Color; }
        set { m_Color = value; Rebuild(); }
    }

    public Color GradientColor
    {
        get { return m_GradientColor; }
        set { m_GradientColor = value; Rebuild(); }
    }

    private void Rebuild()
    {
        if (m_Mesh == null)
            m_Mesh = m_MeshFilter.mesh = new Mesh();

        // Vertex 2i is on the inner edge and 2i+1 on the outer. With the default thickness 0.05,
        // the radii are 0.45 and 0.5.
        Vector3[] vertices = new Vector3[SEGMENTS * 2];
        Color[] colors = new Color[SEGMENTS * 2];
        int[] triangles = new int[SEGMENTS * 6];
        for (int i = 0; i < SEGMENTS; i++)
        {
            Vector2 dir = GameManager.RadianToVector2(i * 2 * Mathf.PI / SEGMENTS);
            vertices[i * 2] = dir * (RADIUS - m_Thickness);
            vertices[i * 2 + 1] = dir * RADIUS;
            colors[i * 2] = m_Color;
            colors[i * 2 + 1] = m_GradientColor;

            // Parsed as ((i+1) % 48) * 2, so segment 47 joins back to vertex 0. Each segment adds
            // two triangles.
            int next = (i + 1) % SEGMENTS * 2;
            triangles[i * 6] = i * 2;
            triangles[i * 6 + 1] = i * 2 + 1;
            triangles[i * 6 + 2] = next;
            triangles[i * 6 + 3] = next;
            triangles[i * 6 + 4] = i * 2 + 1;
            triangles[i * 6 + 5] = next + 1;
        }
        m_Mesh.vertices = vertices;
        m_Mesh.colors = colors;
        m_Mesh.triangles = triangles;
    }
}
