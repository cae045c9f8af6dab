// Stand-in for Script_Thruster, a third-party thruster effect (not the real effect): it only keeps
// whether the thruster is firing. The intro looks it up by name.
using System.Collections;
using UnityEngine;

public class Script_Thruster : MonoBehaviour
{
    public bool isActive;

    public void startThruster() { isActive = true; }

    /// <summary>The flame dies down over one frame, then the thruster is off.</summary>
    public IEnumerator stopThruster()
    {
        yield return null;
        isActive = false;
    }
}
