/*
 * Stand-in for UnityEngine.SceneManagement, which the game names in its usings but does not call:
 * there is one scene, so nothing is loaded or unloaded.
 */
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
