/*
 * Decal left where the ball lands: on Start it shows a random sprite, optionally spins about the
 * vertical axis, and destroys itself after timeDestroy seconds.
 */
using UnityEngine;

public class Blot : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public Sprite[] blotSprites;
    public bool isRandomRotate = true;

    public float timeDestroy = 10;

    void Start()
    {
        spriteRenderer.sprite = blotSprites[Random.Range(0, blotSprites.Length)];

        if(isRandomRotate)
        {
            transform.Rotate(Vector3.up, Random.Range(0f, 360f));
        }

        Destroy(gameObject, timeDestroy);
    }

    public void ChangeColor(Color _clr)
    {
       spriteRenderer.color = _clr;
    }
}
