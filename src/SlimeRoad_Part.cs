using UnityEngine;

// One piece of the road: the ball rides it for 1 / partSpeedProgress seconds over partLength units.
public class SlimeRoad_Part : MonoBehaviour {

    public SlimeRoad_Part_Type type;
    public bool isStartJump;
    public bool isNeedDestroy;

    [Header ("Move")]
    public float partSpeedProgress;
    public float partLength;

    [Header ("Mesh")]
    public MeshFilter mf;
    public MeshCollider mc;
    public MeshRenderer mr;

    [Header ("Ring")]
    public SlimeRoad_Ring ring;

    public void SetRing (SlimeRoad_Ring _ring, SlimeRoad_Ring_Type _type, float _reveal) {
        ring = _ring;

        // The ring prefab's own position is its place on the part.
        Vector3 _offset = ring.transform.position;
        ring.transform.SetParent (transform);
        ring.transform.localPosition = _offset;
        ring.transform.localRotation = Quaternion.identity;

        ring.Init (_type, _reveal);
    }

    public void BreakRing (float _delay) {
        if (ring != null) {
            ring.Break (_delay);
        }
    }

    // The ball has entered this part: the controller's state follows the part's type.
    public void StartPart () {
        SlimeRoad_Controller _controller = SlimeRoad_Controller.Instance;

        switch (type) {
            case SlimeRoad_Part_Type.Fly:
                if (_controller.state != SlimeRoad_Controller_State.S3_Fly) {
                    _controller.state = SlimeRoad_Controller_State.S3_Fly;
                    SlimeRoad_Ball.Instance.ParticleFlySetActive (true);
                }
                break;
            case SlimeRoad_Part_Type.EndFly:
                _controller.state = SlimeRoad_Controller_State.S4_EndFly;
                break;
            case SlimeRoad_Part_Type.StartJump:
                _controller.state = SlimeRoad_Controller_State.S1_Jumping;
                break;
        }
    }

    // The ball has left this part.
    public void EndPart () {
        // A short grace before an untaken ring breaks, since the ball trails its target.
        BreakRing (0.3f);

        if (isNeedDestroy) {
            SlimeRoad_RoadGenerator.Instance.AddPartInDestroyList (this);
        }
    }
}
