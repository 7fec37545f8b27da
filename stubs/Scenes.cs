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

        /// <summary>Drops every object of the scene and builds the new one.</summary>
        public static void LoadScene(int index)
        {
            foreach (var o in Engine.objects) o.destroyed = true;
            Engine.objects.Clear();
            active = (Engine.scenes[index].name, index);
            Engine.scenes[index].build();
        }

        public static void LoadScene(string name) => LoadScene(Engine.scenes.FindIndex(s => s.name == name));
    }
}
