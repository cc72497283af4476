/*
 * Counts frames in half-second windows of real time and writes the rate to a UI text. The last
 * instance to wake is returned by the static accessor. Counting pauses while the application is
 * unfocused.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSCounter : MonoBehaviour
{
    private static FPSCounter sInstance;

    public static FPSCounter GetInstance()
    {
        return sInstance;
    }

    [SerializeField]
    Text m_Text;
    private bool b_IsFocus = true;
    private const float fpsMeasurePeriod = 0.5f;
    private int m_FpsAccumulator = 0;
    private float m_FpsNextPeriod = 0;
    private int m_CurrentFps;
    const string display = "{0} FPS";

    void Awake()
    {
        sInstance = this;
        m_FpsAccumulator = 0;
        m_FpsNextPeriod = Time.realtimeSinceStartup + fpsMeasurePeriod;

    }
    void Update()
    {
        if (!b_IsFocus)
        {
            return;
        }
        m_FpsAccumulator++;
        if (Time.realtimeSinceStartup > m_FpsNextPeriod)
        {
            // Frames in the window divided by its length: 31 frames in 0.5 s gives 62 FPS.
            m_CurrentFps = (int)(m_FpsAccumulator / fpsMeasurePeriod);
            m_FpsAccumulator = 0;
            // The deadline advances from the old one, not from now, so the windows stay on a fixed
            // grid.
            m_FpsNextPeriod += fpsMeasurePeriod;
            m_Text.text = string.Format(display, m_CurrentFps);
        }
    }

    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            // A fresh window on refocus keeps the time spent unfocused from skewing the next
            // reading.
            m_FpsAccumulator = 0;
            m_FpsNextPeriod = Time.realtimeSinceStartup + fpsMeasurePeriod;
        }
        b_IsFocus = focus;
    }
}
