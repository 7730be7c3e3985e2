/*
 * Controls the bouncing ball: each hit cancels its velocity, pushes it up, leaves a blot, and
 * reports deaths and wins to HelixGame. Update measures how far the ball has fallen since its last
 * bounce. Past flyDistanceStartRed the ball becomes immortal and fades toward red, and an immortal
 * hit smashes the ring it lands on. isImmortal is recomputed every frame, so a value set in the
 * Inspector does not last.
 */
using UnityEngine;

public class HelixBall : MonoBehaviour
{
    public static HelixBall Instance;

    public float forceUp;

    Rigidbody rb;

    /// <summary>
    /// Set by the first contact and cleared each FixedUpdate, so a ball touching several colliders
    /// in one physics step bounces only once.
    /// </summary>
    bool isWasCollideInThisFrame;

    public float oldY;
    public float flyDistance;

    public float flyDistanceStartRed;
    public float flyDistanceEndRed;

    [Header("Color")]
    public Color basicColor;
    Color curColor;
    public Gradient grad;
    MeshRenderer mr;

    [Header("Imorrtal")]
    public bool isImmortal;

    [Header("Effect")]
    public ParticleSystem particleHit;
    ParticleSystem.MainModule _main_particleHit;
    public TweenScale tweenScale;
    public GameObject blotPrefab;

    [Header("Particle Fly")]
    public ParticleSystem particleFly;
    ParticleSystem.MainModule _main_particleFly;


    public float pf_startSize;
    public float pf_endSize;

    HelixGame helixGame;

    float redProgress;

    [Header("Hit Vibrate")]
    public bool isNeedVibrateOnHit;

    Vector3 startPosition;

    [Header("Max Velocity")]
    public float maxVelocityMagnitude;
    /// <summary>
    /// Overwritten in Start from maxVelocityMagnitude.
    /// </summary>
    public float maxVelocitySQRMagnitude;

    [Header("Sound")]
    public AudioSource soundHit;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        mr = GetComponentInChildren<MeshRenderer>();

        _main_particleFly = particleFly.main;
        _main_particleHit = particleHit.main;

        helixGame = HelixGame.Instance;

        startPosition = transform.localPosition;

