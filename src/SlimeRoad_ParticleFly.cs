/*
 * Draws a trail behind the ball from a fixed pool of objects created in Start and parked at
 * spawnPos. Each LateUpdate while active places evenly spaced objects from the ball's previous
 * position to its current one, reusing the pool as a ring buffer. Every frame, all enabled objects
 * shrink and drift sideways in a zigzag, and each one is parked again once its x scale reaches
 * 0.02. ParticleFlySetActive switches emission on or off and resets the stored positions.
 */
using UnityEngine;

public class SlimeRoad_ParticleFly : MonoBehaviour
{
    public int max = 500;
    /// <summary>
    /// Objects placed per unit moved: a 0.05-unit move at 200 gives 10 steps, and so 11 objects.
    /// </summary>
    public float countPerDistane = 200;

    [Header("Settings")]
    public GameObject prefab;
    private Vector3 startSize;
    public float speedResize;
    public float speedResizeSlow;

    [Header("Info")]
    private bool isActive;
    private bool isSlow;

    private Transform[] objs;
    private bool[] enabledObjs;
    private Vector3[] scalesObjs;

    private Vector3 tempVec1 = Vector3.zero;
    private Vector3 spawnPos = new Vector3(0, 100, 0);

    /// <summary>
    /// Ring-buffer index; when more than max objects are needed, the oldest slots are reused
    /// whatever their size.
    /// </summary>
    public int current = 0;

    public static SlimeRoad_ParticleFly Instance;

    private Transform ballTr;
    private SlimeRoad_Ball ball;

    private void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        enabledObjs = new bool[max];
        scalesObjs = new Vector3[max];
        objs = new Transform[max];

        startSize = prefab.transform.localScale;

        for (int i = 0; i < max; i++)
        {
            objs[i] = Instantiate(prefab, this.transform).transform;
            objs[i].position = spawnPos;
            scalesObjs[i] = startSize;
        }
        
        // Needs SlimeRoad_Ball.Instance to be set before this Start runs.
        ball = SlimeRoad_Ball.Instance;
        ballTr = ball.transform;
    }

    private Vector3 oldPos;
    private Vector3 curPos;
    private Vector3 tempVec;

    private int stepCount;
    private float tempFloat;
    private float zigzagPhase;

    void LateUpdate()
    {
        if (isActive)
        {
            curPos = ballTr.position;

            tempFloat = (curPos - oldPos).magnitude;
            // The cast truncates, so a 0.004-unit move gives 0.8 and then 0 steps, placing a
            // single object at oldPos.
            stepCount = (int)(tempFloat * countPerDistane);

            if (stepCount != 0)
            {
                //step between old and cur pos
                tempVec = (curPos - oldPos) / stepCount;
            }
            else
            {
                tempVec = Vector3.zero;
            }

            // The loop is inclusive, so j equal to stepCount lands exactly on curPos.
            for (int j = 0; j <= stepCount; j++)
            {
                enabledObjs[current] = true;
                // A reused slot starts again at full size.
                scalesObjs[current] = startSize;

                tempVec1.x = oldPos.x + tempVec.x * j;
                tempVec1.y = oldPos.y + tempVec.y * j;
                tempVec1.z = oldPos.z + tempVec.z * j;

                objs[current].position = tempVec1;
                current++;

                if (current >= max)
                {
                    current = 0;
                }
            }

            oldPos = curPos;
        }

        //rotate or resize particle
        tempFloat = (isSlow || !isActive ? speedResizeSlow : speedResize) * Time.deltaTime;

        for (int i=0; i<max; i++)
        {
            if (enabledObjs[i])
            {
                scalesObjs[i].x -= tempFloat;
                scalesObjs[i].y -= tempFloat;
                scalesObjs[i].z -= tempFloat;

                // Only the x component decides when an object is parked.
                if (scalesObjs[i].x <= 0.02f)
                {
                    enabledObjs[i] = false;
                    objs[i].position = spawnPos;
                }
                else
                {
                    objs[i].localScale = scalesObjs[i];
                }
                
            }
        }

        UpdateMove();

    }

    private void UpdateMove()
    {
        if (isActive)
        {
            if (isSlow)
            {
                tempFloat = 0.2f * Time.deltaTime;
            } else
            {
                tempFloat = 0.4f * Time.deltaTime;
            }

        } else
        {
            // When inactive, the drift is far weaker than either active rate.
            tempFloat = 0.01f * Time.deltaTime;
        }

        for (int i = 0; i < max; i++)
        {
            if (enabledObjs[i])
            {
                // The phase repeats every 5 units of z. For z = 1 the phase is 0.4 and the object
                // moves by -0.1 times the rate; for z = 3 it is 1.2 and it moves by +0.3 times the
                // rate.
                zigzagPhase = (objs[i].position.z * 0.4f) % 2;

                tempVec = objs[i].position;

                if (zigzagPhase <= 1)
                {
                    tempVec.x += ((zigzagPhase % 1) - 0.5f) * tempFloat;
                }
                else
                {
                    tempVec.x += ((1 - (zigzagPhase % 1)) - 0.5f) * tempFloat;
                }

                objs[i].position = tempVec;
            }

        }
    }

    public void ParticleFlySetActive(bool _active, bool _isSlow)
    {
        isActive = _active;
        isSlow = _isSlow;
        if (isActive)
        {
            // Setting both to the ball's current position stops the first frame from filling a
            // streak from a stale position.
            oldPos = ballTr.position;
            curPos = ballTr.position;
        }
    }
}
