/*
 * Dents the attached mesh where the mouse presses on it and lets it spring back afterwards. While
 * the left button is held, a ray from the main camera finds the hit point, and vertices near it in
 * local X-Y are pulled toward an offset from their rest position. On release every vertex is
 * marked to return. Each MeshVertex, kept in an array parallel to the mesh's vertex indices, holds
 * its rest and current position and a return flag. Every Update moves returning vertices toward
 * rest, then writes all current positions back to the mesh. Start must build that array before the
 * first Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SlimeMesh : MonoBehaviour {
    /// <summary>
    /// Reading MeshFilter.mesh gives this object its own mesh instance, so the edits here leave the
    /// shared mesh asset unchanged.
    /// </summary>
    private Mesh deformingMesh;
    private MeshVertex[] vertices;
    public float cursorRadius = 2f;
    public float affectVertexDistance = 2;
    public float cursorForce = 1f;
    /// <summary>
    /// Copied into each MeshVertex in Start, so changing it later does not affect existing
    /// vertices.
    /// </summary>
    public float regenerateSpeed = 5f;

    public float springForce = 20f;
    public float damping = 5f;
    private Dictionary<int, Vector3> controlledVertices = new Dictionary<int, Vector3>();

    private bool regenerate;

    void Start() {
        deformingMesh = GetComponent<MeshFilter>().mesh;
        vertices = new MeshVertex[deformingMesh.vertices.Length];
        for (int i = 0; i < vertices.Length; i++) {
            // Rest positions are captured once here, so the mesh must already be in its undeformed
            // shape.
            vertices[i] = new MeshVertex(i, deformingMesh.vertices[i], regenerateSpeed);
        }
    }

    /// <summary>
    /// World point where the current press first hit a collider, cleared on release.
    /// </summary>
    private Vector3 initialCursorPosition;
    private bool haveInitCursorPosition = false;

    void Update() {
        if (Input.GetMouseButton(0)) {
            HandleInput();
        } else {
            if (haveInitCursorPosition) {
                haveInitCursorPosition = false;
                initialCursorPosition = Vector3.zero;
            }
            RegenerateAllVertices();
        }

        // Returning vertices move after input is handled, so vertices released this frame already
        // start back before the write-back below.
        RegenerateMesh();
        deformingMesh.vertices = GetDisplacedVertices();
        deformingMesh.RecalculateBounds();
        // Bounds and normals are recomputed after the new positions so culling and lighting follow
        // the dented shape.
        deformingMesh.RecalculateNormals();
    }

    private Vector3[] GetDisplacedVertices() {
        List<Vector3> newVertices = new List<Vector3>();
        foreach (MeshVertex vertex in vertices) {
            newVertices.Add(vertex.CurrentPosition);
        }
        return newVertices.ToArray();
    }

    private void RegenerateAllVertices() {
        regenerate = true;
        foreach(MeshVertex vertex in vertices) {
            vertex.SetRegenerate(true);
        }
    }

    void HandleInput() {
        Ray cursorRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hitInfo;
        if (Physics.Raycast(cursorRay, out hitInfo)) {
            if (!haveInitCursorPosition) {
                haveInitCursorPosition = true;
                initialCursorPosition = hitInfo.point;
            }

            // The ray can hit any collider, so deformation happens only when the hit object
            // is this SlimeMesh.
            SlimeMesh deformer = hitInfo.collider.GetComponent<SlimeMesh>();
            if (deformer == this) {
                UpdateVerticesAroundPoint(hitInfo.point);
            }
        }
    }

    /// <summary>
    /// Example: press started at (0,0,0) and the cursor is now at (3,0,0); 3 &gt; 2 gives true.
    /// </summary>
    bool CanFreeVertex(Vector3 currentCursorPoint) {
        return Vector3.Distance(initialCursorPosition, currentCursorPoint) > affectVertexDistance;
    }

    void UpdateVerticesAroundPoint(Vector3 point) {
        // Vertex positions are in local mesh space, so the world hit point is converted first.
        point = transform.InverseTransformPoint(point);

        foreach (MeshVertex vertex in vertices) {
            if (vertex.InCursorDistance(point, cursorRadius)) {
                // Points from the vertex toward the cursor with length cursorRadius, then z is
                // replaced by cursorForce: vertex (0,0,0), cursor (1,0,0), radius 2, force 1 gives
                // (2,0,1).
                Vector3 offset = (point - vertex.CurrentPosition).normalized * cursorRadius;
                offset.z = cursorForce;
                vertex.UpdateVertex(offset);
                // Grabbed vertices stop returning, so RegenerateMesh does not pull them back in
                // the same frame.
                vertex.SetRegenerate(false);
                regenerate = false;
            } else {
                // This distance is 3D while selection is 2D. A vertex outside the radius but
                // within affectVertexDistance stays where it was left.
                if (!vertex.CanRegenerate && Vector3.Distance(point, vertex.CurrentPosition) > affectVertexDistance) {
                    vertex.SetRegenerate(true);
                }
            }
        }
    }

    private void RegenerateMesh() {
        foreach (MeshVertex vertex in vertices) {
            if (vertex.CanRegenerate) {
                vertex.RegenerateVertex();
            }
        }
    }


}



/// <summary>
/// One mesh vertex's rest position, its displaced position and whether it may drift back to rest.
/// </summary>
[System.Serializable]
public class MeshVertex {
    public int index;
    public GameObject selfObject;
    public GameObject[] siblingObjects;

    private Vector3 originalPosition;
    private Vector3 workPosition;
    private float regenerationSpeed;
    private float maxOffset = 1;
    private bool canRegenerate = true;

    public MeshVertex(int newIndex, Vector3 position, float regenerationSpeed) {
        this.index = newIndex;
        this.originalPosition = this.workPosition = position;
        this.regenerationSpeed = regenerationSpeed;
    }

    public Vector3 CurrentPosition {
        get { return workPosition; }
    }

    public bool CanRegenerate {
        get { return canRegenerate; }
    }

    public bool InCursorDistance(Vector3 point, float distance) {
        Vector3 targetVector3 = point;
        // Zeroing z measures distance in X-Y only: point (1,1,5) and vertex (1,1,0) are 0 apart,
        // so inside any positive radius.
        targetVector3.Scale(new Vector3(1, 1, 0));
        Vector3 currentVector3 = workPosition;
        currentVector3.Scale(new Vector3(1, 1, 0));
        return Vector3.Distance(targetVector3, currentVector3) < distance;
    }

    public void UpdateVertex(Vector3 offset) {
        // MoveTowards never overshoots the target. The push runs ten times faster than the return:
        // at speed 5 and 60 fps it moves about 0.83 units per frame.
        this.workPosition = Vector3.MoveTowards(this.workPosition, originalPosition + offset * maxOffset, regenerationSpeed * 10f * Time.deltaTime);
    }

    public void RegenerateVertex() {
        // At speed 5 and 60 fps each step is about 0.083 units, so a vertex 1 unit out is back in
        // 12 frames.
        this.workPosition = Vector3.MoveTowards(this.workPosition, originalPosition, regenerationSpeed * Time.deltaTime);
    }

    IEnumerator SetRegenerateDelayed(bool value, float time = 2f) {
        // Real time is used, so Time.timeScale does not stretch the delay.
        yield return new WaitForSecondsRealtime(time);
        canRegenerate = value;
    }

    public void SetRegenerate(bool value) {
        canRegenerate = value;
    }
}
