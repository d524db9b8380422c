// Engine stand-in for the TextMesh Pro package (TMPro): texts and input fields that keep their values.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft = 257, Top = 258, TopRight = 260, Left = 513, Center = 514, Right = 516, BottomLeft = 1025, Bottom = 1026, BottomRight = 1028, Justified = 520, Midline = 4098 }

    public class TMP_Text : MaskableGraphic
    {
        [SerializeField] string current = "";
        public virtual string text { get => current; set => current = value ?? ""; }
        public float fontSize { get; set; } = 36;
        public TextAlignmentOptions alignment { get; set; }
        public bool richText { get; set; } = true;
        public bool isRightToLeftText { get; set; }
        TMP_TextInfo info;
        public TMP_TextInfo textInfo => info ??= new TMP_TextInfo(this);
    }
    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        [SerializeField] string current = "";
        public string text { get => current; set => current = value ?? ""; }
    }

    public class TMP_Dropdown : Selectable
    {
        public class DropdownEvent : UnityEvent<int> { }
        public readonly List<string> options = new List<string>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        int current;
        /// <summary>
        /// The value is not clamped here, unlike TMP_Dropdown, which keeps it within the option
        /// indices.
        /// </summary>
        public int value { get => current; set { if (current == value) return; current = value; onValueChanged.Invoke(value); } }
        public void AddOptions(List<string> o) => options.AddRange(o);
        public void ClearOptions() { options.Clear(); current = 0; }
    }
}
