// Stand-in for Unity's UnityEngine.Camera: Camera.main and a perspective (or orthographic) projection over the screen size.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Color backgroundColor { get; set; }
        public float aspect => (float)Screen.width / Screen.height;

        // The first enabled, active camera tagged "MainCamera".
        public static Camera main => EngineHost.objects.Where(g => g.live && g.tag == "MainCamera")
            .SelectMany(g => g.components).OfType<Camera>().FirstOrDefault(c => c.enabled);

        // Camera-space point (x right, y up, z forward) at depth z for a screen pixel.
        Vector3 ViewPoint(Vector3 screen, float z)
        {
            float nx = 2 * screen.x / Screen.width - 1, ny = 2 * screen.y / Screen.height - 1;
            if (orthographic) return new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, z);
            float tan = MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector3(nx * tan * aspect * z, ny * tan * z, z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 near = ViewPoint(pos, nearClipPlane), far = ViewPoint(pos, farClipPlane);
            Quaternion r = transform.rotation;
            return new Ray(transform.position + r * near, r * (far - near));
        }

        public Vector3 ScreenToWorldPoint(Vector3 pos) => transform.position + transform.rotation * ViewPoint(pos, pos.z);

        public Vector3 WorldToScreenPoint(Vector3 pos)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (pos - transform.position);
            float sx, sy;
            if (orthographic) { sx = v.x / (orthographicSize * aspect); sy = v.y / orthographicSize; }
            else { float tan = MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); sx = v.x / (v.z * tan * aspect); sy = v.y / (v.z * tan); }
            return new Vector3((sx + 1) * 0.5f * Screen.width, (sy + 1) * 0.5f * Screen.height, v.z);
        }
    }
}
