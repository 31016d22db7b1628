using UnityEngine;

/// <summary>
/// Build switches, versions, addresses and tuning values shared by the whole game.
/// </summary>
public static class Constants
{
    public static bool SHOW_SPLASH_SCREEN = true;
    public static bool SHOW_PUBLISHER_LOGO = true;
    public static bool ALLOW_ANALYTICS = true;

    // Set at start-up from the player's analytics opt-in.
    public static bool LOG_ANALYTICS = false;

    // Asset scale 1..4, picked by SceneStartup from the screen. 3 is the 1080 x 1920 screen's.
    public static int TEXTURE_QUALITY = 3;

    public const string GAME_VERSION = "1.0.0";
    public const int GAME_SAVE_VERSION = 8;

    public const string URL_EULA = "https://example.com/terms-of-use";
    public const string URL_PRIVACY_POLICY = "https://example.com/privacy-policy";
    public const string URL_TWITTER = "https://twitter.com/example";
    public const string URL_FACEBOOK = "https://www.facebook.com/example";
    public const string URL_MORE_GAMES = "https://example.com/games";

    // The notch of a tall screen covers this much of the top of the UI (world units).
    public const float IPHONE_X_UI_OFFSET_Y = 30f;

    public const float MIN_SECONDS_BETWEEN_BOSS_RUBY_DROP_INCREASE_AD_OFFERS = 1800f;

    public static void OpenUrlTwitter()
    {
        Application.OpenURL(URL_TWITTER);
    }

    public static void OpenUrlFacebook()
    {
        Application.OpenURL(URL_FACEBOOK);
    }

    public static void OpenUrlMoreGames()
    {
        Application.OpenURL(URL_MORE_GAMES);
    }
}
