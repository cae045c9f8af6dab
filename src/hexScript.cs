/// <summary>
/// Colours a hex field tile according to its tag when it starts, and for some tags animates or
/// removes it. Start gives the tile its own material copy and picks a colour. For some tags it also
/// hides the renderer or disables the box collider, and for cursor, waypoint and error tiles it
/// sets a self-destruct timer. Update counts that timer down and cycles textures for build and
/// cursor tiles.
/// </summary>
[System.Serializable]
public class hexScript : UnityEngine.MonoBehaviour {
    public UnityEngine.Texture[] textures;
    public UnityEngine.Texture weaponTexture;
    public float[] textureTime;
    public UnityEngine.Material material;
    public UnityEngine.Color color;
    public UnityEngine.Color baseColor;
    public UnityEngine.Color buildColor;
    public UnityEngine.Color errorColor;
    public UnityEngine.Color cursorColor;
    public UnityEngine.Color obstacleColor;
    public UnityEngine.Color enemyDestinationColor;
    public UnityEngine.Color unitDestinationColor;
    public UnityEngine.Color weaponRangeColor;
    private bool animate;
    private bool autodestruct;
    private float autodestructTime;
    private int textureIndex;
    private float textureTimer;
    public virtual void Start() {
        UnityEngine.BoxCollider boxCollider = null;
        // A fresh copy of the material, so colour and texture changes stay on this tile only.
        renderer.material = new UnityEngine.Material(material);
        renderer.material.SetColor("_Color", color);
        if (tag.Equals("BaseField")) {
            renderer.material.SetColor("_Color", baseColor);
            renderer.enabled = false;
        } else if (tag.Equals("BuildField")) {
            renderer.material.SetColor("_Color", buildColor);
            animate = true;
        } else {
            // Enemy tiles keep the general colour set above and never animate or self-destruct.
            if (tag.Equals("EnemyField")) return;
            if (tag.Equals("WeaponRangeField")) {
                renderer.material.SetColor("_Color", weaponRangeColor);
                renderer.material.mainTexture = weaponTexture;
                boxCollider = (UnityEngine.BoxCollider)gameObject.GetComponent(typeof(UnityEngine.BoxCollider));
                if (boxCollider) boxCollider.enabled = false;
            } else if (tag.Equals("UnitSelectionField")) {
                renderer.material.SetColor("_Color", buildColor);
                renderer.material.mainTexture = weaponTexture;
                boxCollider = (UnityEngine.BoxCollider)gameObject.GetComponent(typeof(UnityEngine.BoxCollider));
                if (boxCollider) boxCollider.enabled = false;
            } else if (tag.Equals("ObstacleField")) {
                renderer.material.SetColor("_Color", obstacleColor);
                renderer.enabled = false;
            } else if (tag.Equals("EnemyDestinationField")) renderer.material.SetColor("_Color", enemyDestinationColor); else if (tag.Equals("UnitDestinationField")) {
                renderer.material.SetColor("_Color", unitDestinationColor);
                boxCollider = (UnityEngine.BoxCollider)gameObject.GetComponent(typeof(UnityEngine.BoxCollider));
                if (boxCollider) boxCollider.enabled = false;
            } else if (tag.Equals("CursorField")) {
                renderer.material.SetColor("_Color", cursorColor);
                animate = true;
                autodestruct = true;
                autodestructTime = 0.2f;
            } else if (tag.Equals("WaypointField")) {
                renderer.material.SetColor("_Color", enemyDestinationColor);
                autodestruct = true;
                autodestructTime = 0.4f;
            } else if (tag.Equals("ErrorField")) {
                renderer.material.SetColor("_Color", errorColor);
                autodestruct = true;
                autodestructTime = 0.3f;
            }
        }
    }
    /// <summary>
    /// textureTime[i] is how long slot i lasts before switching to the next, so textureTime needs
    /// at least as many entries as textures. With three textures the index runs 0, 1, 2, 0. The
    /// first switch, after textureTime[0], shows textures[1], because Start never sets textures[0].
    /// The timer resets to zero, so any overshoot is dropped.
    /// </summary>
    public virtual void Update() {
        if (autodestruct) {
            autodestructTime -= UnityEngine.Time.deltaTime;
            if (autodestructTime <= 0) DestroyObject(gameObject);
        }
        if (!animate) return;
        textureTimer += UnityEngine.Time.deltaTime;
        if (textureTimer > textureTime[textureIndex]) {
            textureTimer = 0;
            textureIndex++;
            if (textureIndex >= textures.Length) textureIndex = 0;
            renderer.material.mainTexture = textures[textureIndex];
        }
    }
}
