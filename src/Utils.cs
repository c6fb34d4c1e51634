using UnityEngine;

public static class Utils
{
    /// <summary>
    /// Scales a width from the 960x640 design screen to the real one.
    /// </summary>
    public static float getX(float x)
    {
        return x * Screen.width / 960f;
    }

    public static float getY(float y)
    {
        return y * Screen.height / 640f;
    }

    public static bool isInternetConnected()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }
}
