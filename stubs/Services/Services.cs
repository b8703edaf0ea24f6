// Stand-ins for the outside services the game calls: analytics, the cross-promotion overlay, the
// system share sheet and the push service. Each prints what it was handed.
using System;

public static class AnalyticsService
{
    public static void Report(string eventName)
    {
        Console.WriteLine("analytics: " + eventName);
    }
}

public static class CrossPromotion
{
    static bool showing;

    public static void ShowMoreGames()
    {
        showing = true;
        Console.WriteLine("more games: showing");
    }

    public static bool IsShowingMoreGames()
    {
        return showing;
    }

    public static void CloseMoreGames()
    {
        showing = false;
    }
}

public static class ShareSheet
{
    public static void Share(string text)
    {
        Console.WriteLine("share: " + text);
    }
}

public class PushMessage
{
    public string title;
    public string message;
    public int amount;
}

/// <summary>
/// The notification the app was launched from, if any; the host passes it in.
/// </summary>
public static class PushService
{
    public static PushMessage launchNotification;
}
