/// <summary>
/// Holds fixed English text for a prompt asking the player to rate the game: a title, a message and
/// labels for the rate, later and never buttons. All are set once in the constructor and are
/// read-only afterwards.
/// </summary>
public class RateApplicationData
{    
    public readonly string title;
    public readonly string message;

    public readonly string rateButtonLabel;
    public readonly string laterButtonLabel;
    public readonly string neverButtonLabel;

    public RateApplicationData()
    {
        title = "Beat Rush";
        message = "If you enjoy our game, would you mind taking a moment to rate it? It won't take more than a minute. Thanks for your support!";

        rateButtonLabel = "Rate";
        laterButtonLabel = "Remind me later";
        neverButtonLabel = "No, thanks";
    }
}
