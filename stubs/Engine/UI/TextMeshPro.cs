// Engine stand-in for the TextMesh Pro package (TMPro): texts and input fields that keep their values.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft = 257, Top = 258, TopRight = 260, Left = 513, Center = 514, Right = 516, BottomLeft = 1025, Bottom = 1026, BottomRight = 1028, Justified = 520, Midline = 4098 }
    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4 }
    public enum TextOverflowModes { Overflow, Ellipsis, Masking, Truncate }

    public class TMP_FontAsset : ScriptableObject { }

    public class TMP_Text : MaskableGraphic
    {
        [SerializeField] string current = "";
        public virtual string text { get => current; set => current = value ?? ""; }
        public void SetText(string value) => text = value;
        public float fontSize { get; set; } = 36;
        public bool enableAutoSizing { get; set; }
        public FontStyles fontStyle { get; set; }
        public TextAlignmentOptions alignment { get; set; }
        public TextOverflowModes overflowMode { get; set; }
        public bool enableWordWrapping { get; set; } = true;
        public bool richText { get; set; } = true;
        public bool isRightToLeftText { get; set; }
        public TMP_FontAsset font { get; set; }
        public int maxVisibleCharacters { get; set; } = 99999;
        public float preferredWidth => current.Length * fontSize * 0.5f;
        public float preferredHeight => fontSize * 1.2f;
        public void ForceMeshUpdate() { }
        TMP_TextInfo info;
        public TMP_TextInfo textInfo => info ??= new TMP_TextInfo(this);
    }
    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        public enum ContentType { Standard, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
        public class SubmitEvent : UnityEvent<string> { }
        public class OnChangeEvent : UnityEvent<string> { }
        [SerializeField] string current = "";
        public string text { get => current; set { value ??= ""; if (current == value) return; current = value; onValueChanged.Invoke(value); } }
        public void SetTextWithoutNotify(string value) => current = value ?? "";
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public SubmitEvent onSubmit { get; set; } = new SubmitEvent();
        public SubmitEvent onSelect { get; set; } = new SubmitEvent();
        public ContentType contentType { get; set; }
        public int characterLimit { get; set; }
        public Graphic placeholder { get; set; }
        public TMP_Text textComponent { get; set; }
        public bool isFocused { get; private set; }
        public void ActivateInputField() => isFocused = true;
        public void DeactivateInputField() => isFocused = false;
        public void ForceLabelUpdate() { }
    }

    public class TMP_Dropdown : Selectable
    {
        public class DropdownEvent : UnityEvent<int> { }
        public readonly List<string> options = new List<string>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        int current;
        public int value { get => current; set { if (current == value) return; current = value; onValueChanged.Invoke(value); } }
        public void AddOptions(List<string> o) => options.AddRange(o);
        public void ClearOptions() { options.Clear(); current = 0; }
    }
}
