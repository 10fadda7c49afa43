/*
 * Shows a smoothed frame rate on this object's UI Text. It averages the per-frame rates over each
 * updateInterval window, then starts a new window.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class FpsCounter : MonoBehaviour
{
    public System.Single updateInterval = 0.5F;
    private System.Single accum;
    private System.Int32 frames;
    private System.Single timeleft;

    public virtual void Start () {
        timeleft = updateInterval;
    }

    public virtual void Update () {
        UnityEngine.UI.Text fps = (UnityEngine.UI.Text) transform.GetComponent(typeof(UnityEngine.UI.Text));
        timeleft -= Time.deltaTime;
        // Each frame adds its own rate. At deltaTime 0.02 and timeScale 1 that is 50 per frame, so
        // the shown average stays 50.00.
        accum += Time.timeScale / Time.deltaTime;
        frames++;

        if(0.0f < timeleft)
        return;

        fps.text = (accum / frames).ToString("f2");
        timeleft = updateInterval;
        accum = 0.0F;
        frames = 0;
    }
}
