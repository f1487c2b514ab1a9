// Stand-in for TextMesh Pro (TMP_Text, TextMeshProUGUI, TMP_InputField): written from the game's callers.
using UnityEngine;
using UnityEngine.Events;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        string txt = "";
        public virtual string text { get => txt; set => txt = value ?? ""; }
        public Color color = Color.white;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TMP_InputField : MonoBehaviour
    {
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }

        string txt = "";
        [System.NonSerialized] bool focused;
        /// <summary>
        /// Setting text here never raises onValueChanged, unlike TextMesh Pro's input field, which
        /// invokes it when the text changes.
        /// </summary>
        public string text { get => txt; set => txt = value ?? ""; }
        public bool isFocused => focused;
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public void ActivateInputField() { focused = true; }
        public void DeactivateInputField() { focused = false; }
    }
}
