/*
 * Per-level component that records the starting pose of each child rigidbody, adds drop shadows,
 * and can freeze, release or rewind the level. Awake gathers the bodies, saves their world poses
 * into rbItems and builds the shadows. Start hides the hint, glasses and water spawn and makes the
 * bodies kinematic. SetEnablePhysics switches the bodies between kinematic and dynamic. ResetLevel
 * restores the saved poses and freezes the bodies again.
 */
using UnityEngine;

/// <summary>
/// Saved world pose of one rigidbody, restored by ResetLevel.
/// </summary>
[System.Serializable]
public class RigidBodyItem
{
    public Rigidbody2D rb;
    public Vector3 position;
    public Quaternion rotation;
}

public class HG_Level : MonoBehaviour {

    [Header("Water Spawn")]
    public HG_WaterSpawn waterSpawn;

    [Header("Glasses")]
    public Transform glass;
    public Transform glass2;

    [Header("RigidBodyes")]
    public Rigidbody2D[] rigidbodyes;
    public RigidBodyItem[] rbItems;

    [Header("Hint")]
    public GameObject hintObject;

    [Header("Shadow")]
    public Sprite shadow_Cube;
    public Sprite shadow_Circle;
    public Sprite shadow_Triangle;
    public Color shadowColor;
    /// <summary>
    /// Shadow offset in world units: slightly right and down, and 0.9 further along z.
    /// </summary>
    private Vector3 shadowVec = new Vector3(0.08f, -0.08f, 0.9f);

    [Header("Level Settings")]
    public float levelSize = 5;
    public int countDrops = 40;


    public void ShowHint()
    {
        if (hintObject != null)
        {
            hintObject.SetActive(true);
        }
        else
            Debug.LogError("hintObject == null");
    }

    void Awake()
    {
        FindAllRigidbody();
        // Save reads rigidbodyes, so FindAllRigidbody must run first. Poses are captured before
        // any physics step.
        Save();

        CreateShadow();
    }

	void Start ()
    {
        if (hintObject != null)
        {
            hintObject.SetActive(false);
        }

        if (glass != null)
            glass.gameObject.SetActive(false);
        if (glass2 != null)
            glass2.gameObject.SetActive(false);

        if (waterSpawn != null)
            waterSpawn.gameObject.SetActive(false);

        SetEnablePhysics(false);
	}

    public void SetEnablePhysics(bool _enable)
    {
        // Only bodies captured by the last Save are switched.
        for(int i=0;i< rbItems.Length;i++)
        {
            if(_enable)
            {
                rbItems[i].rb.bodyType = RigidbodyType2D.Dynamic;
            }
            else
            {
                rbItems[i].rb.bodyType = RigidbodyType2D.Kinematic;
            }
        }
    }

    public void ResetLevel()
    {
        for (int i = 0; i < rbItems.Length; i++)
        {
            // Velocities are cleared along with the pose, so no leftover motion carries into the
            // next attempt.
            rbItems[i].rb.velocity = Vector2.zero;
            rbItems[i].rb.angularVelocity = 0;
            rbItems[i].rb.transform.position = rbItems[i].position;
            rbItems[i].rb.transform.rotation = rbItems[i].rotation;
        }

        SetEnablePhysics(false);
    }

    [ContextMenu("FindAllRigidbody")]
    public void FindAllRigidbody()
    {
        rigidbodyes = transform.GetComponentsInChildren<Rigidbody2D>();
    }

    [ContextMenu("CreateShadow")]
    public void CreateShadow()
    {
        SpriteRenderer[] objs = transform.GetComponentsInChildren<SpriteRenderer>();

        for (int i = 0; i < objs.Length; i++)
        {
            // Names under five characters are skipped because the five-letter Substring below
            // needs them.
            if (objs[i].name.Length < 5)
                continue;

            // Each shadow is a new child renderer that copies its owner's draw mode and size, so
            // tiled shapes get shadows of matching extent. Every call adds another set of shadows.
            if (objs[i].name.Substring(0, 5) == "Circl")
            {
                GameObject sh = new GameObject();
                SpriteRenderer spriteRenderer = sh.AddComponent<SpriteRenderer>();
                spriteRenderer.sprite = shadow_Circle;
                spriteRenderer.transform.SetParent(objs[i].transform);
                spriteRenderer.transform.localPosition = Vector3.zero;
                // The offset is added in world space after the local position is zeroed, so it
                // does not turn with a rotated owner.
                spriteRenderer.transform.position += shadowVec;
                spriteRenderer.transform.localRotation = Quaternion.identity;
                spriteRenderer.transform.localScale = Vector3.one; spriteRenderer.drawMode = objs[i].drawMode;
                spriteRenderer.size = objs[i].size;
                spriteRenderer.color = shadowColor;
            }

            if (objs[i].name.Substring(0, 5) == "Trian")
            {
                GameObject sh = new GameObject();
                SpriteRenderer spriteRenderer = sh.AddComponent<SpriteRenderer>();
                spriteRenderer.sprite = shadow_Triangle;
                spriteRenderer.transform.SetParent(objs[i].transform);
                spriteRenderer.transform.localPosition = Vector3.zero;
                spriteRenderer.transform.position += shadowVec;
                spriteRenderer.transform.localRotation = Quaternion.identity;
                spriteRenderer.transform.localScale = Vector3.one;
                spriteRenderer.drawMode = objs[i].drawMode;
                spriteRenderer.size = objs[i].size;
                spriteRenderer.color = shadowColor;
            }

            // Cubes and platforms share the cube shadow sprite, matched on four letters.
            if (objs[i].name.Substring(0, 4) == "Cube" || objs[i].name.Substring(0, 4) == "Plat")
            {
                GameObject sh = new GameObject();
                SpriteRenderer spriteRenderer = sh.AddComponent<SpriteRenderer>();
                spriteRenderer.sprite = shadow_Cube;
                spriteRenderer.transform.SetParent(objs[i].transform);
                spriteRenderer.transform.localPosition = Vector3.zero;
                spriteRenderer.transform.position += shadowVec;
                spriteRenderer.transform.localRotation = Quaternion.identity;
                spriteRenderer.transform.localScale = Vector3.one;
                spriteRenderer.drawMode = objs[i].drawMode;
                spriteRenderer.size = objs[i].size;
                spriteRenderer.color = shadowColor;
            }
        }
    }

    [ContextMenu("Save")]
    public void Save()
    {
        // Replaces rbItems completely, dropping any poses saved earlier.
        rbItems = new RigidBodyItem[rigidbodyes.Length];

        for(int i=0;i< rigidbodyes.Length;i++)
        {
            rbItems[i] = new RigidBodyItem();
            rbItems[i].rb = rigidbodyes[i];
            rbItems[i].position = rigidbodyes[i].transform.position;
            rbItems[i].rotation = rigidbodyes[i].transform.rotation;
        }

    }

    [ContextMenu("Check")]
    public void Check()
    {
        // Only logs. A level without a hint still works, and ShowHint logs too when called.
        if(hintObject==null)
        {
            Debug.LogError("Hint==null, " + name);

        }
    }
}
