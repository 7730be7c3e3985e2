/*
 * Simulates a soft mesh that fingers can press and drag. It keeps a rest position, a displaced
 * position and a velocity for every vertex, and integrates a damped spring each frame. Init must
 * run after Awake and before the first Update, because it builds the vertex arrays from the
 * skinned renderer's shared mesh; isVertexBorder and the neighbor tables are assigned from
 * outside. MeshDeformerInput calls AddDeformingForce, which claims vertices for a finger id and
 * pins them under that finger. Update frees vertices of lifted fingers and runs the optional wave,
 * worm and bubble effects, and LateUpdate spreads motion between neighbors, springs free vertices
 * back and writes the positions to the mesh.
 */
using UnityEngine;

[System.Serializable]
public class VertexNeighbors
{
    public int[] neighborsIndexes;
}

public class MeshDeformer : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; with several instances, the last one to wake is the one MeshDeformerInput
    /// feeds.
    /// </summary>
    public static MeshDeformer Instance;

    private Mesh deformingMesh;
    /// <summary>
    /// Rest shape in mesh-local space; the spring in UpdateVertex and the release test in
    /// AddForceToVertex measure against it.
    /// </summary>
    private Vector3[] originalVertices;
    /// <summary>
    /// The same rest shape expressed in tr's local space, for the 3d path, which compares vertices
    /// in that space.
    /// </summary>
    private Vector3[] local_originalVertices;
    public Vector3[] displacedVertices;
    /// <summary>
    /// Integrated in UpdateVertex and also kicked by the water passes, finger release, worms and
    /// bubbles.
    /// </summary>
    private Vector3[] vertexVelocities;

    [Header("Cutting")]
    public bool isCutting;
    public Texture2D textureCutting;

    [Header("Finger Info")]
    public bool[] isVertexUnderFinger;
    /// <summary>
    /// Offset from the finger in x and y plus a held z, captured on first contact; all-zero means
    /// not captured yet.
    /// </summary>
    public Vector3[] fingerDelta;
    /// <summary>
    /// Id of the touch that owns each vertex, or -1 when free; a vertex answers only to its owner
    /// until it is released.
    /// </summary>
    public int[] fingerId;
    /// <summary>
    /// Border vertices are never moved by the spring or the finger. The water loops index this
    /// array directly, so it must be at least as long as the vertex array when water is on; the
    /// other loops treat missing entries as non-border.
    /// </summary>
    public bool[] isVertexBorder;

    [Header("Finger Settings")]
    public float sqrMagn_FingerRadius = 2f;
    private float defaultSqrMagn_FingerRadius;
    /// <summary>
    /// Squared distance from rest beyond which a vertex lets go of its finger: 4 means 2 units.
    /// </summary>
    public float sqrMagn_stopFollowToFingerLength = 4f;
    /// <summary>
    /// When true, grabbed vertices follow the finger in x and y; otherwise only their z is held.
    /// </summary>
    public bool isActiveMove;

    [Header("Neighbors")]
    public VertexNeighbors[] vertexNeighbors;
    public VertexNeighbors[] vertexNeighbors_2;
    public VertexNeighbors[] vertexNeighbors_3;

    [Header("Water")]
    public bool isWater; //neighbors
    public float waterFactor;
    public bool isWater2; //neighbors
    public float waterFactor2;

    //Cached References
    [HideInInspector]
    public SkinnedMeshRenderer smr;
    [HideInInspector]
    public Cloth cloth;
    [HideInInspector]
    public Grid grid;

    [Header("Is3d")]
    public bool is3d;
    public Transform tr;
    public float springForce = 20f;
    public float damping = 5f;
    public float uniformScale = 1f;
    public float __uniformScale = 1f;

    //Additional Settings
    [Header("Additional Settings")]
    public AdditionalSettings adds;

    #region Wave

    [ContextMenu("Calculate Distance For Wave")]
    public void CalculateDistanceForWave()
    {
        // Rebuilt on each call, so the wave covers exactly the vertices present at that moment.
        adds.distanceToWavePoint = new float[displacedVertices.Length];

        for (int i = 0; i < displacedVertices.Length; i++)
        {
            // Distance is measured in world space from the current displaced shape, not the rest
            // shape.
            adds.distanceToWavePoint[i] = (transform.TransformPoint(displacedVertices[i]) - adds.wavePoint.position).magnitude;

            // Rounding to one decimal groups vertices into rings 0.1 units wide, so each ring
            // moves in step; for example, 3.46 becomes 3.5.
            adds.distanceToWavePoint[i] = (float)System.Math.Round(adds.distanceToWavePoint[i], 1);
        }
    }

    [Header("Wave")]
    private float waveOffset;
    private float waveTime;
    private float tempfloat;

    public void WaveUpdate()
    {
        // Rounding the time to 0.1 s makes the wave advance in steps rather than smoothly; for
        // example, 2.34 s becomes 2.3 before scaling.
        waveTime = (float)System.Math.Round(Time.time, 1) * adds.sinParameter_Time;

        // Loops over the stored distances, so CalculateDistanceForWave must have run first, and
        // the vertex count must not have grown since.
        for (int i = 0; i < adds.distanceToWavePoint.Length; i++)
        {
            if (isVertexUnderFinger[i])
                continue;

            if (isVertexBorder[i])
                continue;

            // For non-negative inputs the % 2 gives 0..2, shifted to -1..1 or 1..3. This is a
            // sawtooth, not a sine. Example: 2.6 % 2 = 0.6, so -0.4 when not inverse. It is added
            // to z every frame and the spring pulls it back.
            waveOffset = (waveTime + adds.distanceToWavePoint[i] * adds.sinParameter_Dist) % 2f + (adds.isInverse ? 1f : -1f);

            displacedVertices[i].z += waveOffset * adds.waveAmplitude;
        }
    }

    #endregion

    /// <summary>
    /// Scratch values shared by the force methods; they carry nothing from one call to the next.
    /// </summary>
    Vector3 pointToVertex;
    Vector3 restOffset;
    float sqrDistToFinger;

    private void Awake()
    {
        Instance = this;
        // Kept so SetSettings can restore the radius after piano mode shrinks it.
        defaultSqrMagn_FingerRadius = sqrMagn_FingerRadius;
        smr = GetComponent<SkinnedMeshRenderer>();
        cloth = GetComponent<Cloth>();
        grid = GetComponent<Grid>();
    }

    public void Init()
    {
        // sharedMesh is the mesh shared by every renderer that uses it, so LateUpdate's writes
        // show on all of them.
        deformingMesh = smr.sharedMesh;

        originalVertices = deformingMesh.vertices;
        // A separate array, so originalVertices stays as the rest shape while displacedVertices
        // moves.
        displacedVertices = new Vector3[originalVertices.Length];
        for (int i = 0; i < originalVertices.Length; i++)
            displacedVertices[i] = originalVertices[i];
        // Velocities start at zero, so the mesh is at rest until something pushes it.
        vertexVelocities = new Vector3[originalVertices.Length];

        #region 3d

        local_originalVertices = new Vector3[originalVertices.Length];
        for (int i = 0; i < originalVertices.Length; i++)
        {
            // Goes from mesh-local space to world space, then into tr's local space.
            local_originalVertices[i] = tr.InverseTransformPoint(transform.TransformPoint(originalVertices[i]));
        }

        #endregion

        fingerDelta = new Vector3[originalVertices.Length];
        isVertexUnderFinger = new bool[originalVertices.Length];
        fingerId = new int[originalVertices.Length];
        // -1 marks a vertex as owned by no finger.
        for (int i = 0; i < fingerId.Length; i++)
            fingerId[i] = -1;
    }

    #region is finger up

    [Header("Finger Up")]
    bool fingerStillDown;
    Touch[] touches;

    /// <summary>
    /// Frees vertices whose finger has lifted. Vertices still flagged as under a finger are
    /// skipped, so a vertex is freed on the first pass after its flag was cleared and its touch has
    /// gone. On such a release, if click waves are on and no wave is running, a wave starts
    /// centered on that vertex; the isWave check lets only the first freed vertex place it.
    /// </summary>
    private void FixFingerId()
    {
        touches = Input.touches;
        for (int i = 0; i < fingerId.Length; i++)
        {
            if (isVertexUnderFinger[i])
                continue;

            if (fingerId[i] == -1)
                continue;

            fingerStillDown = false;
            for (int j = 0; j < touches.Length; j++)
            {
                if (touches[j].fingerId == fingerId[i])
                {
                    fingerStillDown = true;
                    break;
                }
            }

            if (!fingerStillDown)
            {
                fingerId[i] = -1;

                //wave
                if (adds != null && adds.isClickWave && !adds.isWave)
                {
                    adds.isWave = true;
                    adds.timerDuration = adds.timeDurationWave;
                    // The wave point moves to the released vertex's world position, and distances
                    // are recomputed from there.
                    adds.wavePoint.transform.position = transform.TransformPoint(displacedVertices[i]);

                    CalculateDistanceForWave();
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Order matters here: FingerUpUpdate and FixFingerId read the flags set since the last reset,
    /// and only then are the flags cleared for AddDeformingForce to set again.
    /// </summary>
    private void Update()
    {
        if (adds != null && adds.isFingerUpForce) //fingerup
            FingerUpUpdate();

        FixFingerId();

        for (int i = 0; i < isVertexUnderFinger.Length; i++) //reset
            isVertexUnderFinger[i] = false;

        if (adds != null)
        {
            if (adds.isClickWave)
            {
                // The click-wave timer runs down every frame and ends the wave at zero; it is set
                // back to timeDurationWave when a wave starts.
                adds.timerDuration -= Time.deltaTime;
                if (adds.timerDuration <= 0)
                    adds.isWave = false;
            }

            if (adds.isWave)
                WaveUpdate();

            if (adds.isWorms)
                WormsUpdate();

            if (adds.isBubbles)
                BubblesUpdate();
        }
    }

    #region Methods

    /// <summary>
    /// True if any vertex is currently flagged as under a finger.
    /// </summary>
    public bool MeshTouched()
    {
        for (int i = 0; i < isVertexUnderFinger.Length; i++)
        {
            if (isVertexUnderFinger[i])
                return true;
        }

        return false;
    }

    [Header("Worms")]
    float worms_Timer;
    Vector3 rndVec;

    [Header("Bubbles")]
    float bubbles_Timer;
    int neighborIndex;

    #endregion

    float dampingFactor;
    float moveStep;
    float springStep;
    //for water
    float waterStep;
    float water2Step;
    /// <summary>
    /// Runs the water passes if enabled, then springs and integrates every free, non-border vertex
    /// and writes the result to the mesh.
    /// </summary>
    private void LateUpdate()
    {
        /* 
         * v = springForce * (orig - new) - (damping * v)
         * new = new + v * delta
         */
        dampingFactor = (1.0f - damping * Time.deltaTime);
        // With damping 5 and a 0.02 s frame, dampingFactor is 0.9; with springForce 20 and
        // uniformScale 1, springStep is 0.4 and moveStep is 0.02.
        moveStep = Time.deltaTime / uniformScale;
        springStep = uniformScale * springForce * Time.deltaTime;
        waterStep = waterFactor * Time.deltaTime;
        water2Step = waterFactor2 * Time.deltaTime;

        // Each free vertex's velocity gains the summed difference to its neighbors times
        // waterStep, pulling it toward its neighbors' shape; for example, a vertex 0.2 below two
        // neighbors with waterStep 0.1 gains +0.04 in z.
        if (isWater)
        {
            for (int i = 0; i < displacedVertices.Length; i++)
            {
                if (isVertexBorder[i])
                    continue; 

                if (isVertexUnderFinger[i])
                    continue;

                for (int j = 0; j < vertexNeighbors[i].neighborsIndexes.Length; j++)
                {
                    //water background
                    vertexVelocities[i].x += (displacedVertices[vertexNeighbors[i].neighborsIndexes[j]].x - displacedVertices[i].x) * waterStep;
                    vertexVelocities[i].y += (displacedVertices[vertexNeighbors[i].neighborsIndexes[j]].y - displacedVertices[i].y) * waterStep;
                    vertexVelocities[i].z += (displacedVertices[vertexNeighbors[i].neighborsIndexes[j]].z - displacedVertices[i].z) * waterStep;
                }
            }
        }

        // Adds each eligible neighbor's velocity, scaled by water2Step, so motion spreads across
        // the surface. Velocities are changed in place, so a vertex can read a neighbor's velocity
        // that was already changed earlier in this loop.
        if (isWater2)
        {
            for (int i = 0; i < displacedVertices.Length; i++)
            {
                if (isVertexBorder[i])
                    continue;

                if (isVertexUnderFinger[i])
                    continue;

                for (int j = 0; j < vertexNeighbors[i].neighborsIndexes.Length; j++)
                {
                    if (isVertexBorder[vertexNeighbors[i].neighborsIndexes[j]])
                        continue;

                    if (isVertexUnderFinger[vertexNeighbors[i].neighborsIndexes[j]])
                        continue;

                    vertexVelocities[i].x += vertexVelocities[vertexNeighbors[i].neighborsIndexes[j]].x * water2Step;
                    vertexVelocities[i].y += vertexVelocities[vertexNeighbors[i].neighborsIndexes[j]].y * water2Step;
                    vertexVelocities[i].z += vertexVelocities[vertexNeighbors[i].neighborsIndexes[j]].z * water2Step;
                }
            }
        }

        // Only free vertices are integrated; pinned ones keep the position AddDeformingForce gave
        // them.
        for (int i = 0; i < displacedVertices.Length; i++)
        {
            if (!isVertexUnderFinger[i])
            {
                if (isVertexBorder.Length <= i) //if 2d set.
                {
                    UpdateVertex(i);
                }
                else
                {
                    if (!isVertexBorder[i]) UpdateVertex(i);
                }
            }
        }

        deformingMesh.vertices = displacedVertices;
    }

    /// <summary>
    /// A semi-implicit step: the spring and damping change the velocity first, then the new
    /// velocity moves the vertex. With water on and water2 off, only z is sprung, and without
    /// uniformScale, so x and y change only through the water pass and damping.
    /// </summary>
    private void UpdateVertex(int i)
    {
        if (!isWater || isWater2)
        {
            //v = springForce * (orig - new)
            vertexVelocities[i].x -= (displacedVertices[i].x - originalVertices[i].x) * springStep;
            vertexVelocities[i].y -= (displacedVertices[i].y - originalVertices[i].y) * springStep;
            vertexVelocities[i].z -= (displacedVertices[i].z - originalVertices[i].z) * springStep;
        }
        else
        {
            vertexVelocities[i].z -= (displacedVertices[i].z - originalVertices[i].z) * springForce * Time.deltaTime;
        }

        //v = springForce * (orig - new) - (damping * v)
        vertexVelocities[i].x *= dampingFactor;
        vertexVelocities[i].y *= dampingFactor;
        vertexVelocities[i].z *= dampingFactor;

        //new = new + v * delta
        displacedVertices[i].x += vertexVelocities[i].x * moveStep;
        displacedVertices[i].y += vertexVelocities[i].y * moveStep;
        displacedVertices[i].z += vertexVelocities[i].z * moveStep;
    }

    #region AddDeformingForce
    /// <summary>
    /// Converts the world touch point to mesh-local space and offers it to every non-border vertex;
    /// vertices beyond isVertexBorder's length count as non-border.
    /// </summary>
    public void AddDeformingForce(Vector3 point, float force, int finger)
    {
        point = transform.InverseTransformPoint(point);

        // Each vertex is moved into tr's space by AddForceToVertex_3d and converted back right
        // after, so displacedVertices stays mesh-local between calls, even when the helper returns
        // early.
        if (is3d)
        {
            for (int i = 0; i < displacedVertices.Length; i++)
            {
                if (isVertexBorder.Length <= i) //if 2d set.
                {
                    AddForceToVertex_3d(i, point, force, finger);
                    displacedVertices[i] = transform.InverseTransformPoint(tr.TransformPoint(displacedVertices[i]));
                }
                else
                {
                    if (isVertexBorder[i])
                        continue;

                    AddForceToVertex_3d(i, point, force, finger);
                    displacedVertices[i] = transform.InverseTransformPoint(tr.TransformPoint(displacedVertices[i]));
                }
            }
        }
        else
        {
            for (int i = 0; i < displacedVertices.Length; i++)
            {
                if (isVertexBorder.Length <= i) //if 2d set.
                {
                    AddForceToVertex(i, point, force, finger);
                }
                else
                {
                    if (isVertexBorder[i])
                        continue;

                    AddForceToVertex(i, point, force, finger);
                }
            }
        }
    }

    #region 3d
    /// <summary>
    /// Follows the same claim and follow rules as AddForceToVertex, but works in tr's space, adds a
    /// fixed cut at squared distance 4 (2 units), and measures rest from local_originalVertices.
    /// </summary>
    void AddForceToVertex_3d(int i, Vector3 point, float force, int finger)
    {
        displacedVertices[i] = tr.InverseTransformPoint(transform.TransformPoint(displacedVertices[i]));

        // point arrives in mesh-local space and is re-expressed in tr's space on every call.
        point = tr.InverseTransformPoint(transform.TransformPoint(point));

        //Get the distance from point to vertex
        pointToVertex.x = displacedVertices[i].x - point.x;
        pointToVertex.y = displacedVertices[i].y - point.y;
        // z is zeroed so only the distance across the surface counts, not depth.
        pointToVertex.z = 0f;

        sqrDistToFinger = pointToVertex.sqrMagnitude;

        //if - finger id is not assigned
        if (fingerId[i] == -1)
        {
            if (sqrDistToFinger >= sqrMagn_FingerRadius)
                return;

            fingerId[i] = finger;
        }
        else //if - finger id is assigned
        {
            if (fingerId[i] != finger)
                return;

            if (sqrDistToFinger >= sqrMagn_FingerRadius)
            {
                fingerDelta[i] = Vector3.zero;
                fingerId[i] = -1;
                return;
            }
        }

        if (sqrDistToFinger >= 4f)
            return;

        //if - distance to finger is too big, then reset
        restOffset.x = displacedVertices[i].x - local_originalVertices[i].x;
        restOffset.y = displacedVertices[i].y - local_originalVertices[i].y;
        restOffset.z = displacedVertices[i].z - local_originalVertices[i].z;

        if (restOffset.sqrMagnitude > sqrMagn_stopFollowToFingerLength)
        {
            fingerDelta[i] = Vector3.zero;
            fingerId[i] = -1;
            return;
        }

        if (fingerDelta[i] == Vector3.zero) //if delta is not detected
        {
            if (sqrDistToFinger <= sqrMagn_FingerRadius)
            {
                isVertexUnderFinger[i] = true;

                fingerDelta[i].x = displacedVertices[i].x - point.x;
                fingerDelta[i].y = displacedVertices[i].y - point.y;
                fingerDelta[i].z = displacedVertices[i].z;
            }
        }
        else
        {
            if (sqrDistToFinger <= sqrMagn_FingerRadius)
            {
                isVertexUnderFinger[i] = true;

                //the more depth, the more be in the water
                if (fingerDelta[i].z <= point.z)
                    fingerDelta[i].z += Time.deltaTime * 6f;
                
                if (isActiveMove)
                {
                    displacedVertices[i].x = point.x + fingerDelta[i].x;
                    displacedVertices[i].y = point.y + fingerDelta[i].y;
                    displacedVertices[i].z = fingerDelta[i].z;
                }
                else
                {
                    //push up
                    displacedVertices[i].z = fingerDelta[i].z;
                }
            }
            else
            {
                fingerDelta[i] = Vector3.zero;
                fingerId[i] = -1;
            }
        }
    }
    #endregion

    /// <summary>
    /// A free vertex within the radius is claimed by this finger, and a vertex owned by another
    /// finger is ignored. The owner loses the vertex when the touch leaves the radius or the vertex
    /// is pulled past the stop length from rest; either case clears its delta and id. While the
    /// vertex is held, the first call records its offset to the finger and its current z, and later
    /// calls place the vertex from that record.
    /// </summary>
    void AddForceToVertex(int i, Vector3 point, float force, int finger)
    {
        //Get the distance from point to vertex
        pointToVertex.x = displacedVertices[i].x - point.x;
        pointToVertex.y = displacedVertices[i].y - point.y;
        pointToVertex.z = 0f;

        sqrDistToFinger = pointToVertex.sqrMagnitude;

        //if - finger id is not assigned
        if (fingerId[i] == -1)
        {
            if (sqrDistToFinger >= sqrMagn_FingerRadius)
                return;

            fingerId[i] = finger;
        }
        else //if - finger id is assigned
        {
            if (fingerId[i] != finger)
                return;

            if (sqrDistToFinger >= sqrMagn_FingerRadius)
            {
                fingerDelta[i] = Vector3.zero;
                fingerId[i] = -1;
                return;
            }
        }

        //if - distance to finger is too big, then reset
        restOffset.x = displacedVertices[i].x - originalVertices[i].x;
        restOffset.y = displacedVertices[i].y - originalVertices[i].y;
        restOffset.z = displacedVertices[i].z - originalVertices[i].z;

        // With the default of 4, a vertex 1.5 units from rest in x and 1.5 in z has a squared
        // offset of 4.5 and is released.
        if (restOffset.sqrMagnitude > sqrMagn_stopFollowToFingerLength)
        {
            fingerDelta[i] = Vector3.zero;
            fingerId[i] = -1;
            return;
        }

        // Unity's Vector3 == is approximate, so a delta within a tiny tolerance of zero also
        // counts as not captured.
        if (fingerDelta[i] == Vector3.zero) //if delta is not detected
        {
            if (sqrDistToFinger <= sqrMagn_FingerRadius)
            {
                isVertexUnderFinger[i] = true;

                fingerDelta[i].x = displacedVertices[i].x - point.x;
                fingerDelta[i].y = displacedVertices[i].y - point.y;
                fingerDelta[i].z = displacedVertices[i].z;
            }
            else
            {
                fingerId[i] = -1;
            }
        }
        else
        {
            if (sqrDistToFinger <= sqrMagn_FingerRadius)
            {
                isVertexUnderFinger[i] = true;

                //the more depth, the more be in the water
                if (fingerDelta[i].z <= point.z)
                    fingerDelta[i].z += Time.deltaTime * 6f;

                // The vertex keeps its recorded xy offset to the moving finger, so a grabbed patch
                // is dragged along intact.
                if (isActiveMove)
                {
                    displacedVertices[i].x = point.x + fingerDelta[i].x;
                    displacedVertices[i].y = point.y + fingerDelta[i].y;
                    displacedVertices[i].z = fingerDelta[i].z;
                }
                else
                {
                    //push up
                    displacedVertices[i].z = fingerDelta[i].z;
                }
            }
            else
            {
                fingerDelta[i] = Vector3.zero;
                fingerId[i] = -1;
            }
        }
    }


    #endregion

    #region Settings

    /// <summary>
    /// Copies one SlimeSetting into the live fields; water factors are overwritten only when the
    /// setting is nonzero, so a zero keeps the previous value. The grab radius is reset to its
    /// default first, so leaving piano mode restores it.
    /// </summary>
    public void SetSettings(SlimeSetting _settings)
    {
        springForce = _settings.springForce;
        sqrMagn_stopFollowToFingerLength = _settings.followFinger;
        isActiveMove = _settings.isActiveTouchMove;
        damping = _settings.damping;

        isWater = _settings.isWater;
        if (_settings.waterFactor != 0f) waterFactor = _settings.waterFactor;

        isWater2 = _settings.isWater2;
        if (_settings.waterFactor2 != 0f) waterFactor2 = _settings.waterFactor2;

        is3d = _settings.is3d;

        //additional
        adds = _settings.additionalSettings;

        //on off piano
        sqrMagn_FingerRadius = defaultSqrMagn_FingerRadius;
        if (adds != null && adds.IsPiano && Piano.Instance != null)
        {
            Piano.Instance.enabled = adds.IsPiano;
            // The smaller grab radius (about 0.55 units) is the piano's alone.
            sqrMagn_FingerRadius = 0.3f;
        }
        else if (Piano.Instance != null)
            Piano.Instance.enabled = false;
    }

    #endregion

    #region Additional Methods
    /// <summary>
    /// Gives a kick of -fingerUpForce in z to vertices still flagged under a finger whose touch is
    /// no longer reported. Update calls this before the flags are cleared, so it sees the last
    /// pass's flags, and a lifted finger does not flag those vertices again.
    /// </summary>
    private void FingerUpUpdate()
    {
        touches = Input.touches;
        for (int i = 0; i < isVertexUnderFinger.Length; i++)
        {
            if (!isVertexUnderFinger[i])
                continue;

            if (fingerId[i] == -1)
                continue;

            fingerStillDown = false;
            for (int j = 0; j < touches.Length; j++)
            {
                if (touches[j].fingerId == fingerId[i])
                {
                    fingerStillDown = true;
                    break;
                }
            }

            if (!fingerStillDown)
            {
                vertexVelocities[i].z -= adds.fingerUpForce;
            }
        }
    }

    /// <summary>
    /// Gives every free, non-border vertex a velocity kick of length wormsForce in a random
    /// direction.
    /// </summary>
    public void Worms()
    {
        for (int i = 0; i < vertexVelocities.Length; i++)
        {
            if (!isVertexUnderFinger[i] && !isVertexBorder[i])
            {
                rndVec = Random.onUnitSphere;

                vertexVelocities[i].x += rndVec.x * adds.wormsForce;
                vertexVelocities[i].y += rndVec.y * adds.wormsForce;
                vertexVelocities[i].z += rndVec.z * adds.wormsForce;
            }
        }
    }

    /// <summary>
    /// Fires Worms once every wormsTime seconds; a zero or negative wormsTime makes it fire every
    /// frame.
    /// </summary>
    public void WormsUpdate()
    {
        worms_Timer -= Time.deltaTime;
        if (worms_Timer <= 0f)
        {
            Worms();
            worms_Timer = adds.wormsTime;
        }
    }

    public void BubblesUpdate()
    {
        bubbles_Timer -= Time.deltaTime;
        if (bubbles_Timer <= 0f)
        {
            Bubbles();
            bubbles_Timer = adds.bubblesTime;
        }
    }

    /// <summary>
    /// Picks one random vertex, which is pushed whatever its border or finger flags. It and its
    /// first ring get +z of twice bubblesForce, and its second ring gets -z of bubblesForce,
    /// raising a bump with a dip around it.
    /// </summary>
    public void Bubbles()
    {
        int rndIndex = Random.Range(0, vertexVelocities.Length);

        Vector3 push = Vector3.forward * adds.bubblesForce;

        vertexVelocities[rndIndex] += push * 2f;
        AddVelocityForNeighbors(rndIndex, push * 2f);
        AddVelocityForNeighbors_2(rndIndex, -push);
    }

    /// <summary>
    /// Neighbors that are under a finger or on the border are skipped.
    /// </summary>
    void AddVelocityForNeighbors(int vertexIndex, Vector3 vector)
    {
        for (int i = 0; i < vertexNeighbors[vertexIndex].neighborsIndexes.Length; i++)
        {
            neighborIndex = vertexNeighbors[vertexIndex].neighborsIndexes[i];

            if (!isVertexUnderFinger[neighborIndex] && !isVertexBorder[neighborIndex])
            {
                vertexVelocities[neighborIndex] += vector;
            }
        }
    }


    /// <summary>
    /// Works like AddVelocityForNeighbors but uses the second table, vertexNeighbors_2.
    /// </summary>
    void AddVelocityForNeighbors_2(int vertexIndex, Vector3 vector)
    {
        for (int i = 0; i < vertexNeighbors_2[vertexIndex].neighborsIndexes.Length; i++)
        {
            neighborIndex = vertexNeighbors_2[vertexIndex].neighborsIndexes[i];

            if (!isVertexUnderFinger[neighborIndex] && !isVertexBorder[neighborIndex])
            {
                vertexVelocities[neighborIndex] += vector;
            }
        }
    }

    #endregion
}
