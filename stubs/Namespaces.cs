// Stand-in: libraries whose namespaces the scripts import and of which they call nothing
// (a tweening library and a utility library).
namespace DG.Tweening { }
namespace LANRAREX { }
