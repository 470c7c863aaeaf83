namespace VELMENEX.DevKit
{
    /// <summary>
    /// Singleton base of the DevKit's platform hooks, joined to the project's SingleMono.
    /// </summary>
    public abstract class KBI<T> : SingleMono<T> where T : KBI<T> { }
}
