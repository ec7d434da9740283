/// <summary>
/// A static holder for achievement ID strings, read without creating an instance.
/// </summary>
public static class GPGSIds
{
    public const string achievement_test = "ACHIEVEMENT_ID_PLACEHOLDER";

}
