/*
 * Pools water drops and pours them one at a time from the current water spawn. It also colours the
 * drops from presets and tells whether drops lie near a set of points. Awake fills the pool from
 * maxDrop. StartPour releases one drop every timePour seconds until maxDrop have gone, and
 * ResetWater freezes the drops and gathers them back.
 */
using UnityEngine;

[System.Serializable]
public class HG_Colors
{
    public Color[] colors;
}

public class HG_WaterController : MonoBehaviour {

    public static HG_WaterController Instance;

    [Header("Settings")]
    public float pourForce;
    public float checkFillSqrMagn;

    [Header("Water")]
    public GameObject dropPrefrab;
    public Transform dropsParent;
    public HG_WaterSpawn waterSpawn;

    [Header("Info")]
    public bool isPour;
    private float timerPour;

    [Header("Drops")]
    public Transform[] drops;

    [Header("Counts")]
    public int maxDrop;
    public int indexDrop;

    [Header("Colors")]
    public HG_Colors[] colorsPresets;

    private Color[] curColors;

    [Header("Sound")]
    public AudioSource soundWater;

    private bool isDropNear;

    public float timePour = 0.1f;

    void Awake ()
    {
        Instance = this;
        InstantiateWater();
    }
	
	void Start () {
		
	}

	void Update () {

		if(isPour)
        {
            timerPour -= Time.deltaTime;
            if(timerPour<=0)
            {
                NextDrop();
                timerPour = timePour;
            }
        }
	}

    void NextDrop()
    {
        drops[indexDrop].GetComponent<Rigidbody2D>().simulated = true;
        // The drop starts 0.8 units along the spawn's up axis. It is pushed along that axis,
        // tilted by a random unit vector scaled by 0.03, with strength pourForce.
        drops[indexDrop].transform.position = waterSpawn.transform.position + waterSpawn.transform.up*0.8f;
        drops[indexDrop].GetComponent<Rigidbody2D>().AddForce(((Vector2)waterSpawn.transform.up + Random.insideUnitCircle.normalized*0.03f) * pourForce);
        indexDrop++;
        // With maxDrop 40 and timePour 0.1, a pour lasts about four seconds.
        if (indexDrop == maxDrop)
            isPour = false;
    }

    public void SetWaterSpawn(HG_WaterSpawn _waterSpawn)
    {
        waterSpawn = _waterSpawn;
    }

    public void SetWaterCountDrops(int count)
    {
        // A count of zero keeps the previous maxDrop.
        if (count != 0)
            maxDrop = count;
    }

    public void StartPour()
    {
        // A call during a pour is ignored. timerPour is not reset here, so the first drop waits
        // for whatever time is left from the last pour.
        if (!isPour)
        {
            isPour = true;
            indexDrop = 0;

            soundWater.Play();
        }
    }

    [ContextMenu("ResetWater")]
    public void ResetWater()
    {
        for (int i = 0; i < maxDrop; i++)
        {
            drops[i].GetComponent<Rigidbody2D>().simulated = false;
            drops[i].GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            drops[i].GetComponent<Rigidbody2D>().angularVelocity = 0;
            drops[i].localPosition = Vector3.zero;

        }

        soundWater.Stop();
    }

    void InstantiateWater()
    {
        // The pool size is fixed here, from maxDrop as it is at Awake.
        drops = new Transform[maxDrop];
        for (int i = 0; i < maxDrop; i++)
        {
            GameObject dp = Instantiate(dropPrefrab,dropsParent);
            dp.transform.localPosition = Vector3.zero;
            drops[i] = dp.transform;
        }
    }

    public bool CheckGlassFill(Vector3[] vecs)
    {
        // Each point needs at least one drop within the square root of checkFillSqrMagn; for
        // example, 0.04 means 0.2 units. One point with no drop near it returns false, and an
        // empty point list returns true. All pooled drops are tested, whether poured or not.
        for (int i = 0; i < vecs.Length; i++)
        {
            isDropNear = false;
            for (int j = 0; j < drops.Length; j++)
            {
                if ((vecs[i] - drops[j].position).sqrMagnitude <= checkFillSqrMagn)
                {
                    isDropNear = true;
                    break;
                }
            }
            if (!isDropNear)
                return false;
        }
        return true;
    }

    public void SetColor(int index)
    {
        curColors = colorsPresets[index].colors;
        ApplyColors();

        HG_Controller.Instance.tube.SetColors(colorsPresets[index].colors);
    }
    public void ApplyColors()
    {
        for (int j = 0; j < drops.Length; j++)
        {
            // Each drop's first child renderer gets a random colour from curColors, which SetColor
            // must set first.
            drops[j].GetComponentInChildren<SpriteRenderer>().color = curColors[Random.Range(0,curColors.Length)];
        }
    }
}
