using UnityEngine;

// One part of a ring, made by MeshGenerator: recoloured, thrown off the tower, or made harmless
// when a second chance resumes the round.
public class HelixPart : MonoBehaviour
{
    public HelixBlock parentBlock;
    public bool isDeath;

    MeshRenderer mr;
    Rigidbody rb;
    Collider coll;

    void Awake()
    {
        mr = GetComponent<MeshRenderer>();
        rb = GetComponent<Rigidbody>();
        coll = GetComponent<Collider>();
    }

    public void ChangeColor(Color _clr)
    {
        mr.material.color = _clr;
    }

    public void ThrowPart(bool isImmortalDestroy)
    {
        // The part no longer collides and flies off outwards (its forward), faster when smashed.
        coll.enabled = false;
        rb.isKinematic = false;

        MeshGenerator mg = MeshGenerator.Instance;
        float k = isImmortalDestroy ? mg.immortalThrowMultiplier : 1f;
        rb.velocity = (transform.forward * mg.throwSpeed + Vector3.up * mg.throwUpSpeed) * k;
    }

    public void SecondChanceWasActivated()
    {
        // The death part that ended the round becomes a basic part, so the ball can bounce on.
        if (isDeath)
        {
            isDeath = false;
            mr.sharedMaterial = BlockGenerator.Instance.typePart_Properties[(int)TypePart.Basic].material;
        }
    }
}
