namespace VELMENEX.DevKit.Game.AD
{
    /// <summary>
    /// Banner ad parameters handed to AShowBanner and ARemoveBanner.
    /// </summary>
    public class Param
    {
    }
}
