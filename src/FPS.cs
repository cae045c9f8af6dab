/*
 * Shows the averaged frame rate in its GUIText, refreshed every updateInterval, and only when the
 * "testing" preference is nonzero or alwayson is set. Each frame adds timeScale / deltaTime, so
 * frames of 0.02 seconds at timeScale 1 display "50.00".
 */
using System;
using UnityEngine;

[Serializable]
public class FPS : MonoBehaviour
{
    public float updateInterval;
    private float accum;
    private int frames;
    private float timeleft;
    private DateTime startTime;
    public bool alwayson;
    public FPS() => updateInterval = 0.5f;
    public virtual void Start()
    {
        // Without a GUIText the script disables itself; otherwise it deactivates its object unless
        // testing or alwayson applies.
        if (!guiText)
            enabled = false;
        else if (PlayerPrefs.GetInt("testing", 0) == 0 && !alwayson)
            gameObject.SetActiveRecursively(false);
        else
        {
            timeleft = updateInterval;
            startTime = DateTime.Now;
        }
    }
    public virtual void Update()
    {
        timeleft -= Time.deltaTime;
        accum += Time.timeScale / Time.deltaTime;
        frames += 1;
        if (timeleft <= 0)
        {
            guiText.text = (accum / frames).ToString("f2");
            timeleft = updateInterval;
            accum = 0;
            frames = 0;
        }
    }
}
