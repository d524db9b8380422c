// Part of the engine stand-in for Unity's UI Toolkit: the controls that src/ uses, built from plain elements.
using System;
using System.Collections.Generic;

namespace UnityEngine.UIElements
{
    public class TextElement : VisualElement
    {
        public string text { get; set; }
    }

    public class Label : TextElement { }

    public class Button : TextElement
    {
        public event Action clicked;

        protected override void ExecuteDefaultAction(EventBase e)
        {
            if (e is ClickEvent) clicked?.Invoke();
        }
    }

    public class TemplateContainer : VisualElement { }

    // A field keeps its value and tells ChangeEvent callbacks when it changes.
    public abstract class BaseField<TValueType> : VisualElement
    {
        TValueType current;

        public TValueType value
        {
            get => current;
            set
            {
                if (EqualityComparer<TValueType>.Default.Equals(current, value)) return;
                var previous = current;
                SetValueWithoutNotify(value);
                using var e = ChangeEvent<TValueType>.GetPooled(previous, value);
                e.target = this;
                SendEvent(e);
            }
        }

        public virtual void SetValueWithoutNotify(TValueType newValue) => current = newValue;
    }

    // Shows its string value in an inner TextElement, as the text input of a TextField or the popup of a dropdown does.
    public abstract class TextValueField : BaseField<string>
    {
        readonly TextElement display = new TextElement();

        protected TextValueField()
        {
            display.AddToClassList("unity-text-element");
            HierarchyInsert(0, display);
            SetValueWithoutNotify("");
        }

        public override void SetValueWithoutNotify(string newValue)
        {
            base.SetValueWithoutNotify(newValue);
            display.text = newValue;
        }
    }

    public class TextField : TextValueField { }

    public class DropdownField : TextValueField
    {
        public List<string> choices { get; set; } = new List<string>();
    }

    public class Toggle : BaseField<bool>
    {
        protected override void ExecuteDefaultAction(EventBase e)
        {
            if (e is ClickEvent) value = !value;
        }
    }

    public class FloatField : BaseField<float> { }

    public class Vector3Field : BaseField<Vector3> { }

    public class ProgressBar : VisualElement
    {
        readonly Label titleLabel = new Label();

        public ProgressBar()
        {
            var progress = new VisualElement();
            progress.AddToClassList("unity-progress-bar__progress");
            titleLabel.AddToClassList("unity-progress-bar__title");
            HierarchyInsert(0, progress);
            HierarchyInsert(1, titleLabel);
        }

        public float highValue { get; set; } = 100f;
        /// <summary>
        /// The value is only stored here, while Unity's ProgressBar also resizes its progress
        /// element to the fraction of the range that the value covers, so in this stub the bar's
        /// look never changes.
        /// </summary>
        public float value { get; set; }
        public string title { get => titleLabel.text; set => titleLabel.text = value; }
    }

    public class ScrollView : VisualElement
    {
        public enum TouchScrollBehavior { Unrestricted, Elastic, Clamped }

        readonly VisualElement content = new VisualElement { name = "unity-content-container" };

        public ScrollView() => HierarchyInsert(0, content);

        public override VisualElement contentContainer => content;
        public float mouseWheelScrollSize { get; set; } = 18f;
        public TouchScrollBehavior touchScrollBehavior { get; set; } = TouchScrollBehavior.Clamped;

        // There is no layout and no viewport, so every child already counts as in view.
        public void ScrollTo(VisualElement child) { }
    }
}
