using UnityEngine;

public class HUDFPS : MonoBehaviour
{

    float accum = 0; // FPS accumulated over the interval
    int frames = 0; // Frames drawn over the interval
    float timeleft; // Left time for current interval
    string fpsText;
    public float updateInterval = 0.5F;
    Color currentColor = Color.yellow;

    void Start()
    {
        if (!guiText)
        {
            Debug.Log("UtilityFramesPerSecond needs a GUIText component!");
            enabled = false;
            return;
        }
        timeleft = updateInterval;
    }

    void Update()
    {

        timeleft -= Time.deltaTime;
        // Adds the instant FPS for this frame, scaled by timeScale; the average over frames is
        // reported.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            float fps = accum / frames;
            fpsText = System.String.Format("{0:F2} FPS", fps);

            // Below 10 FPS shows red, below 30 yellow, otherwise green.
            if (fps < 10)
            {
                currentColor = Color.red;
            }
            else
            {
                if (fps < 30)
                {
                    currentColor = Color.yellow;
                }
                else
                {
                    currentColor = Color.green;
                }
            }

            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }

    void OnGUI()
    {
        GUI.color = currentColor;
        GUI.Label(new Rect(150, 0, 100, 50), fpsText);
    }
}