        // Squared so that FixedUpdate can compare against sqrMagnitude without a square root.
        maxVelocitySQRMagnitude = maxVelocityMagnitude * maxVelocityMagnitude;
    }

    public void Reset()
    {
        transform.localPosition = startPosition;
        rb.velocity = Vector3.zero;

        particleFly.Clear(true);
        particleHit.Clear(true);

        oldY = 0;
        flyDistance = 0;

        rb.isKinematic = false;
    }

    /// <summary>
    /// Builds a two-key gradient from the theme color at 0 to red at 1, which Update samples as the
    /// fall gets longer.
    /// </summary>
    public void SetBasicColor(Color _clr)
    {
        basicColor = _clr;

        grad = new Gradient();
        GradientColorKey[] gck = new GradientColorKey[2];
        gck[0].time = 0;
        gck[0].color = basicColor;
        gck[1].time = 1f;
        gck[1].color = Color.red;

        grad.colorKeys = gck;
    }

    void FixedUpdate()
    {
        isWasCollideInThisFrame = false;

        // Caps speed by rescaling the velocity to maxVelocityMagnitude while keeping its
        // direction.
        if (rb.velocity.sqrMagnitude >= maxVelocitySQRMagnitude)
        {
            rb.velocity = rb.velocity.normalized * maxVelocityMagnitude;
        }
    }

    private void OnCollisionEnter(Collision coll)
    {
        if (!helixGame.isStarted)
            return;

        if (!isWasCollideInThisFrame)
        {
            // Zeroing the velocity before the push makes every bounce start the same way, however
            // fast the ball fell.
            rb.velocity = Vector3.zero;
            rb.AddForce(Vector3.up * forceUp);

            isWasCollideInThisFrame = true;

            // Resetting the fall here ends immortality on the next Update. The checks below still
            // see isImmortal from the last frame, so the fall that led to this hit decides them.
            oldY = 0;
            flyDistance = 0;

            _main_particleHit.startColor = curColor;
            particleHit.transform.position = coll.contacts[0].point;
            particleHit.Play();

            tweenScale.ResetToBeginning();
            tweenScale.PlayForward();

            var helixPart = coll.collider.attachedRigidbody.GetComponent<HelixPart>();

            if(helixPart != null)
            {
                // The blot is parented to the part so it moves and falls with it; its height is
                // set to the top of the hit collider's bounds.
                GameObject blotObj = Instantiate(blotPrefab, helixPart.transform);
                Vector3 blotPos = transform.position;
                blotPos.y = coll.collider.bounds.center.y + coll.collider.bounds.extents.y;

                blotObj.transform.position = blotPos;
                blotObj.GetComponent<Blot>().ChangeColor(curColor);

                if (isNeedVibrateOnHit)
                {
                    Handheld.Vibrate();
                }

                // An immortal ball survives death parts; otherwise the ring is remembered so a
                // second chance can restore it.
                if (helixPart.isDeath)
                {
                    if (!isImmortal)
                    {
                        helixGame.loseBlock = helixPart.parentBlock;
                        GameOver(false);
                    }
                    
                }
                
                if(helixPart.parentBlock.isLast)
                {
                    GameOver(true);
                }
            }

            // An immortal hit smashes any ring but the last, after first turning it to the basic
            // color.
            if (isImmortal && helixPart != null)
            {
                if (!helixPart.parentBlock.isLast)
                {
                    helixPart.parentBlock.ChangeColor(basicColor);
                    helixPart.parentBlock.ThrowBlock(true);
                }
            }

            soundHit.Play();
        }



    }

    void Update()
    {
        // An oldY of 0 means there is no reference yet. oldY only follows the ball downward, so
        // flyDistance sums the drop below the lowest point since the last reset, and rising adds
        // nothing.
        if (oldY != 0)
        {
            if (transform.position.y < oldY)
            {
                flyDistance += oldY - transform.position.y;
                oldY = transform.position.y;
            }
        }
        else
        {
            oldY = transform.position.y;
        }

        if (flyDistance >= flyDistanceStartRed)
        {
            isImmortal = true;

            if (flyDistance >= flyDistanceEndRed)
            {
                ChangeColor(grad.Evaluate(1));
                _main_particleFly.startSizeMultiplier = pf_endSize;
            }
            else
            {
                // Example: with start 2, end 6 and flyDistance 4 this gives 0.5, so the ball is
                // half-red and the particle size sits halfway between pf_startSize and pf_endSize.
                redProgress = (flyDistance - flyDistanceStartRed) / (flyDistanceEndRed - flyDistanceStartRed);

                ChangeColor(grad.Evaluate(redProgress));
                _main_particleFly.startSizeMultiplier = Mathf.Lerp(pf_startSize, pf_endSize, redProgress);
            }
        }
        else
        {
            isImmortal = false;

            ChangeColor(basicColor);
            _main_particleFly.startSizeMultiplier = pf_startSize;
        }

    }

    void ChangeColor(Color _clr)
    {
        // Writes only when the color changes, since Update calls this every frame;
        // Renderer.material gives this renderer its own material copy.
        if (_clr != curColor)
        {
            curColor = _clr;

            mr.material.color = curColor;
            _main_particleFly.startColor = curColor;
        }
    }

    void GameOver(bool isWin)
    {
        // Making the body kinematic stops physics, so the ball stays in place while the end
        // windows show.
        rb.isKinematic = true;
        helixGame.GameOver(isWin);
    }

    public void SecondChanceWasActivated()
    {
        rb.isKinematic = false;
        // Restarts physics with a small upward velocity and a fresh fall, so the ball does not
        // come back immortal.
        rb.velocity = Vector3.up;

        oldY = 0;
        flyDistance = 0;
    }

}
