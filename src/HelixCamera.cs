/*
 * Follows the ball downward only: whenever the camera is at or above heightOffset over the ball,
 * it moves to exactly that height, so bounces never raise it. Reset restores the starting local
 * position.
 */
using UnityEngine;

public class HelixCamera : MonoBehaviour
{
    public static HelixCamera Instance;

    public Transform ball;
    public float heightOffset;

    Vector3 tempPos;

    Vector3 startPos;

    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        startPos = transform.localPosition;
    }

    public void Reset()
    {
        transform.localPosition = startPos;
    }

    void Update()
    {
        if(transform.position.y >= ball.transform.position.y + heightOffset)
        {
            tempPos = transform.position;

            tempPos.y = ball.transform.position.y + heightOffset;
            transform.position = tempPos;
        }
    }
}
