/// <summary>
/// Slides the object along x by one unit per second and destroys it once x passes 1.
/// </summary>
[System.Serializable]
public class WischScript : UnityEngine.MonoBehaviour {
    public virtual void Update() {
        UnityEngine.Vector3 position = transform.position;
        position.x = transform.position.x + UnityEngine.Time.deltaTime;
        transform.position = position;
        if (transform.position.x > 1f) Destroy(gameObject);
    }
}
