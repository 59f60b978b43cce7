// Stand-in for the Unity engine (UnityEngine.UI, UnityEngine.Events, CanvasGroup): UI state and events, no pixels.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// This stub has no ignoreParentGroups, so Button.Press applies every enabled group above a
    /// button.
    /// </summary>
    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
        public bool interactable = true, blocksRaycasts = true;
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Runtime listeners are not serialized: an instantiated copy starts with none, as in Unity.
    [Serializable]
    public class UnityEvent
    {
        /// <summary>
        /// Only runtime listeners exist here; Unity's UnityEvent also holds persistent listeners
        /// set in the Inspector, which are serialized, copied on Instantiate and invoked.
        /// </summary>
        readonly List<UnityAction> calls = new();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke()
        {
            foreach (var c in calls.ToArray())
                c();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);
        public void RemoveAllListeners() => calls.Clear();

        public void Invoke(T0 arg0)
        {
            foreach (var c in calls.ToArray())
                c(arg0);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        [SerializeField] float m_FillAmount = 1;

        public float fillAmount
        {
            get => m_FillAmount;
            set => m_FillAmount = Mathf.Clamp01(value);
        }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new();

        // For the host: a click as the event system would deliver it (active, interactable, not blocked by a
        // CanvasGroup or an ICanvasRaycastFilter above it). Listener exceptions are logged. True if it clicked.
        public bool Press()
        {
            if (!interactable || !isActiveAndEnabled)
                return false;
            for (var t = transform; t != null; t = t.parent)
                foreach (var c in t.GetComponents<Behaviour>())
                    if (c.enabled && (c is CanvasGroup g && (!g.interactable || !g.blocksRaycasts)
                        || c is ICanvasRaycastFilter f && !f.IsRaycastLocationValid(Input.mousePosition, null)))
                        return false;
            try
            {
                onClick.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            return true;
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        public float minValue, maxValue = 1;
        [SerializeField] float m_Value;
        public SliderEvent onValueChanged = new();

        public float value
        {
            get => m_Value;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == m_Value)
                    return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        public string text = "";
        public SubmitEvent onEndEdit = new();
    }
}
