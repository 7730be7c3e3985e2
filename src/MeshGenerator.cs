using System.Collections.Generic;
using UnityEngine;

// Builds a ring part: the sector of the ring that the part covers, with its type's material, a
// mesh collider on a kinematic Rigidbody and a HelixPart.
public class MeshGenerator : MonoBehaviour
{
    public static MeshGenerator Instance;

    [Header("Ring Size")]
    public float innerRadius = 0.5f;
    public float outerRadius = 2f;
    public float height = 0.3f;

    [Header("Throw")]
    // Parts fly off outwards (their forward) and up, faster when the immortal ball smashes them.
    public float throwSpeed = 4f;
    public float throwUpSpeed = 2f;
    public float immortalThrowMultiplier = 2f;

    List<Vector3> verts = new List<Vector3>();
    List<int> tris = new List<int>();

    void Awake()
    {
        Instance = this;
    }

    public GameObject GenerateMesh(Part part)
    {
        int unitAngle = BlockGenerator.Instance.anglePerUnit;
        // Parts are added while the rest to fill counts down, so a part covers the units from
        // angleOffsetUnit - angleUnit up to angleOffsetUnit. The mesh is built around the part's
        // local forward and the object turned to the middle of its sector.
        float midAngle = (part.angleOffsetUnit - part.angleUnit * 0.5f) * unitAngle;
        float halfAngle = part.angleUnit * unitAngle * 0.5f;
        // One arc step per angle unit.
        int steps = Mathf.Max(1, part.angleUnit);

        verts.Clear();
        tris.Clear();

        for (int i = 0; i < steps; i++)
        {
            Vector3 a = Dir(Mathf.Lerp(-halfAngle, halfAngle, (float)i / steps));
            Vector3 b = Dir(Mathf.Lerp(-halfAngle, halfAngle, (float)(i + 1) / steps));
            Vector3 up = Vector3.up * height * 0.5f;

            Quad(a * innerRadius + up, b * innerRadius + up, b * outerRadius + up, a * outerRadius + up);
            Quad(a * outerRadius - up, b * outerRadius - up, b * innerRadius - up, a * innerRadius - up);
            Quad(a * outerRadius + up, b * outerRadius + up, b * outerRadius - up, a * outerRadius - up);
            Quad(b * innerRadius + up, a * innerRadius + up, a * innerRadius - up, b * innerRadius - up);

            if (i == 0)
                Quad(a * innerRadius - up, a * innerRadius + up, a * outerRadius + up, a * outerRadius - up);
            if (i == steps - 1)
                Quad(b * outerRadius - up, b * outerRadius + up, b * innerRadius + up, b * innerRadius - up);
        }

        Mesh mesh = new Mesh();
        mesh.vertices = verts.ToArray();
        mesh.triangles = tris.ToArray();
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();

        GameObject obj = new GameObject("Part_" + part.typePart);
        obj.transform.rotation = Quaternion.Euler(0, midAngle, 0);
        obj.AddComponent<MeshFilter>().mesh = mesh;
        // The shared material, so that ColorsSettings recolours every part of its type.
        obj.AddComponent<MeshRenderer>().sharedMaterial = BlockGenerator.Instance.typePart_Properties[part.typePartIndex].material;
        MeshCollider mc = obj.AddComponent<MeshCollider>();
        mc.sharedMesh = mesh;

        Rigidbody rb = obj.AddComponent<Rigidbody>();
        rb.isKinematic = true;

        HelixPart helixPart = obj.AddComponent<HelixPart>();
        helixPart.isDeath = part.typePart == TypePart.Death;

        return obj;
    }

    // Angle 0 is forward (+z); angles run clockwise seen from above, as rotations about Vector3.up.
    Vector3 Dir(float angle)
    {
        return new Vector3(Mathf.Sin(angle * Mathf.Deg2Rad), 0, Mathf.Cos(angle * Mathf.Deg2Rad));
    }

    // The corners are listed anticlockwise as seen from outside; Unity's front faces wind clockwise.
    void Quad(Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3)
    {
        int n = verts.Count;
        verts.Add(v0);
        verts.Add(v1);
        verts.Add(v2);
        verts.Add(v3);
        tris.Add(n);
        tris.Add(n + 2);
        tris.Add(n + 1);
        tris.Add(n);
        tris.Add(n + 3);
        tris.Add(n + 2);
    }
}
