/*
 * Freehand drawing tool toggled with the H key. While it is active it switches HG_Draw off, and
 * each mouse drag becomes a child object named _hint that holds prefab segments. Mouse positions
 * are mapped to screen-centred units. A point is kept only once it is at least distance from the
 * last kept point, and each kept point adds a segment from its predecessor. NewSegment is static,
 * so it needs no drawer instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class HG_HintsDrawer : MonoBehaviour {

    public bool isDrawEnabled;

    [Header("Settings")]
    public float distance;

    [Header("Input")]
    private Vector2 mouse;
    private Vector2 oldMouse;

    [Header("Prefab")]
    public GameObject prefab;

    [Header("Info")]
    public GameObject curCurve;
    public List<Vector2> curPoints = new List<Vector2>();

    private float tempFloat;
    private int tempInt;
    private Vector3 tempVec;

    private float screenWidth;
    private float screenHeight;

    public void DrawSetEnable(bool _isEnable)
    {
        isDrawEnabled = _isEnable;
        if(isDrawEnabled)
        {
            HG_Draw.Instance.DrawSetEnable(false);
            Debug.Log("Hints Drawer Active =" + isDrawEnabled);
        }
        else
        {
            HG_Draw.Instance.DrawSetEnable(true);
            // A zero oldMouse marks that the next stroke has no earlier sample.
            oldMouse = Vector2.zero;
        }

    }

    void Start ()
    {
        Destroy(this.gameObject);
	}

	void Update ()
    {
        if(Input.GetKeyDown(KeyCode.H))
        {
            DrawSetEnable(!isDrawEnabled);
        }

        if (isDrawEnabled)
        {
            UpdateDraw();
        }
    }
    void UpdateDraw()
    {

        if (Input.GetMouseButtonDown(0))
        {
            NewCurve();
        }

        if (Input.GetMouseButtonUp(0))
        {
            EndCurve();
            return;
        }

        if (!Input.GetMouseButton(0))
        {
            oldMouse = Vector2.zero;
            return;
        }

        // Dragging without a live curve, such as after toggling on mid-drag, records nothing.
        if (curCurve == null)
        {
            return;
        }

        screenWidth = Screen.width;
        screenHeight = Screen.height;

        mouse = Input.mousePosition;
        // Maps to units centred on the screen, with the height spanning 10. On a 1920 by 1080
        // screen, pixel (1920, 540) becomes (960, 0), then (0.5, 0), then x = 0.5 × 1.78 × 10 ≈
        // 8.89.
        mouse.x -= screenWidth * 0.5f;
        mouse.y -= screenHeight * 0.5f;

        mouse.x = (mouse.x / screenWidth);
        mouse.y = (mouse.y / screenHeight);

        mouse.x *= (screenWidth / screenHeight) * 10;
        mouse.y *= 10;

        // A sample identical to the previous one is not tested again.
        if (oldMouse != Vector2.zero)
        {
            if (mouse != oldMouse)
            {
                TryAddNewPoint(mouse);
            }
        }
        else
            TryAddNewPoint(mouse);

        oldMouse = mouse;
    }

    void NewCurve()
    {
        curPoints.Clear();
        curCurve = new GameObject();
        curCurve.name = "_hint";
    }

    void EndCurve()
    {
        if (curCurve != null)
            curCurve = null;
    }

    void TryAddNewPoint(Vector2 _vec)
    {

        // The first point only starts the curve, because a segment needs two points.
        if (curPoints.Count == 0)
        {
            curPoints.Add(_vec);
            return;
        }

        if ((curPoints[curPoints.Count - 1] - _vec).magnitude < distance)
            return;

        Add2DCollider(curPoints[curPoints.Count - 1], _vec);
        curPoints.Add(_vec);

        tempFloat = (curPoints[curPoints.Count - 1] - curPoints[curPoints.Count - 2]).magnitude;

    }

    public void Add2DCollider(Vector2 v1, Vector2 v2)
    {
        NewSegment(prefab, curCurve, v1, v2);
    }

    // A segment of a curve, also of HG_Draw's line.
    public static GameObject NewSegment(GameObject prefab, GameObject curve, Vector2 v1, Vector2 v2)
    {
        GameObject segment = Instantiate(prefab);
        segment.transform.SetParent(curve.transform);

        // The segment is centred between the two points. Vector2.Angle is unsigned, so the sign
        // comes from which end is higher. From (0,1) to (1,0) the angle is 135 and stays positive,
        // which lines the segment's x axis up with the stroke.
        segment.transform.position = v1 + (v2 - v1) * 0.5f;
        segment.transform.localScale = new Vector3(0.2f, 0.08f, 1);
        float angle = Vector2.Angle(v1 - v2, Vector2.right);
        segment.transform.Rotate(Vector3.forward, v1.y > v2.y ? angle : -angle);
        return segment;
    }
}
