// Stand-in for NGUI's UIScrollView and UICenterOnChild, without a clipping panel: the view's start position is its
// rest ("reset") position, and centring moves the view sideways (NGUI's default horizontal movement) so that a child
// sits where the view's centre was at start.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;

    Vector3 mHome;
    bool mHomeSet;

    void Awake() { mHome = transform.localPosition; mHomeSet = true; }

    // The world point that the view's centre stays at while its content moves.
    internal Vector3 viewCenter
    {
        get
        {
            if (!mHomeSet) Awake();
            return transform.parent != null ? transform.parent.TransformPoint(mHome) : mHome;
        }
    }

    public void ResetPosition()
    {
        if (!mHomeSet) Awake();
        transform.localPosition = mHome;
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public void CenterOn(Transform target)
    {
        UIScrollView view = null;
        for (Transform t = transform; t != null && view == null; t = t.parent) view = t.GetComponent<UIScrollView>();
        if (target == null || view == null) return;
        Transform viewTrans = view.transform;
        Vector3 offset = viewTrans.InverseTransformPoint(target.position) - viewTrans.InverseTransformPoint(view.viewCenter);
        viewTrans.localPosition -= new Vector3(offset.x, 0f, 0f);
    }
}
