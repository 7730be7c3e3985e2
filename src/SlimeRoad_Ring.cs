using UnityEngine;

// A ring on a road part, shown after its reveal time; the ball passing through it takes it.
public class SlimeRoad_Ring : MonoBehaviour {

    public SlimeRoad_Ring_Type type;

    [Header ("Models")]
    // One model for each SlimeRoad_Ring_Type, in the enum's order.
    public GameObject[] models;

    [Header ("Take")]
    public float radius = 0.3f;
    public SlimeRoad_ParticleRingTake particleRingTake;
    public Color crystalColor;

    float revealTime;
    float breakTime = -1f;
    bool isDone;

    public void Init (SlimeRoad_Ring_Type _type, float _reveal) {
        type = _type;
        revealTime = Time.time + _reveal;

        for (int i = 0; i < models.Length; i++) {
            models[i].SetActive (false);
        }
    }

    void Update () {
        if (isDone || Time.time < revealTime) {
            return;
        }

        models[(int) type].SetActive (true);

        if ((SlimeRoad_Ball.Instance.transform.position - transform.position).magnitude <= radius) {
            Take ();
        } else if (breakTime >= 0 && Time.time >= breakTime) {
            isDone = true;
            Destroy (gameObject);
        }
    }

    void Take () {
        isDone = true;
        models[(int) type].SetActive (false);

        if (type == SlimeRoad_Ring_Type.Slime) {
            SlimeRoad_Controller.Instance.AddScore (1);
            particleRingTake.SetColor (SlimeRoad_ColorSettings.Instance.currentColorSettings.takeRing);
        } else {
            if (Pet.CustomCurrencyData.Instance)
                Pet.CustomCurrencyData.Instance.AddCustomCurrency (1);
            particleRingTake.SetColor (crystalColor);
        }

        for (int i = 0; i < particleRingTake.particleSystems.Length; i++) {
            particleRingTake.particleSystems[i].Play ();
        }
    }

    // A missed ring breaks after _delay; a taken one stays as it is.
    public void Break (float _delay) {
        if (!isDone) {
            breakTime = Time.time + _delay;
        }
    }
}
