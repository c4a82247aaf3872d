/// <summary>
/// Facebook or Twitter: the platform a Shareable skin belongs to.
/// </summary>
public enum SkinPlatform
{
    Facebook,
    Twitter
}
