// Stands in for Unity's contact detection (left to the host) for the helix ball: a sphere against the enabled mesh colliders.
// Each physics step, a contact that begins is reported to both sides (OnCollisionEnter), as PhysX does; a kinematic body
// makes none with kinematic or static colliders.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SphereContacts : MonoBehaviour
{
    public float radius = 0.5f;
    HashSet<Collider> touching = new HashSet<Collider>();

    void FixedUpdate()
    {
        Rigidbody body = GetComponent<Rigidbody>();
        Vector3 c = transform.position;
        var now = new HashSet<Collider>(FindObjectsOfType<MeshCollider>().Where(m => m.attachedRigidbody != body
            && !(body.isKinematic && (!m.attachedRigidbody || m.attachedRigidbody.isKinematic)) && Touches(m, c)));
        foreach (Collider m in now.Where(m => !touching.Contains(m)).ToList()) EngineHost.SendCollision(gameObject, m.gameObject);
        touching = now;
    }

    // The centre within radius of one of the mesh's triangles, over it (edges and corners alone make no contact).
    bool Touches(MeshCollider m, Vector3 c)
    {
        Bounds b = m.bounds;
        Vector3 o = c - b.center, e = b.extents;
        if (Mathf.Abs(o.x) > e.x + radius || Mathf.Abs(o.y) > e.y + radius || Mathf.Abs(o.z) > e.z + radius) return false;
        Vector3[] v = m.sharedMesh.vertices.Select(m.transform.TransformPoint).ToArray();
        int[] t = m.sharedMesh.triangles;
        for (int i = 0; i + 2 < t.Length; i += 3)
        {
            Vector3 p = v[t[i]], q = v[t[i + 1]], r = v[t[i + 2]], n = Vector3.Cross(q - p, r - p).normalized;
            float h = Vector3.Dot(c - p, n);
            Vector3 f = c - n * h;
            if (n != Vector3.zero && Mathf.Abs(h) <= radius && Inside(p, q, f, n) && Inside(q, r, f, n) && Inside(r, p, f, n)) return true;
        }
        return false;
    }

    static bool Inside(Vector3 a, Vector3 b, Vector3 f, Vector3 n) => Vector3.Dot(Vector3.Cross(b - a, f - a), n) >= 0;
}
