// Stand-in for Unity's physics (Physics, Physics2D, colliders, rigidbodies, RaycastHit, Collision): raycasts against
// box and mesh-bounds colliders, bodies moved by velocity, forces and gravity. Contacts are delivered by the host.
namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);

        // Nearest hit among the enabled colliders of active objects on the mask's layers.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool found = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, out RaycastHit h, maxDistance)
                    && (!found || h.distance < hitInfo.distance))
                {
                    hitInfo = h;
                    found = true;
                }
            return found;
        }

        // One fixed step for the dynamic 3D bodies (called by the player loop after FixedUpdate).
        public static void Simulate(float step)
        {
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>()) rb.Step(step);
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        public static void Simulate(float step)
        {
            foreach (Rigidbody2D rb in Object.FindObjectsOfType<Rigidbody2D>()) rb.Step(step);
        }
    }

    public struct RaycastHit
    {
        internal Ray localRay;
        internal Vector3 localPoint;

        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }

        // The mesh's uv where the ray crosses its nearest triangle (the hit's place in the collider's box if it crosses none).
        public Vector2 textureCoord
        {
            get
            {
                // Any collider gives a value here, from a MeshFilter or SkinnedMeshRenderer mesh
                // or else the box fallback, unlike Unity, which gives Vector2.zero unless the hit
                // collider is a MeshCollider.
                Mesh mesh = collider ? collider.UvMesh() : null;
                Vector2[] uv = mesh ? mesh.uv : null;
                if (uv != null && uv.Length > 0)
                {
                    Vector3[] v = mesh.vertices;
                    int[] tri = mesh.triangles;
                    float best = float.PositiveInfinity;
                    Vector2 result = default;
                    for (int i = 0; i + 2 < tri.Length; i += 3)
                        if (RayTriangle(localRay, v[tri[i]], v[tri[i + 1]], v[tri[i + 2]], out float t, out float b1, out float b2) && t < best)
                        {
                            best = t;
                            result = uv[tri[i]] * (1 - b1 - b2) + uv[tri[i + 1]] * b1 + uv[tri[i + 2]] * b2;
                        }
                    if (best < float.PositiveInfinity) return result;
                }
                Bounds b = collider ? collider.LocalBox() : default;
                Vector3 lo = b.min, s = b.size;
                return new Vector2(s.x > 0 ? (localPoint.x - lo.x) / s.x : 0, s.y > 0 ? (localPoint.y - lo.y) / s.y : 0);
            }
        }

        // Möller–Trumbore, both faces.
        static bool RayTriangle(Ray r, Vector3 a, Vector3 b, Vector3 c, out float t, out float u, out float v)
        {
            t = u = v = 0;
            Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(r.direction, e2);
            float det = Vector3.Dot(e1, p);
            if (Mathf.Abs(det) < 1e-12f) return false;
            Vector3 s = r.origin - a;
            u = Vector3.Dot(s, p) / det;
            if (u < 0 || u > 1) return false;
            Vector3 q = Vector3.Cross(s, e1);
            v = Vector3.Dot(r.direction, q) / det;
            if (v < 0 || u + v > 1) return false;
            t = Vector3.Dot(e2, q) / det;
            return t >= 0;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        // The collider's box in its object's local space.
        internal virtual Bounds LocalBox() => default;
        internal virtual Mesh UvMesh()
        {
            MeshFilter mf = GetComponent<MeshFilter>();
            if (mf && mf.sharedMesh) return mf.sharedMesh;
            SkinnedMeshRenderer smr = GetComponent<SkinnedMeshRenderer>();
            return smr ? smr.sharedMesh : null;
        }

        // World axis-aligned box around the collider.
        public Bounds bounds
        {
            get
            {
                // The box is computed even for a disabled collider or inactive object, unlike
                // Unity, which then reports an empty bounding box.
                Bounds lb = LocalBox();
                Vector3 lo = lb.min, hi = lb.max;
                var b = new Bounds(transform.TransformPoint(lo), Vector3.zero);
                for (int i = 1; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z)));
                return b;
            }
        }

        // The ray against the collider's box, oriented with its transform; a ray starting inside hits nothing, as in Unity.
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Bounds box = LocalBox();
            if (box.size == Vector3.zero) return false;
            Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 bmin = box.min, bmax = box.max;
            float[] O = { o.x, o.y, o.z }, D = { d.x, d.y, d.z }, lo = { bmin.x, bmin.y, bmin.z }, hi = { bmax.x, bmax.y, bmax.z }, n = new float[3];
            float tIn = float.NegativeInfinity, tOut = float.PositiveInfinity;
            int axis = -1;
            float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(D[i]) < 1e-12f)
                {
                    if (O[i] < lo[i] || O[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - O[i]) / D[i], t2 = (hi[i] - O[i]) / D[i], s = -1;
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; s = 1; }
                if (t1 > tIn) { tIn = t1; axis = i; sign = s; }
                tOut = Mathf.Min(tOut, t2);
            }
            if (axis < 0 || tIn > tOut || tIn < 0) return false;
            Vector3 local = o + d * tIn, world = transform.TransformPoint(local);
            float dist = (world - ray.origin).magnitude;
            if (dist > maxDistance) return false;
            n[axis] = sign;
            hitInfo = new RaycastHit
            {
                point = world, distance = dist, collider = this, localPoint = local, localRay = new Ray(o, d),
                normal = (transform.TransformPoint(local + new Vector3(n[0], n[1], n[2])) - world).normalized,
            };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Bounds LocalBox() => new Bounds(center, size);
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Rays meet only this vertex box in this stub, not the mesh's triangles as in Unity, so
        /// hit point, normal and distance differ for any mesh that is not a box.
        /// </summary>
        internal override Bounds LocalBox() => sharedMesh ? sharedMesh.VertexBounds() : default; // the mesh as it is now, as PhysX cooks it
        internal override Mesh UvMesh() => sharedMesh;
    }

    public struct ContactPoint
    {
        /// <summary>
        /// Only the point is given in this stub; Unity's ContactPoint also carries the normal, the
        /// separation and both colliders.
        /// </summary>
        public Vector3 point { get; internal set; }
    }

    // What one side of a contact learns about the other.
    public class Collision
    {
        public Collider collider { get; }
        public ContactPoint[] contacts { get; }

        // The contact point: the other's box point nearest to self.
        internal Collision(GameObject self, GameObject other)
        {
            collider = other.GetComponent<Collider>();
            Vector3 p = self.transform.position, q = other.transform.position;
            if (collider)
            {
                Bounds b = collider.bounds;
                Vector3 lo = b.min, hi = b.max;
                q = new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), Mathf.Clamp(p.z, lo.z, hi.z));
            }
            contacts = new[] { new ContactPoint { point = q } };
        }
    }

    public class Collider2D : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class CompositeCollider2D : Collider2D { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity; // radians per second
        public bool isKinematic;
        Vector3 force, torque;

        // A force over the next step; the body has unit mass and inertia (a plain body with no shape).
        public void AddForce(Vector3 f) { if (!isKinematic) force += f; }
        public void AddRelativeTorque(Vector3 t) { if (!isKinematic) torque += transform.rotation * t; }

        internal void Step(float dt)
        {
            if (isKinematic) { force = torque = Vector3.zero; return; }
            // Gravity always applies and no drag, mass or collision response acts here, unlike
            // Unity, where useGravity can turn gravity off, angular drag defaults to 0.05 and
            // bodies collide.
            velocity += (force + Physics.gravity) * dt;
            angularVelocity += torque * dt;
            force = torque = Vector3.zero;
            transform.position += velocity * dt;
            float w = angularVelocity.magnitude;
            if (w > 0) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity; // degrees per second
        public RigidbodyType2D bodyType;
        public bool simulated = true;
        public float gravityScale = 1f;
        Vector2 force;

        // On a dynamic body of unit mass: a force over the next step, or an impulse now.
        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            if (mode == ForceMode2D.Force) force += f; else velocity += f;
        }

        // Dynamic bodies feel forces and gravity; kinematic ones move by their velocity; static ones stay.
        internal void Step(float dt)
        {
            if (!simulated || bodyType == RigidbodyType2D.Static) return;
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += (force + Physics2D.gravity * gravityScale) * dt;
            }
            force = Vector2.zero;
            transform.position += (Vector3)(velocity * dt);
            // No angular drag slows the spin here, unlike Unity's Rigidbody2D, whose angular drag
            // defaults to 0.05, and no collision stops the body.
            if (angularVelocity != 0) transform.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * transform.rotation;
        }
    }
}
