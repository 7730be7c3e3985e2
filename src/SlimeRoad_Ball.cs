/*
 * Drives the player ball along road parts handed out by SlimeRoad_Controller. A target transform
 * is parented to the current part and pushed along its local z each frame. The ball and the camera
 * ease toward that target and a point behind it. When part progress reaches 1 the ball asks the
 * controller for the next part, except on jump parts, which start a super-jump scale tween and
 * leave the part switch to TweenSuperJumpEnd. Init pulls the first three parts and snaps the
 * camera, and each landing drops a blot, plays hit particles and vibrates.
 */
using UnityEngine;
using System.Collections.Generic;

public class SlimeRoad_Ball : MonoBehaviour {

    /// <summary>
    /// Set in Awake, so the last ball to wake is the one other scripts reach.
    /// </summary>
    public static SlimeRoad_Ball Instance;

    /// <summary>
    /// The point the ball chases; its local z on the current part is how far along that part it is.
    /// </summary>
    public Transform targetPosition;
    /// <summary>
    /// Scratch transform for placing the camera target on the part's centreline.
    /// </summary>
    public Transform targetPosition2;
    public float followSpeed;
    SlimeRoad_Controller_State state { get { return slimeRoad_Controller.state; } }

    [Header ("Jump")]
    public AnimationCurve jumpCurve;
    public float jumpHeight;
    /// <summary>
    /// Position on jumpCurve; reaching 1 counts as a landing.
    /// </summary>
    public float jumpProgress;

    public TweenScale tweenScale;
    public TweenScale tweenScaleSuperJump;
    public TweenScale tweenScaleSuperJump_Reverse;

    [Header ("Vibration")]
    public int timeVibrationMS;

    [Header ("CurPart")]
    public SlimeRoad_Part curPart;
    /// <summary>
    /// Grows by partSpeedProgress per second; 1 means the part is finished. It is set to -100
    /// during a super jump so the switch in Update cannot fire again until NextPart resets it.
    /// </summary>
    public float curPartProgress;

    [Header ("Camera")]
    public Camera ballCamera;
    public Transform ballCameraTargetPosition;
    public Vector3 cameraPos;
    Vector3 tempVec;
    public Vector3 cameraFollowSpeeds;

    [Header ("Particles")]
    [HideInInspector]
    public bool isParticleFly;
    public ParticleSystem particleHit;
    [HideInInspector]
    public ParticleSystem.MainModule _main_particleHit;

    [Header ("Ball")]
    public MeshRenderer mr;

    [Header ("Blot")]
    public GameObject blotPrefab;
    Transform blotsParent;
    RaycastHit hit;
    Ray ray;
    List<GameObject> blots = new List<GameObject> ();
    public LayerMask raycastLayerMask;

    [Header ("Move")]
    public float maxMoveX = 1f;
    [Header ("Jump In Target")]
    public Vector3 jit_vec;
     /// <summary>
     /// Jump-in-target velocity, copied from jit_vec in Init and pulled down by one unit per second
     /// each second.
     /// </summary>
     Vector3 jit_vec_copy;

    [Header ("Models")]
    public Transform modelsParent;
    public GameObject[] models;

    SlimeRoad_Controller slimeRoad_Controller;

    void Awake () {
        Instance = this;
        _main_particleHit = particleHit.main;

    }

    void Start () {
        slimeRoad_Controller = SlimeRoad_Controller.Instance;
        ChangeModel (PlayerPrefs.GetInt ("SlimeRoad_Ball_LastModel", 0));
    }

    /// <summary>
    /// A null part unparents the target so it keeps its world place, and a null curPart stops all
    /// part movement in UpdateMove.
    /// </summary>
    public void NextPart (SlimeRoad_Part _part) {
        if (_part == null) {
            targetPosition.SetParent (null);
            curPart = null;

            return;
        }

        // Leaving an EndFly part forces a landing on the next jumping frame, unless the new part
        // resets jumpProgress through isStartJump.
        if (curPart != null && curPart.type == SlimeRoad_Part_Type.EndFly) {
            jumpProgress = 1;
        }

        curPart = _part;

        curPart.StartPart ();

        // SetParent keeps the world position, so the local z is the target's offset from the new
        // part's origin.
        targetPosition.SetParent (curPart.transform);

        curPartProgress = 0;

        // An offset within one unit of the origin snaps to 0; for example z 0.6 becomes 0 while z
        // 1.5 is kept.
        if (targetPosition.localPosition.z >= -1f && targetPosition.localPosition.z <= 1f) {
            targetPosition.localPosition = new Vector3 (targetPosition.localPosition.x, targetPosition.localPosition.y, 0);
        }

        if (curPart.isStartJump) {
            jumpProgress = 0f;
        }
    }

