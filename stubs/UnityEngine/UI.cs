// A stand-in for the Unity engine: UI texts and buttons, the event system's selection and scene loading,
// written from what the game's scripts call.
using System;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = Color.black;
    }

    public class Button : Component
    {
        public void Select() => EventSystems.EventSystem.current.SetSelectedGameObject(gameObject);

        // The highlighted look is the renderer's, which is not rebuilt.
        public void OnSelect(EventSystems.BaseEventData eventData) { }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class EventSystem : Behaviour
    {
        /// <summary>
        /// The last one made.
        /// </summary>
        public static EventSystem current;
        public GameObject firstSelectedGameObject;

        public EventSystem() => current = this;

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
        public bool IsActive() => enabled && gameObject.activeInHierarchy;
    }

    public class StandaloneInputModule : Component
    {
        public string horizontalAxis = "Horizontal";
    }

    public class EventTrigger : Component
    {
        /// <summary>
        /// Host record: how many select events were sent.
        /// </summary>
        public int selectEvents;

        public void OnSelect(BaseEventData eventData) => selectEvents++;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    /// <summary>
    /// A load happens at the end of the frame: every object not kept by DontDestroyOnLoad leaves.
    /// </summary>
    public static class SceneManager
    {
        static string[] build = new string[0];
        internal static Scene active;
        internal static Scene? next;

        /// <summary>
        /// Host: the scene names in build order; the first one is active.
        /// </summary>
        public static void SetBuildList(params string[] names)
        {
            build = names;
            active = new Scene { name = names.Length > 0 ? names[0] : null };
            next = null;
        }

        public static Scene GetActiveScene() => active;
        public static void LoadScene(int sceneBuildIndex) => next = new Scene { name = build[sceneBuildIndex], buildIndex = sceneBuildIndex };
        public static void LoadScene(string sceneName) => next = new Scene { name = sceneName, buildIndex = Array.IndexOf(build, sceneName) };
    }
}

namespace UnityEngine.Rendering.Universal
{
    // The scripts import this namespace and use nothing from it; a namespace needs a type to exist.
    internal class UniversalRenderPipeline { }
}
