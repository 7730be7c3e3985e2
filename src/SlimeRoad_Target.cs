/*
 * The landing target. At Start it plays its movement tween with a duration varied by up to ±20%,
 * then takes its colour once the frame has ended. When something enters the trigger, the target
 * stops, places a blot at the hit point, measures the sideways distance to its centre, picks a
 * reward tier and reports it to the controller. A new target destroys any previous one in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlimeRoad_Target : MonoBehaviour {
    public static SlimeRoad_Target Instance;

    public Transform centerPoint;
    public TweenPosition tweenPos;
    public Transform blot;

    private float blotLocalZ;

    public Material colorMaterial;

    public SlimeRoad_Target_Reward[] rewardInfos;

    void Awake()
    {
        if (Instance != null)
            Destroy(Instance.gameObject);

        Instance = this;
    }

    // Use this for initialization
    void Start ()
    {
        // For example, a 2 s duration becomes anything from 1.6 to 2.4 s.
        tweenPos.duration += Random.Range(-1f, 1f) * (tweenPos.duration * 0.2f);
        tweenPos.ResetToBeginning();
        tweenPos.Play();

        StartCoroutine(InitColor_Cor());
    }

    private IEnumerator InitColor_Cor()
    {
        // Reads the colour settings only after the current frame has ended.
        yield return new WaitForEndOfFrame();
        colorMaterial.color = SlimeRoad_ColorSettings.Instance.currentColorSettings.road[1];
    }

    private void OnTriggerEnter(Collider col)
    {
        tweenPos.enabled = false;
        blot.gameObject.SetActive(true);
        blot.GetComponent<Blot>().ChangeColor(SlimeRoad_Ball.Instance.mr.sharedMaterial.color);
        blotLocalZ = blot.transform.localPosition.z;
        blot.transform.position = col.transform.position;
        // Keeps the blot's original local depth so that only its x and y follow the hit point.
        blot.transform.localPosition = new Vector3(blot.transform.localPosition.x, blot.transform.localPosition.y, blotLocalZ);

        float _distance = Mathf.Abs(col.transform.position.x - centerPoint.position.x);

        // Scaled by 1000 so the integer thresholds are in thousandths: an offset of 0.012 gives
        // 12.
        int _index = CalculateResult(_distance*1000);

        SlimeRoad_Controller.Instance.GameOver_Target(rewardInfos[_index].textScore, rewardInfos[_index].money, rewardInfos[_index].color);

        this.enabled = false;
    }

    private int CalculateResult(float _distance)
    {
        // Returns the first tier whose threshold is above the distance, so the tiers need
        // ascending thresholds. A distance beyond all of them gives the last tier.
        for (int i=0;i< rewardInfos.Length; i++)
        {
            if (_distance < rewardInfos[i].distanceToResult)
            {
                return i;
            }
        }

        return rewardInfos.Length - 1;
    }
}

[System.Serializable]
public class SlimeRoad_Target_Reward
{
    public int distanceToResult;
    public string textScore;
    public int money;
    public Color color;
}
