// Stand-in for Unity's scene manager, which can't be had here; the host loads what it is asked for.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // a scene that is not in the build is refused and the running one stays; else the host
        // loads it at the start of the next frame
        public static void LoadScene(string sceneName)
        {
            if (!Host.build.ContainsKey(sceneName))
            {
                Host.told.Add("scene manager refused '" + sceneName + "': it is not in the build");
                return;
            }
            Host.told.Add("scene manager loads '" + sceneName + "'");
            Host.next = sceneName;
        }
    }
}
