/*
 * Builds a flat, frame-shaped mask mesh from four corner sections, in the order left-top,
 * right-top, right-bottom, left-bottom. Each section holds an outer point (Margin) and an inner
 * point (Padding). The setters only store points and raise a dirty flag, and UpdateMask rebuilds
 * the MeshFilter's mesh once per change. A static helper maps points into a transform's local
 * space with z flattened.
 */
using UnityEngine;

public class Section
{
    public Vector3 Margin;
    public Vector3 Padding;
}

public class BoxZMask
{
    private const int SectionNum = 4;

    private MeshFilter filter;
    private Section[] sections;

    /// <summary>
    /// Set by either setter and cleared only after a rebuild succeeds, so it stays set while the
    /// filter is null.
    /// </summary>
    private bool isMeshChanged;

    public BoxZMask(MeshFilter meshFilter)
    {
        filter = meshFilter;
        if (null == filter)
        {
            Logger.LogWarning("meshFilter is null.");
        }

        sections = new Section[SectionNum];
        for (int i = 0; i < SectionNum; ++i)
        {
            sections[i] = new Section();
        }
    }

    /// <summary>
    /// 更新Mask.
    /// </summary>
    public void UpdateMask()
    {
        if (isMeshChanged)
        {
            ModifyMesh();
        }
    }

    /// <summary>
    /// 外边距.
    /// </summary>
    public void SetMargin(Vector3 lt, Vector3 rt, Vector3 rb, Vector3 lb)
    {
        sections[0].Margin = lt;
        sections[1].Margin = rt;
        sections[2].Margin = rb;
        sections[3].Margin = lb;
        isMeshChanged = true;
    }

    /// <summary>
    /// 内边距.
    /// </summary>
    public void SetPadding(Vector3 lt, Vector3 rt, Vector3 rb, Vector3 lb)
    {
        sections[0].Padding = lt;
        sections[1].Padding = rt;
        sections[2].Padding = rb;
        sections[3].Padding = lb;
        isMeshChanged = true;
    }

    private void ModifyMesh()
    {
        if (null == filter)
        {
            return;
        }

        Vector3[] vertices = new Vector3[16];
        Section section = null;
        int index = 0;
        for (int i = 0; i < SectionNum; ++i)
        {
            section = sections[i];
            // Corner i puts its outer point at index 2i and its inner point at 2i+1.
            vertices[i * 2] = section.Margin;
            vertices[i * 2 + 1] = section.Padding;
        }

        int[] triangles = new int[24];
        index = 0;
        for (int i = 0; i < SectionNum; ++i)
        {
            // Each corner joins the next one with two triangles. Modulo 8 wraps the last corner
            // back to corner 0, e.g. i = 3 gives (7,6,0) and (1,7,0).
            triangles[index++] = (i * 2 + 1) % 8;
            triangles[index++] = (i * 2) % 8;
            triangles[index++] = (i * 2 + 2) % 8;
            triangles[index++] = (i * 2 + 3) % 8;
            triangles[index++] = (i * 2 + 1) % 8;
            triangles[index++] = (i * 2 + 2) % 8;
        }

        Mesh mesh = (filter.mesh != null) ? filter.mesh : new Mesh();
        // Vertices are assigned before triangles so the new indices are checked against the new
        // vertex array.
        mesh.vertices = vertices;
        mesh.triangles = triangles;
        filter.mesh = mesh;

        isMeshChanged = false;
    }

    public static Vector3[] CoordinateConversion(Vector3[] srcV3s, Transform dstTrans)
    {
        Vector3[] converted = new Vector3[srcV3s.Length];
        for (int i = 0; i < srcV3s.Length; ++i)
        {
            // Writes z = 0 back into the caller's array, then maps that flattened world point into
            // dstTrans's local space.
            srcV3s[i].z = 0;
            converted[i] = dstTrans.InverseTransformPoint(srcV3s[i]);
        }
        return converted;
    }
}
