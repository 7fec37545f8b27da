// A plain stand-in for the Unity engine: scenes and the UI's text, as far as the game's scripts call them.

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static (string name, int buildIndex) active;

        public static (string name, int buildIndex) GetActiveScene() => active;

        // Drops every object of the scene and builds the new one.
        public static void LoadScene(int index)
        {
            var scene = Engine.scenes[index];
            foreach (var o in Engine.objects) o.destroyed = true;
            Engine.objects.Clear();
            active = (scene.name, index);
            scene.build();
        }

        public static void LoadScene(string name) => LoadScene(Engine.scenes.FindIndex(s => s.name == name));
    }
}
