/*
 * Shows frame time and frame rate in an on-screen text label, also in the editor. Update counts
 * frames, and once more than a second of real time has passed it creates the label if needed,
 * computes the figures, recolours the text and starts a new interval.
 */
using UnityEngine;


namespace TalriNix.SDK.Components
{
    [ExecuteInEditMode]
    public class FPSCmp : MonoBehaviour
    {
        GameObject fpsLabel;
        double lastInterval;
        GUIText gui = new GUIText();
        float updateInterval= 1.0f;
        float timeNow;
        float fps;
        float ms;
        int frames;

        void Start()
        {
            lastInterval = Time.realtimeSinceStartup;
            frames = 0;
        }

        void OnDisable()
        {
            if (gui)
            {
                DestroyImmediate(gui.gameObject);
            }
        }

        void Update()
        {
            drawIndicatorFPS();
        }

        public void drawIndicatorFPS()
        {
            frames++;
            timeNow = Time.realtimeSinceStartup;

            // Example: 45 frames counted over 1.5 seconds give 30 fps and 33.3 ms, drawn in green.
            if (timeNow > lastInterval + updateInterval)
            {
                initGuiLabel();
                calculate();
                setFormatLabel("f1");

                frames = 0;
                lastInterval = timeNow;
                changeColors();
            }
        }
        private void changeColors()
        {
            try
            {
                // Below 10 fps the text is red, below 30 yellow, otherwise green; any exception,
                // such as a missing font, is swallowed.
                if (fps < 10)
                    gui.font.material.color = Color.red;
                else
                    if (fps < 30)
                        gui.font.material.color = Color.yellow;
                    else
                        gui.font.material.color = Color.green;
            }
            catch
            {
            }
        }

        void initGuiLabel()
        {
            if (!gui)
            {
                fpsLabel = new GameObject("indicatorFPS", typeof(GUIText));
                // The label is hidden from the hierarchy and not saved; OnDisable destroys it.
                fpsLabel.hideFlags = HideFlags.HideAndDontSave;
                fpsLabel.transform.position = new Vector3(0.02f, 0.05f, 0.0f);

                gui = fpsLabel.guiText;
                gui.fontSize = 35;
                gui.pixelOffset = new Vector2(5, 55);
            }
        }

        void calculate()
        {
            fps = (float)(frames / (timeNow - lastInterval));
            // The 0.00001 floor keeps the division from running by zero.
            ms = 1000.0f / Mathf.Max(fps, 0.00001f);
        }

        void setFormatLabel()
        {
            gui.text = ms.ToString("f1") + " ms" + '\n' + fps.ToString("f1") + " fps";
        }

        void setFormatLabel(string format)
        {
            gui.text = ms.ToString(format) + " ms" + '\n' + fps.ToString(format) + " fps";
        }
    }
}
