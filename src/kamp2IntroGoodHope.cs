/// <summary>
/// After waitUntil seconds, flies the object toward flyTo, accelerating up to maxV and braking so
/// it stops at the target. On arrival it switches on its tractor beams and hides the shield, once.
/// </summary>
[System.Serializable]
public class kamp2IntroGoodHope : UnityEngine.MonoBehaviour {
    public float waitUntil;
    public UnityEngine.GameObject flyTo;
    private float acceleration;
    private float velocity;
    private float maxV;
    private float timeGone;
    public UnityEngine.GameObject[] traktorstrahler;
    private bool traktorActivated;
    public UnityEngine.GameObject shield;
    public kamp2IntroGoodHope() {
        acceleration = 10f;
        maxV = 100f;
    }
    public virtual void activateTraktor() {
        if (traktorActivated) return;
        traktorActivated = true;
        for (int i = 0; i < traktorstrahler.Length; i++) traktorstrahler[i].SetActiveRecursively(true);
        shield.SetActiveRecursively(false);
    }
    public virtual void Update() {
        timeGone += UnityEngine.Time.deltaTime;
        if (timeGone < waitUntil) return;
        UnityEngine.Vector3 toTarget = flyTo.transform.position - transform.position;
        // Distance needed to stop at the current speed: at full speed 100 with acceleration 10 it
        // is 100*100/20 = 500 units.
        float brakingDistance = velocity * velocity / (2f * acceleration);
        if (toTarget.magnitude <= 0.1f) activateTraktor(); else {
            // Once the tractor is active the ship stops moving, even if flyTo moves away.
            if (traktorActivated) return;
            if (toTarget.magnitude <= brakingDistance) {
                velocity -= acceleration * UnityEngine.Time.deltaTime;
                if (velocity < 0) velocity = 0;
            } else if (velocity < maxV) velocity += acceleration * UnityEngine.Time.deltaTime;
            toTarget.Normalize();
            transform.position = transform.position + toTarget * velocity * UnityEngine.Time.deltaTime;
        }
    }
}
