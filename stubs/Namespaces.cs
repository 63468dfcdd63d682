// Stand-ins that only give two namespaces the scripts import, and of which they call no member:
// DG.Tweening (the tweening library) and UnityEngine.SceneManagement.
namespace DG.Tweening { public static class NoMemberIsCalled { } }
namespace UnityEngine.SceneManagement { public static class NoMemberIsCalled { } }
