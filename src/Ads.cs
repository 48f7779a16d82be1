/// <summary>
/// Marks an ad manager. AdsManager implements it; nothing calls through it, so it declares nothing.
/// </summary>
public interface Ads
{
}
