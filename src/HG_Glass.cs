/*
 * The glass that water must fill. It is placed or hidden for each level, polls its check points
 * against water drops at a fixed interval, and ends the game if it leaves the border box.
 * ResetGlass arms the checks and freezes the body, and SetEnablePhysics later lets it fall.
 * CheckFill reports success to HG_Controller and then stops the checks.
 */
using UnityEngine;

public class HG_Glass : MonoBehaviour {

    public Rigidbody2D rb;
    public CompositeCollider2D coll;

    [Header("Glass Enabled")]
    public bool isGlassEnabled;

    [Header("Glass Filled")]
    public bool isGlassFilled;

    [Header("Check")]
    public bool isCheck;
    private float timerCheck;
    public Transform[] checkPoints;
    public float timeCheck = 0.5f;
    private Vector3[] checkVectors;

    [Header("Sprite")]
    public SpriteRenderer spriteRendererSkin;
    public Sprite[] skins;

    [Header("Border")]
    public Vector2 border;

    public void SetSkin(int _index)
    {
        // An index at or past the skin count falls back to skin 0, and that fallback is what gets
        // saved.
        if (_index >= skins.Length)
        {
            _index = 0;
            Debug.LogError("_index >= spritesGlass.Length");
        }
        spriteRendererSkin.sprite = skins[_index];

        PlayerPrefs.SetInt("HG_Glass_Skin", _index);
    }

    void Start()
    {
        // This buffer must exist before GetCheckVectors runs, and every call refills and returns
        // the same array.
        checkVectors = new Vector3[checkPoints.Length];

        SetSkin(PlayerPrefs.GetInt("HG_Glass_Skin",0));
    }

    public void ResetGlass(Transform _tr)
    {
        isCheck = true;
        timerCheck = timeCheck;
        isGlassFilled = false;

        rb.velocity = Vector2.zero;
        rb.angularVelocity = 0;

        SetEnablePhysics(false);
        // Physics is turned off whether or not a transform is given. A null transform hides the
        // glass 100 units up.
        isGlassEnabled = _tr != null;

        if (isGlassEnabled)
        {
            transform.position = _tr.position;
            transform.rotation = _tr.rotation;
        }
        else
            transform.position = Vector3.up * 100;

    }

    public Vector3[] GetCheckVectors()
    {
        for (int i = 0; i < checkPoints.Length; i++)
        {
            checkVectors[i] = checkPoints[i].position;
        }
        return checkVectors;
    }

    void Update()
    {

        if (isGlassEnabled)
        {
            if (isCheck)
            {
                timerCheck -= Time.deltaTime;
                if (timerCheck <= 0)
                {
                    CheckFill();
                    timerCheck = timeCheck;
                }
            }

            // The box is centred on the world origin with half-size border. For example, with
            // border.x 8 an x of 8 or -8 already counts as outside and calls GameOver(false).
            if (Mathf.Abs(transform.position.x) >= border.x || Mathf.Abs(transform.position.y) >= border.y)
            {
                HG_Controller.Instance.GameOver(false);
                return;
            }
        }
    }

    void CheckFill()
    {
        if (HG_WaterController.Instance.CheckGlassFill(GetCheckVectors()))
        {
            isGlassFilled = true;
            isCheck = false;
            HG_Controller.Instance.GlassFilled();
        }
    }

    public void SetEnablePhysics(bool _enable)
    {
        if (_enable)
        {
            // Enabling has no effect on a hidden glass, which stays static.
            if (isGlassEnabled)
                GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        }
        else
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
    }
}
