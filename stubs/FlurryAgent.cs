// Stand-in for the Flurry analytics agent: it prints the events it is given and the session's end.
// Not the real SDK.
using System;

public class FlurryAgent
{
    public static readonly FlurryAgent Instance = new FlurryAgent();

    public void logEvent(string eventName) => Console.WriteLine("analytics: " + eventName);

    public void onEndSession() => Console.WriteLine("analytics: session ended");
}