    void Update () {
        if (state == SlimeRoad_Controller_State.S0_GetReady || state == SlimeRoad_Controller_State.S6_End) {
            return;
        }

        UpdateMove ();
        UpdateCamera ();

        if (curPartProgress >= 1) {
            if (curPart != null) {
                // The part is not ended here; zeroing its speed freezes the target until
                // TweenSuperJumpEnd ends the part and fetches the next one.
                if (curPart.type == SlimeRoad_Part_Type.JumpToFly || curPart.type == SlimeRoad_Part_Type.JumpToTarget) {
                    curPart.partSpeedProgress = 0;
                    curPartProgress = -100f;

                    tweenScale.enabled = false;

                    tweenScaleSuperJump.ResetToBeginning ();
                    tweenScaleSuperJump.Play ();
                    return;
                } else {
                    curPart.EndPart ();
                }
            }

            NextPart (SlimeRoad_Controller.Instance.BallNeedNextPart (curPart));
        }

        if (isParticleFly) {
        }
    }

    void UpdateCamera () {

        if (curPart != null) {
            // Parenting to the part and zeroing local x and y puts targetPosition2 on the part's
            // centreline at the ball's depth. The camera target then goes 0.7 units behind it
            // along the part's forward and cameraPos.y above it.
            targetPosition2.SetParent (targetPosition.parent);
            targetPosition2.position = targetPosition.position;
            targetPosition2.transform.localPosition = new Vector3 (0f, 0f, targetPosition2.transform.localPosition.z);
            targetPosition2.rotation = curPart.transform.rotation;
            ballCameraTargetPosition.position = new Vector3 ((targetPosition2.transform.position - targetPosition2.transform.forward * 0.7f).x, targetPosition2.transform.position.y + cameraPos.y, (targetPosition2.transform.position - targetPosition2.transform.forward * 0.7f).z);
            ballCameraTargetPosition.transform.LookAt (targetPosition2.position);

            targetPosition2.SetParent (null);

        } else {

        }

        ballCamera.transform.rotation = Quaternion.Lerp (ballCamera.transform.rotation, ballCameraTargetPosition.rotation, 1f * Time.deltaTime);

        // Pitch is held at 17 degrees whatever the eased rotation gives.
        ballCamera.transform.rotation = Quaternion.Euler (17f, ballCamera.transform.rotation.eulerAngles.y, ballCamera.transform.rotation.eulerAngles.z);

        // Each axis closes a share of the gap each frame; a gap of 2 with speed 5 and deltaTime
        // 0.02 moves 0.2.
        tempVec.x = (ballCameraTargetPosition.position.x - ballCamera.transform.position.x) * Time.deltaTime * cameraFollowSpeeds.x;
        tempVec.y = (ballCameraTargetPosition.position.y - ballCamera.transform.position.y) * Time.deltaTime * cameraFollowSpeeds.y;
        tempVec.z = (ballCameraTargetPosition.position.z - ballCamera.transform.position.z) * Time.deltaTime * cameraFollowSpeeds.z;

        ballCamera.transform.position += (tempVec);
    }

