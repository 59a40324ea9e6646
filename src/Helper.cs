/*
 * Toggles pause by time scale: 0 becomes 1, and any other value, not just 1, becomes 0.
 */
using UnityEngine;

public static class Helper
{
    public static void Pause()
    {
        Time.timeScale = Time.timeScale == 0f ? 1f : 0f;
    }
}
