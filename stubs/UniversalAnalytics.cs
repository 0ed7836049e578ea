// Stand-in for the analytics service: nothing is sent from here; each hit is printed.
using System;

public static class UniversalAnalytics
{
    public static void LogEvent(string category, string action, string label, long value = 0)
    {
        Console.WriteLine("Analytics event: " + category + " / " + action + " / " + label + " / " + value);
    }

    public static void LogScreenView(string screenName)
    {
        Console.WriteLine("Analytics screen: " + screenName);
    }
}