    void UpdateMove () {
        // Flight into the target: the velocity moves the target and gravity bends it, the ball
        // follows, and part logic is skipped.
        if (state == SlimeRoad_Controller_State.S5_JumpInTarget) {

            
            targetPosition.position+=jit_vec_copy*Time.deltaTime;

            jit_vec_copy += Vector3.down * Time.deltaTime;

            transform.position += (targetPosition.position - transform.position) * followSpeed * Time.deltaTime;
            return;
        }

        if (curPart != null) {
            // With partSpeedProgress 0.5 a part takes two seconds.
            curPartProgress += Time.deltaTime * curPart.partSpeedProgress;
            if (state == SlimeRoad_Controller_State.S1_Jumping) {
                if (curPart.type != SlimeRoad_Part_Type.StartJump) {
                    if (curPart.type == SlimeRoad_Part_Type.Basic) {
                        // Basic parts hop 2.5 times a second, with x following steering
                        // (currentRotationValue times maxMoveX) and height from jumpCurve times
                        // jumpHeight.
                        jumpProgress += Time.deltaTime * 2.5f;

                        targetPosition.localPosition = new Vector3 (slimeRoad_Controller.currentRotationValue * maxMoveX, jumpCurve.Evaluate (jumpProgress) * jumpHeight, targetPosition.localPosition.z);

                    } else {
                        // Other parts hop 1.8 times a second and keep x unchanged.
                        jumpProgress += Time.deltaTime * 1.8f;
                        targetPosition.localPosition = new Vector3 (targetPosition.localPosition.x, jumpCurve.Evaluate (jumpProgress) * jumpHeight, targetPosition.localPosition.z);

                    }
                } else {
                    // On a start jump the target sinks 3 units a second while more than 0.15 above
                    // the part, with jumpProgress held at 0. Once low enough the part turns Basic
                    // so later frames hop.
                    if (curPart.transform.position.y + 0.15f < targetPosition.position.y) {
                        targetPosition.localPosition = new Vector3 (slimeRoad_Controller.currentRotationValue * maxMoveX, targetPosition.localPosition.y, targetPosition.localPosition.z);
                        targetPosition.localPosition += Vector3.down * Time.deltaTime * 3f;
                        jumpProgress = 0f;
                    } else {
                        curPart.type = SlimeRoad_Part_Type.Basic;
                        ParticleFlySetActive (false);
                    }
                }

                if (jumpProgress >= 1) {
                    jumpProgress = 0;

                    // The squash tween is skipped while the super-jump tween runs.
                    if (!tweenScaleSuperJump.enabled) {
                        tweenScale.ResetToBeginning ();
                        tweenScale.Play ();
                    }

                    InstantiateBlot ();

                    particleHit.transform.position = transform.position + Vector3.down * 0.1f;
                    particleHit.Play ();

                    ParticleFlySetActive (false);

                    Vibration.Vibrate (timeVibrationMS);
                }
            }

            targetPosition.rotation = curPart.transform.rotation;

            // The models ease toward the part's rotation at rate 3 while the target snaps to it.
            modelsParent.transform.rotation = Quaternion.Lerp (modelsParent.transform.rotation, targetPosition.transform.rotation, 3 * Time.deltaTime);

            if (state == SlimeRoad_Controller_State.S3_Fly) {
                targetPosition.localPosition = new Vector3 (slimeRoad_Controller.currentRotationValue * maxMoveX, targetPosition.localPosition.y, targetPosition.localPosition.z);

                // In flight the target rises 3 units a second until it is 0.15 above the part's
                // origin.
                if(curPart.transform.position.y + 0.15f >  targetPosition.position.y)
                {
                    targetPosition.localPosition += Vector3.up * Time.deltaTime * 3f;
                }
            }

            // Speed times length per second covers the part while curPartProgress goes 0 to 1;
            // speed 0.5 and length 10 move 5 units a second for two seconds.
            targetPosition.localPosition += Vector3.forward * Time.deltaTime * curPart.partSpeedProgress * curPart.partLength;
        }

        transform.position += (targetPosition.position - transform.position) * followSpeed * Time.deltaTime;
    }

    /// <summary>
    /// Puts both the target and the ball at the world origin.
    /// </summary>
    public void PreInit () {
        targetPosition.position = Vector3.zero;
        transform.position = targetPosition.position;
    }

