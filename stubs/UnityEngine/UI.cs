// Stand-in for Unity's UI (UnityEngine.UI) and SceneManager: components that keep what a person would
// see, and buttons whose clicks the host gives.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class InputField : Component
    {
        public string text = "";
    }

    public class Button : Component
    {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>Persistent calls, set in the scene, run first; then the listeners added at run time.</summary>
        [Serializable]
        public class ButtonClickedEvent
        {
            [SerializeField] List<PersistentCall> calls = new List<PersistentCall>();
            readonly List<Action> listeners = new List<Action>();

            public void AddPersistentListener(Object target, string method, object argument = null) =>
                calls.Add(new PersistentCall { target = target, method = method, argument = argument });

            public void AddListener(Action call) => listeners.Add(call);

            public void Invoke()
            {
                foreach (PersistentCall call in calls.ToArray())
                {
                    if (call.target != null)
                    {
                        MethodInfo method = call.target.GetType().GetMethod(call.method, BindingFlags.Instance | BindingFlags.Public);
                        method.Invoke(call.target, call.argument == null ? null : new[] { call.argument });
                    }
                }
                foreach (Action listener in listeners.ToArray())
                {
                    listener();
                }
            }
        }

        [Serializable]
        public class PersistentCall
        {
            public Object target;
            public string method;
            public object argument;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame; an unknown name logs an error and changes nothing.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}
