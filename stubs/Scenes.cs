// Stand-in for Unity's scene manager (UnityEngine.SceneManagement) and audio mixer (UnityEngine.Audio):
// loads go through Engine; a snapshot keeps the one transitioned to. Written from the game's calls.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        internal static Scene active;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestLoad(sceneBuildIndex);
        public static Scene GetActiveScene() => active;
        internal static void Changed(Scene current, Scene next) => activeSceneChanged?.Invoke(current, next);

        internal static void Reset()
        {
            active = default;
            activeSceneChanged = null;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixerSnapshot : Object
    {
        /// <summary>The snapshot last transitioned to, and in how many seconds.</summary>
        public static AudioMixerSnapshot current;
        public static float transitionTime;

        public void TransitionTo(float timeToReach)
        {
            current = this;
            transitionTime = timeToReach;
        }
    }
}
