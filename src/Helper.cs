using UnityEngine;

public static class Helper
{
    public static void Pause()
    {
    }
}
