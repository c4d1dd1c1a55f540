/*
 * Shows a quad mask mesh built from four serialized vertices. Showing creates the mesh when
 * needed, assigns it to the MeshFilter and activates the object. Enabling the object shows it
 * whenever at least four vertices are set.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class QuandZMask : MonoBehaviour
{
    [SerializeField]
    private MeshFilter meshFilter;
    [SerializeField]
    private Vector3[] vertices;

    private Mesh mesh;

    public void ShowMask()
    {
        InitFields();

        gameObject.SetActive(true);
    }

    public void HideMask()
    {
        gameObject.SetActive(false);
    }

    private void CreateMesh()
    {
        if (vertices == null || vertices.Length < 4)
        {
            Logger.LogError(string.Format("vertices is null or length < {0}.", 4));
            return;
        }

        // The two triangles, (0,1,2) and (2,1,3), share the edge between vertices 1 and 2, so
        // points go in an order such as top-left, top-right, bottom-left, bottom-right.
        int[] triangles = new int[6];
        triangles[0] = 0;
        triangles[1] = 1;
        triangles[2] = 2;
        triangles[3] = 2;
        triangles[4] = 1;
        triangles[5] = 3;
        mesh = new Mesh()
        {
            vertices = vertices,
            triangles = triangles,
        };
    }

    private void InitFields()
    {
        if (null == meshFilter)
        {
            meshFilter = GetComponent<MeshFilter>();
        }
        if (null == mesh || null == meshFilter.mesh)
        {
            CreateMesh();
            if (null != meshFilter)
            {
                meshFilter.mesh = mesh;
            }
        }
    }

    private void OnEnable()
    {
        if (vertices != null && vertices.Length >= 4)
        {
            ShowMask();
        }
    }
}
