/*
 * Builds the road as a chain of part prefabs. Generate first makes one short direction vector per
 * part, then either builds 50 bending mesh parts (Basic) or 11 straight parts spaced 1 unit apart
 * (FlyParts). State carried from part to part: endPosition, the accumulated roll in endRotationZ
 * and the ring reveal offset. For Basic roads, each new mesh part moves its start-edge vertices,
 * found by CalculateVertexInfo, onto the previous part's orientation so the pieces join. The parts
 * list holds the current road, and DestroyAllParts clears it along with parts set aside in
 * forDelete.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class SlimeRoad_RoadGenerator : MonoBehaviour {
    public static SlimeRoad_RoadGenerator Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Replaces the list created by the field initializer.
        parts = new List<SlimeRoad_Part>();
    }

    private SlimeRoad_RoadGenerator_Type type;

    [Header("Part Size")]
    public Vector3 partSize;
    [Header("Part Prefab")]
    public GameObject partPrefab;
    public Transform partsParent;
    [Header("Fly Part Prefab")]
    public GameObject flyPartPrefab;
    [Header("Mesh")]
    public Mesh mesh;
    public List<SlimeRoad_RoadGenerator_VertexInfo> verticesInfo;
    [Header("Ring")]
    public GameObject ringPrefab;
    /// <summary>
    /// Reveal offset given to each ring, growing by ringRevealDelta per ring: 0, 0.25, 0.5 and so
    /// on.
    /// </summary>
    private float curRingReveal = 0;
    public float ringRevealDelta = 0.25f;
    [Header("Jumper")]
    public GameObject partJumperPrefab;
    [Header("Target")]
    public GameObject targetPrefab;

    /// <summary>
    /// Reset neither in Generate nor in Init, so a road starts with the roll the previous road
    /// ended on.
    /// </summary>
    private float endRotationZ = 0;
    private Vector3 endPosition = Vector3.zero;
    private Vector3[] roadPathVectors;

    public Material[] mats;

    int countGeneratedParts = 0;
    int countNeedGenerateParts;

    [HideInInspector]
    public List<SlimeRoad_Part> parts = new List<SlimeRoad_Part>();
    [HideInInspector]
    public int howManyRoadsWasGenerated = 0;

    public List<SlimeRoad_Part> forDelete = new List<SlimeRoad_Part>();

    public void Init()
    {
        howManyRoadsWasGenerated = 0;
        DestroyAllParts(true);
        if (SlimeRoad_Target.Instance != null)
            Destroy(SlimeRoad_Target.Instance.gameObject);
    }

    public void Generate(SlimeRoad_RoadGenerator_Type _type, Vector3 startPosition) {
        endPosition = startPosition;

        countGeneratedParts = 0;

        parts.Clear();

        curRingReveal = 0;

        // On levels 1 to 3 every road is marked as the last; after that, only once the score
        // reaches scoreToEndLevel.
        if (SlimeRoad_Controller.Instance.currentLevel <= 3) {
            SlimeRoad_Controller.Instance.isLastBasicRoad = true;
        } else {
            SlimeRoad_Controller.Instance.isLastBasicRoad = SlimeRoad_Controller.Instance.currentScore >= SlimeRoad_Controller.Instance.scoreToEndLevel;
        }

        type = _type;

        if (type == SlimeRoad_RoadGenerator_Type.Basic)
        {
            countNeedGenerateParts = 50;
        }
        else
        {
            countNeedGenerateParts = 11;
        }

        // One direction per part, so 50 or 11 entries.
        roadPathVectors = new Vector3[countNeedGenerateParts];

        for (int i = 0; i < roadPathVectors.Length; i++)
        {
            if (i == 0)
            {
                roadPathVectors[i] = Vector3.forward;
            }
            else
            {
                // With 50 parts, indices 1 to 42 take a random walk in x and indices 43 to 49
                // blend toward a slope. With 11 parts, only 1 to 3 walk. The random y term is
                // multiplied by 0.
                if (i < roadPathVectors.Length - 7)
                {
                    roadPathVectors[i] = roadPathVectors [i - 1] + new Vector3(UnityEngine.Random.Range(-0.01f, 0.01f), UnityEngine.Random.Range(-0.009f, 0.009f) * 0.0f, 0);
                    // x is clamped to ±0.03 against a z of 1 before normalising, which keeps each
                    // heading within about 1.7 degrees of straight ahead.
                    roadPathVectors[i].x = Mathf.Clamp(roadPathVectors[i].x, -0.03f, 0.03f);
                    roadPathVectors[i].y = Mathf.Clamp(roadPathVectors[i].y, -0.027f, 0.027f);
                }
                else
                {
                    // Each step moves 30% toward the upward slope (0, 0.5, 5); after 7 steps about
                    // 0.7^7, roughly 8%, of the original direction remains.
                    roadPathVectors[i] = Vector3.Lerp(roadPathVectors[i - 1].normalized, new Vector3(0, 0.5f, 5f).normalized, 0.3f);
                }
            }

            roadPathVectors[i].Normalize();

            // Each step is 0.2 long, matching the 0.2 forward offset that GenerateMesh uses to
            // join parts.
            roadPathVectors[i] *= 0.2f;
        }

        if (type == SlimeRoad_RoadGenerator_Type.FlyParts) {
            // The integer Range excludes its maximum, so this is 3, 4 or 5.
            crystalPartsFromEnd = UnityEngine.Random.Range(3, 6);
        }

        for (int i = 0; i < roadPathVectors.Length; i++)
        {
            if (type == SlimeRoad_RoadGenerator_Type.Basic)
            {
                GenerateMesh(roadPathVectors[i]);
            }

            if (type == SlimeRoad_RoadGenerator_Type.FlyParts) {
                GenerateFlyPart(roadPathVectors[i]);
            }
        }

        howManyRoadsWasGenerated++;
    }

    private void GenerateMesh(Vector3 vec)
    {
        // Only the final part uses the jumper prefab.
        if (countGeneratedParts + 1 != countNeedGenerateParts)
        {
            go = Instantiate(partPrefab, partsParent);
        }
        else
        {
            go = Instantiate(partJumperPrefab, partsParent);
        }

        
        go.transform.localPosition = endPosition;
        go.transform.LookAt(go.transform.position + vec);
        go.transform.Rotate(go.transform.forward, endRotationZ, Space.Self);
        // MeshFilter.mesh returns a copy owned by this part, so editing its vertices leaves other
        // parts unchanged.
        vertices = go.GetComponent<SlimeRoad_Part>().mf.mesh.vertices;

        for(int i=0; i<verticesInfo.Count; i++)
        {
            if (parts.Count != 0)
            {
                // Each start-edge vertex is placed at endPosition plus its offset turned by the
                // previous part's rotation, then converted into this part's local space. The start
                // edge therefore matches the previous part's end. The first part keeps its mesh as
                // is.
                vertices[verticesInfo[i].vertexIndex] = go.transform.InverseTransformPoint(endPosition + parts[parts.Count - 1].transform.rotation * verticesInfo[i].delta);
            }
        }

        if (parts.Count != 0)
        {
            // Places the part 0.2 ahead of the previous one in that part's frame, then returns it
            // to partsParent keeping its world position. This overrides the endPosition placement
            // above.
            go.transform.SetParent(parts[parts.Count - 1].transform);
            go.transform.localPosition = Vector3.forward * 0.2f;
            go.transform.SetParent(partsParent);
        }

        go.GetComponent<SlimeRoad_Part>().mf.mesh.vertices = vertices;
        // Gives the collider the edited mesh so that collisions follow the bent shape.
        go.GetComponent<SlimeRoad_Part>().mc.sharedMesh = go.GetComponent<SlimeRoad_Part>().mf.mesh;

        // With 50 parts, parts 0 to 44 add a random roll of ±2 degrees. Parts 45 to 49 remove 40%
        // each, for example 10, 6, 3.6 and so on.
        if (countGeneratedParts + 5 < countNeedGenerateParts)
        {
            endRotationZ += UnityEngine.Random.Range(-2f, 2f);
        }
        else
        {
            endRotationZ -= endRotationZ * 0.4f;
        }

        // Roll stays within ±15 degrees.
        endRotationZ = Mathf.Clamp(endRotationZ, -15f, 15f);

        endPosition += vec;

        // The jumper keeps its own material; other parts cycle through mats, so part 7 with 3
        // materials gets mats[1].
        if (countGeneratedParts + 1 != countNeedGenerateParts)
            go.GetComponent<SlimeRoad_Part>().mr.material = mats[countGeneratedParts % mats.Length];

        // On every road after the first, the first part becomes a start jump with a longer length
        // and a faster speed.
        if (countGeneratedParts == 0 && howManyRoadsWasGenerated > 0)
        {
            go.GetComponent<SlimeRoad_Part>().type = SlimeRoad_Part_Type.StartJump;
            go.GetComponent<SlimeRoad_Part>().partSpeedProgress = 1.5f;
            go.GetComponent<SlimeRoad_Part>().partLength = 2.2f;
        }

        // From part 5 up to the one before last: even parts have a 42% chance of a ring, but only
        // if the part two back has none, since the current part is not in the list yet. Odd parts
        // are marked isStartJump.
        if (countGeneratedParts >= 5 && countGeneratedParts + 1 != countNeedGenerateParts)
        {
            if (countGeneratedParts % 2 == 0)
            {
                //spawn ring
                if (UnityEngine.Random.Range(0f, 100f) <= 42 && parts[parts.Count - 2].ring == null)
                {
                    GameObject _obj = Instantiate(ringPrefab);
                    go.GetComponent<SlimeRoad_Part>().SetRing(_obj.GetComponent<SlimeRoad_Ring>(), SlimeRoad_Ring_Type.Slime, curRingReveal);
                    curRingReveal += ringRevealDelta;
                }
            }
            else
            {
                go.GetComponent<SlimeRoad_Part>().isStartJump = true;
            }
        }

        parts.Add(go.GetComponent<SlimeRoad_Part>());

        countGeneratedParts += 1;

        // Only the final road gets a target, and its last part jumps to it.
        if (SlimeRoad_Controller.Instance.isLastBasicRoad && countGeneratedParts == countNeedGenerateParts) {
            go.GetComponent<SlimeRoad_Part>().type = SlimeRoad_Part_Type.JumpToTarget;
            SpawnTarget();
        }

    }

    private void SpawnTarget() {
        GameObject _obj = Instantiate(targetPrefab);
        // The target sits 1.75 units ahead along the last part's forward direction.
        _obj.transform.position = parts[parts.Count - 1].transform.position + parts[parts.Count - 1].transform.forward * 1.75f;
    }

    /// <summary>
    /// Shared scratch reference, overwritten by each GenerateMesh or GenerateFlyPart call.
    /// </summary>
    private GameObject go;

    private void GenerateFlyPart(Vector3 vec) {
        go = Instantiate(flyPartPrefab, partsParent);
        go.transform.localPosition = endPosition;

        endPosition += Vector3.forward * 1f;

        // With 11 parts, parts 4 to 10 each get a ring. The crystals go on part 10 and on part 11
        // minus crystalPartsFromEnd, which is 8, 7 or 6, so always inside that range.
        if (countGeneratedParts > 3)
        {
            GameObject _obj = Instantiate(ringPrefab);
            if (countGeneratedParts + 1 == countNeedGenerateParts || countGeneratedParts + crystalPartsFromEnd == countNeedGenerateParts)
            {
                //createCrystal
                go.GetComponent<SlimeRoad_Part>().SetRing(_obj.GetComponent<SlimeRoad_Ring>(), SlimeRoad_Ring_Type.Crystal, curRingReveal);
            }
            else
            {
                //create ring for ball
                go.GetComponent<SlimeRoad_Part>().SetRing(_obj.GetComponent<SlimeRoad_Ring>(), SlimeRoad_Ring_Type.Slime, curRingReveal);
            }

            curRingReveal += ringRevealDelta;
        }

        if (countGeneratedParts + 1 == countNeedGenerateParts)
        {
            // The last fly part ends the fly section.
            go.GetComponent<SlimeRoad_Part>().type = SlimeRoad_Part_Type.EndFly;
        }

        parts.Add(go.GetComponent<SlimeRoad_Part>());

        countGeneratedParts += 1;
    }

    public void DestroyPart(SlimeRoad_Part _part) 
    {
        if (parts.Contains(_part))
        { 
            parts.Remove(_part);
        }

        // The object goes even if it was not in the list; the short delay lets the current frame
        // finish first.
        Destroy(_part.gameObject, 0.01f);
    }

    public void DestroyAllParts(bool isImmediately = false)
    {
        for (int i = 0; i < parts.Count; i++)
        {
            parts[i].BreakRing(1f);

            if (parts[i] != null)
            {
                // Immediate clears use 0.01 s; otherwise each part falls apart at a staggered time
                // between 1.7 and 2.3 s.
                if (isImmediately)
                {
                    Destroy(parts[i].gameObject, 0.01f);
                }
                else
                {
                    Destroy(parts[i].gameObject, 2f + UnityEngine.Random.Range(-0.3f, 0.3f));
                }
            }
        }

        parts.Clear();

        for (int i = 0; i < forDelete.Count; i++)
        {
            if (forDelete[i] != null)
            {
                if (isImmediately)
                {
                    Destroy(forDelete[i].gameObject, 0.01f);
                }
                else
                {
                    Destroy(forDelete[i].gameObject, 2f + UnityEngine.Random.Range(-0.3f, 0.3f));
                }
            }
        }

        forDelete.Clear();
    }

    public void AddPartInDestroyList(SlimeRoad_Part _part)
    { 
        // Kept aside and destroyed by the next DestroyAllParts call.
        forDelete.Add(_part);
    }

    Vector3[] vertices;

    int crystalPartsFromEnd;

    /// <summary>
    /// Run from the inspector context menu. It records each mesh vertex whose z is exactly 0,
    /// meaning the part's start edge, with its position as the offset that GenerateMesh later
    /// reuses.
    /// </summary>
    [ContextMenu("CalculateVertexInfo")]
    public void CalculateVertexInfo()
    {
        Vector3[] vertices = mesh.vertices;

        verticesInfo = new List<SlimeRoad_RoadGenerator_VertexInfo>();

        for (int i = 0; i < vertices.Length; i++)
        {
            if (vertices[i].z != 0)
                continue;

            SlimeRoad_RoadGenerator_VertexInfo info = new SlimeRoad_RoadGenerator_VertexInfo();
            info.vertexIndex = i;
            info.delta = vertices[i];

            verticesInfo.Add(info);
        }
    }
}

[System.Serializable]
public class SlimeRoad_RoadGenerator_VertexInfo
{
    public int vertexIndex;
    public Vector3 delta;
}
