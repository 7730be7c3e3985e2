using UnityEngine;
using System.Collections.Generic;

// The player's line in the glass game: one line a try, drawn with a finger as segments of a
// prefab, as HG_HintsDrawer draws its curves. Lifting the finger hands the line to HG_Controller.
public class HG_Draw : MonoBehaviour {

    public static HG_Draw Instance;

    public bool isDrawEnabled;

    [Header("Settings")]
    public float distance = 0.2f;

    [Header("Prefab")]
    public GameObject prefab;

    [Header("Color")]
    public Color lineColor = Color.black;

    [Header("Info")]
    public GameObject curCurve;
    public List<Vector2> curPoints = new List<Vector2>();

    private Vector2 mouse;

    void Awake()
    {
        Instance = this;
    }

    public void DrawSetEnable(bool _isEnable)
    {
        isDrawEnabled = _isEnable;
    }

    // Removes the last try's line.
    public void ClearLine()
    {
        if (curCurve != null)
            Destroy(curCurve);
        curCurve = null;
        curPoints.Clear();
    }

    void Update()
    {
        if (!isDrawEnabled)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            ClearLine();
            curCurve = new GameObject("_line");
        }

        if (curCurve == null)
            return;

        if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
        {
            // The same screen-to-world mapping as HG_HintsDrawer: half-height 5 at the origin.
            mouse = Input.mousePosition;
            mouse.x = (mouse.x / Screen.width - 0.5f) * ((float)Screen.width / Screen.height) * 10;
            mouse.y = (mouse.y / Screen.height - 0.5f) * 10;
            TryAddNewPoint(mouse);
        }

        if (Input.GetMouseButtonUp(0))
        {
            // A tap (a button's click, say) leaves no segment and is no try.
            if (curPoints.Count < 2)
            {
                ClearLine();
                return;
            }

            isDrawEnabled = false;
            HG_Controller.Instance.LineDrawn();
        }
    }

    void TryAddNewPoint(Vector2 _vec)
    {
        if (curPoints.Count > 0)
        {
            if ((curPoints[curPoints.Count - 1] - _vec).magnitude < distance)
                return;

            AddSegment(curPoints[curPoints.Count - 1], _vec);
        }
        curPoints.Add(_vec);
    }

    void AddSegment(Vector2 v1, Vector2 v2)
    {
        HG_Mel mel = HG_HintsDrawer.NewSegment(prefab, curCurve, v1, v2).GetComponent<HG_Mel>();
        if (mel != null)
            mel.Init(lineColor);
    }
}
