// Part of the engine stand-in for Unity's UI Toolkit: VisualTreeAsset, read from a .uxml file and cloned into elements.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine.UIElements
{
    public class VisualTreeAsset : ScriptableObject
    {
        XElement document;
        string directory;

        /// <summary>
        /// Unity's VisualTreeAsset has no such loader, since its assets come from the editor's
        /// import; here any .uxml path on disk is read directly, and its file name becomes the
        /// asset name.
        /// </summary>
        public static VisualTreeAsset FromFile(string path)
        {
            var asset = new VisualTreeAsset
            {
                document = XDocument.Load(path).Root,
                directory = Path.GetDirectoryName(Path.GetFullPath(path))
            };
            asset.name = Path.GetFileNameWithoutExtension(path);
            return asset;
        }

        public TemplateContainer Instantiate() => CloneTree();

        public TemplateContainer CloneTree()
        {
            var container = new TemplateContainer();
            CloneTree(container);
            return container;
        }

        public void CloneTree(VisualElement target)
        {
            var templates = new Dictionary<string, string>();
            foreach (var x in document.Elements()) Build(x, target, templates);
        }

        // Elements are matched by local name, whatever the prefix (ui:, engine:); unknown names give a plain VisualElement.
        void Build(XElement x, VisualElement parent, Dictionary<string, string> templates)
        {
            string kind = x.Name.LocalName;
            // A <Style> element's style sheet and an <Instance>'s attribute overrides are skipped
            // here, while Unity applies the sheet to the element and the overrides to the cloned
            // template.
            if (kind == "Style" || kind == "AttributeOverrides") return;
            if (kind == "Template")
            {
                string src = ((string)x.Attribute("src") ?? "").Split('?')[0];
                templates[(string)x.Attribute("name") ?? Path.GetFileNameWithoutExtension(src)] = Path.Combine(directory, src);
                return;
            }
            VisualElement e = kind == "Instance" ? FromFile(templates[(string)x.Attribute("template")]).CloneTree() : Create(kind);
            foreach (var a in x.Attributes().Where(a => !a.IsNamespaceDeclaration))
            {
                string key = a.Name.LocalName;
                if (key == "class")
                    foreach (var c in a.Value.Split(' ', StringSplitOptions.RemoveEmptyEntries)) e.AddToClassList(c);
                else if (key == "style") ApplyInlineStyle(e.style, a.Value);
                else Set(e, e.GetType().GetProperty(Camel(key), BindingFlags.Public | BindingFlags.Instance), a.Value);
            }
            parent.Add(e);
            foreach (var child in x.Elements()) Build(child, e, templates);
        }

        static VisualElement Create(string kind)
        {
            var type = typeof(VisualElement).Assembly.GetType(typeof(VisualElement).Namespace + "." + kind);
            bool usable = type != null && typeof(VisualElement).IsAssignableFrom(type) && !type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null;
            return usable ? (VisualElement)Activator.CreateInstance(type) : new VisualElement();
        }

        // UXML attributes set the property of the same name (picking-mode → pickingMode) when the element has one.
        static void Set(object target, PropertyInfo property, string text)
        {
            if (property == null || !property.CanWrite) return;
            var value = Parse(property.PropertyType, text);
            if (value != null) property.SetValue(target, value);
        }

        // Inline style: the declarations whose property IStyle has (display: none; width: 50%; -unity-text-align: middle-left …).
        static void ApplyInlineStyle(IStyle style, string text)
        {
            foreach (var declaration in text.Split(';'))
            {
                var pair = declaration.Split(':', 2);
                if (pair.Length == 2) Set(style, typeof(IStyle).GetProperty(Camel(pair[0].Trim())), pair[1].Trim());
            }
        }

        static object Parse(Type type, string text)
        {
            var inv = CultureInfo.InvariantCulture;
            if (type == typeof(string)) return text;
            if (type == typeof(bool)) return bool.TryParse(text, out var b) ? b : null;
            if (type == typeof(int)) return int.TryParse(text, NumberStyles.Integer, inv, out var i) ? i : null;
            if (type == typeof(float)) return float.TryParse(text.Replace("px", ""), NumberStyles.Float, inv, out var f) ? f : null;
            if (type.IsEnum) return Enum.TryParse(type, Pascal(text), true, out var en) ? en : null;
            if (type == typeof(StyleFloat)) return Parse(typeof(float), text) is float sf ? new StyleFloat(sf) : null;
            if (type == typeof(StyleLength))
            {
                if (text == "auto") return new StyleLength(StyleKeyword.Auto);
                bool percent = text.EndsWith("%");
                return Parse(typeof(float), text.TrimEnd('%')) is float l ? new StyleLength(new Length(l, percent ? LengthUnit.Percent : LengthUnit.Pixel)) : null;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(StyleEnum<>))
            {
                var v = Parse(type.GetGenericArguments()[0], text);
                return v == null ? null : Activator.CreateInstance(type, v);
            }
            // Colors, background images and rotations given in UXML or in an inline style are not
            // parsed and stay unset here, while Unity reads them (style="color: red" sets the
            // color, for example).
            return null;
        }

        static string Camel(string kebab)
        {
            var parts = kebab.Split('-', StringSplitOptions.RemoveEmptyEntries);
            return parts.Length == 0 ? kebab : parts[0] + Pascal(string.Join("-", parts.Skip(1)));
        }

        static string Pascal(string kebab) =>
            string.Concat(kebab.Split('-', StringSplitOptions.RemoveEmptyEntries).Select(p => char.ToUpperInvariant(p[0]) + p.Substring(1)));
    }
}
