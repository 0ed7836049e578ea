/// <summary>
/// Holds the analytics event category names as constant strings, nothing else.
/// </summary>
public static class Constants
{
    // Analytics event categories.
    public const string GA_CATEGORY_TYPE_GAMEPLAY = "Gameplay";
    public const string GA_CATEGORY_TYPE_LEVELPROGRESSION = "Level Progression";
    public const string GA_CATEGORY_TYPE_CROSSPROMO = "Cross Promotion";
}
