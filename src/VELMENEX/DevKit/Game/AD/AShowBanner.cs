/*
 * Abstract KBI services that show and remove a banner ad, each taking a Param.
 */
namespace VELMENEX.DevKit.Game.AD
{
    public abstract class AShowBanner : KBI<AShowBanner>
    {
        public abstract void ShowBanner(Param param);
    }
    public abstract class ARemoveBanner : KBI<ARemoveBanner>
    {
        public abstract void RemoveBanner(Param param);
    }
}
