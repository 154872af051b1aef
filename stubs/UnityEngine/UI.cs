// Stand-in for the Unity engine, written for this project (not Unity's code): the UI Image and scenes.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount { get; set; } = 1f;
        public Color color { get; set; } = Color.white;

        public CanvasRenderer canvasRenderer => gameObject.GetComponent<CanvasRenderer>() ?? gameObject.AddComponent<CanvasRenderer>();

        // No animation: the alpha is set at once.
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => canvasRenderer.SetAlpha(alpha);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.sceneName };

        // Takes effect at the end of the frame: every object is destroyed and the scene, empty, is active.
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
