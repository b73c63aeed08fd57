// Stand-in for Unity's UI (UnityEngine.UI), UnityEvent (UnityEngine.Events) and the scene namespace
// that src/ names (UnityEngine.SceneManagement).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public Font font;
        public TextAnchor alignment;
        public int fontSize;
        public bool resizeTextForBestFit;
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced }

        public Sprite sprite;
        public Type type;
        public bool preserveAspect;
        public float fillAmount = 1;
    }

    /// <summary>
    /// This stub never invokes onClick itself or checks interactable, while a Unity Button invokes
    /// onClick on a click only when it is interactable.
    /// </summary>
    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
        public bool interactable = true;
        public Graphic targetGraphic;
    }

    public class Outline : MonoBehaviour { }
}

namespace UnityEngine.SceneManagement
{
    // src/ names this namespace and loads its scenes through Application.LoadLevel
    public static class SceneManager { }
}