    public void Init () {
        // The first two parts are flagged isNeedDestroy as the ball passes them.
        NextPart (SlimeRoad_Controller.Instance.BallNeedNextPart (null));
        curPart.isNeedDestroy = true;
        NextPart (SlimeRoad_Controller.Instance.BallNeedNextPart (curPart));
        curPart.isNeedDestroy = true;
        NextPart (SlimeRoad_Controller.Instance.BallNeedNextPart (curPart));

        // Same placement as UpdateCamera, but height comes from the part and roll from the part's
        // z rotation, and the camera snaps instead of easing.
        targetPosition2.SetParent (targetPosition.parent);
        targetPosition2.position = targetPosition.position;
        targetPosition2.transform.localPosition = new Vector3 (0f, 0f, targetPosition2.transform.localPosition.z);
        targetPosition2.rotation = curPart.transform.rotation;
        ballCameraTargetPosition.position = new Vector3 ((targetPosition2.position - targetPosition2.transform.forward * 0.7f).x, curPart.transform.position.y + cameraPos.y, (targetPosition2.position - targetPosition2.transform.forward * 0.7f).z);
        ballCameraTargetPosition.transform.LookAt (targetPosition2.position);
        ballCameraTargetPosition.transform.rotation = Quaternion.Euler (ballCameraTargetPosition.rotation.eulerAngles.x, ballCameraTargetPosition.rotation.eulerAngles.y, curPart.transform.rotation.eulerAngles.z);

        ballCamera.transform.position = ballCameraTargetPosition.position;
        ballCamera.transform.rotation = ballCameraTargetPosition.rotation;
        // The 17 degree pitch that UpdateCamera holds.
        ballCamera.transform.rotation = Quaternion.Euler (17f, ballCamera.transform.rotation.eulerAngles.y, ballCamera.transform.rotation.eulerAngles.z);

        targetPosition2.SetParent (null);

        DestroyBlots ();

        particleHit.Clear (true);

        ModelSetActive (true);

        jit_vec_copy=jit_vec;
    }

    /// <summary>
    /// Needs a current part, since it ends it before asking for the next one.
    /// </summary>
    public void TweenSuperJumpEnd () {
        tweenScaleSuperJump_Reverse.ResetToBeginning ();
        tweenScaleSuperJump_Reverse.Play ();

        curPart.EndPart ();

        NextPart (SlimeRoad_Controller.Instance.BallNeedNextPart (curPart));
    }

    public void ParticleFlySetActive (bool _active) {
        isParticleFly = _active;

        if (_active) {
            // Only activation tells the fly particles whether the ball is in jump-in-target.
            SlimeRoad_ParticleFly.Instance.ParticleFlySetActive (_active, state == SlimeRoad_Controller_State.S5_JumpInTarget);
        } else {
            SlimeRoad_ParticleFly.Instance.ParticleFlySetActive (_active, false);
        }
    }

    #region Model

    /// <summary>
    /// Every model is hidden first. An index past the end shows model 0 without saving; a valid
    /// index is saved for the next Start.
    /// </summary>
    public void ChangeModel (int _index) {
        for (int a = 0; a < models.Length; a++) {
            models[a].SetActive (false);
        }

        if (_index >= models.Length) {
            Debug.LogError ("_index >= models.Length");
            models[0].SetActive (true);
            return;
        }

        models[_index].SetActive (true);

        PlayerPrefs.SetInt ("SlimeRoad_Ball_LastModel", _index);
    }

    public void ModelSetActive (bool _active) {
        modelsParent.gameObject.SetActive (_active);
    }
    #endregion

    public void SetColor (Color _clr) {
        // Writes the shared material, so every renderer using it changes too, and later blots copy
        // this colour.
        mr.sharedMaterial.color = _clr;

        // The module struct cached in Awake writes through to particleHit.
        _main_particleHit.startColor = _clr;
    }

    public void InstantiateBlot () {
        if (blotsParent == null) {
            blotsParent = new GameObject ().transform;
            blotsParent.gameObject.name = "BlotsParent";
        }
        // The ray starts one unit above the target and reaches two, so only surfaces within one
        // unit of it get a blot.
        ray = new Ray (targetPosition.position + Vector3.up, Vector3.down);
        if (Physics.Raycast (ray, out hit, 2f, (int) raycastLayerMask)) {
            GameObject go = Instantiate (blotPrefab, blotsParent);
            // Lifted slightly off the surface and faced along the normal to sit flat on it.
            go.transform.position = hit.point + Vector3.up * 0.005f;

            go.transform.LookAt (go.transform.position + hit.normal.normalized);

            go.transform.localScale = Vector3.one * 0.2f;

            go.GetComponent<Blot> ().ChangeColor (mr.sharedMaterial.color);
            go.GetComponent<Blot> ().timeDestroy = 3;

            blots.Add (go);
        }
    }

    public void DestroyBlots () {
        // Only blots spawned by this ball are tracked and destroyed.
        for (int i = 0; i < blots.Count; i++) {
            Destroy (blots[i]);
        }

        blots.Clear ();
    }
}
