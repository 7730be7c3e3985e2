/*
 * Ramps Time.timeScale linearly from one value to another at a given speed per second, then stops
 * exactly on the target. Time.deltaTime is itself scaled, so the ramp runs slower at low time
 * scales.
 */
using UnityEngine;

public class SlimeRoad_TweenTimeScale : MonoBehaviour
{
    public static SlimeRoad_TweenTimeScale Instance;

    private void Awake()
    {
        Instance = this;
    }

    private float curTimeScale;

    private float valueFrom;
    private float valueTo;
    private float speed;

    private bool isActive;
    private bool isUp;

    public void PlayTween(float _valueFrom, float _valueTo, float _speed)
    {
        isActive = true;

        valueFrom = _valueFrom;
        valueTo = _valueTo;
        speed = _speed;

        // Equal values count as downward; the first Update then reaches valueTo and stops.
        isUp = _valueFrom < _valueTo;
        curTimeScale = valueFrom;
        Time.timeScale = curTimeScale;
    }

    // Update is called once per frame
    void Update()
    {
        if (isActive)
        {
            curTimeScale += speed * Time.deltaTime * (isUp ? 1f : -1f);

            if (isUp)
            {
                if (curTimeScale >= valueTo)
                {
                    // Clamped so that an overshoot in a long frame never passes the target.
                    curTimeScale = valueTo;
                    isActive = false;
                }
            } else
            {
                if (curTimeScale <= valueTo)
                {
                    curTimeScale = valueTo;
                    isActive = false;
                }
            }

            Time.timeScale = curTimeScale;
        }
    }
}
