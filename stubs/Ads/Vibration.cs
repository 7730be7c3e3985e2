// Stand-in for the Vibration plug-in (the phone's vibrator): a vibration is printed.
using UnityEngine;

public static class Vibration
{
    public static void Vibrate(long milliseconds)
    {
        Debug.Log($"Vibration: {milliseconds} ms");
    }
}
