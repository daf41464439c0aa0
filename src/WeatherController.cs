/*
 * Turns on one randomly chosen weather effect from particles and turns off the rest. When
 * SingleGame exists, it picks again on some wave changes. SetFore points the active effect along
 * the wind's sign and sets the force strength to the wind's magnitude.
 */
using UnityEngine;

public class WeatherController : MonoBehaviour {
    public static WeatherController Instance;
    [SerializeField] GameObject[] particles;
    int current;
    ParticleSystem currentParticle;
    int WaveChangeRange = 8;

    private void Awake() {
        Instance = this;
        currentParticle = MakeRandomParticles();
        currentParticle.gameObject.SetActive(true);
        if (SingleGame.Instance != null) SingleGame.Instance.OnWaveChanged += RunRandomParticle;
    }

    void RunRandomParticle(int wave) {
        // Picks again when (wave + 2) is a multiple of 8, for example on waves 6, 14 and 22.
        if ((wave + 2) % WaveChangeRange == 0) {
            currentParticle = MakeRandomParticles();
        }
    }

    ParticleSystem MakeRandomParticles() {
        current = Random.Range(0, particles.Length);
        for (int i = 0; i < particles.Length; i++) {
            if (i == current) {
                particles[i].SetActive(true);
            }
            else {
                particles[i].SetActive(false);
            }
        }
        return particles[current].GetComponent<ParticleSystem>();
    }

    public void SetFore(float xForce) {
        // Unity's GetComponentInChildren also checks the object itself, so child can be
        // currentParticle.
        ParticleSystem child = currentParticle.GetComponentInChildren<ParticleSystem>();
        if (child != null) {
            SetVelocityParticle(xForce, child);
        }
        SetVelocityParticle(xForce, currentParticle);
    }

    static void SetVelocityParticle(float xForce, ParticleSystem ps) {
        ParticleSystem.ForceOverLifetimeModule velocityOverLifetime = ps.forceOverLifetime;
        AnimationCurve curve = new AnimationCurve();
        curve.AddKey(0f, 0.1f);
        curve.AddKey(.75f, 1f);
        int x = 0;
        // A negative force turns the system 180 degrees around y so that its force points the
        // other way; the multiplier keeps the magnitude, for example -3 gives 3.
        if (xForce < 0) {
            x = 180;
        }
        Vector3 rt = ps.transform.rotation.eulerAngles;
        rt.y = x;
        ps.transform.localRotation = Quaternion.Euler(rt.x, rt.y, rt.z);
        velocityOverLifetime.xMultiplier = Mathf.Abs(xForce);
    }
}
