/*
 * Holds the shared pause, win, zoom, difficulty and level state that other scripts fetch from the
 * main camera. It also measures the frame rate once per second.
 */
using System;
using UnityEngine;

[Serializable]
public class GameState : MonoBehaviour
{
    public bool gamePaused;
    public bool winning;
    public int zoomLevel;
    public int difficulty;
    public float[] difficultyMultiplier;
    public int level;
    public bool debugGame;
    private float accum;
    private float frames;
    private float timeleft;
    public float framerate;
    public float minFramerate;
    public float currentMinFramerate;
    public int belowMinFrame;
    public GameState()
    {
        difficulty = 1;
        difficultyMultiplier = new float[] { 0f, 0.5f, 1f, 1.5f };
        timeleft = 1f;
        // Starts at 20, above minFramerate, so thrusters can run before the first measurement
        // completes.
        framerate = 20f;
        minFramerate = 10f;
        currentMinFramerate = 9999;
    }
    public virtual void Awake()
    {
        timeleft = 1f;
        framerate = 20f;
        minFramerate = 10f;
    }
    public virtual void Update()
    {
        timeleft -= Time.deltaTime;
        accum += Time.timeScale / Time.deltaTime;
        frames += 1;
        // The rate is the mean of timeScale / deltaTime over about one second. belowMinFrame
        // counts the seconds measured below minFramerate, and currentMinFramerate keeps the lowest
        // rate seen, starting from 9999.
        if (timeleft <= 0)
        {
            framerate = accum / frames;
            timeleft = 1f;
            accum = 0;
            frames = 0;
            if (framerate < minFramerate)
                belowMinFrame++;
            if (framerate < currentMinFramerate)
                currentMinFramerate = framerate;
        }
    }
}
