// Engine stand-in for Unity's Localization package: locales and string tables read from Localization/<Table>.json
// ({"de": {"key": "text"}, "en": {...}}); a missing entry answers as Unity does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    // A finished operation: the stand-in reads its tables at once.
    public struct AsyncOperationHandle<TObject> : System.Collections.IEnumerator
    {
        readonly TObject result;
        public AsyncOperationHandle(TObject result) { this.result = result; }
        public TObject Result => result;
        public event Action<AsyncOperationHandle<TObject>> Completed { add => value(this); remove { } }
        public object Current => null;
        public bool MoveNext() => false;
        public void Reset() { }
    }
}

namespace UnityEngine.Localization
{
    public struct LocaleIdentifier
    {
        public LocaleIdentifier(string code) { Code = code; }
        public string Code { get; }
        public override string ToString() => Code;
    }

    public class Locale : ScriptableObject
    {
        public LocaleIdentifier Identifier { get; set; }
        public string LocaleName { get; set; }
        public static Locale CreateLocale(string code) => new Locale { Identifier = new LocaleIdentifier(code), LocaleName = Names.TryGetValue(code, out var n) ? n : code, name = code };
        static readonly Dictionary<string, string> Names = new Dictionary<string, string> { ["de"] = "German (de)", ["en"] = "English (en)" };
        public override string ToString() => LocaleName;
    }
}

namespace UnityEngine.Localization.Tables
{
    // The scripts name only this namespace; their strings come from the string database.
    public class StringTable : ScriptableObject { }
}

namespace UnityEngine.Localization.Settings
{
    public class LocalesProvider
    {
        public List<Locale> Locales { get; } = new List<Locale>();
        public Locale GetLocale(string code) => Locales.FirstOrDefault(l => l.Identifier.Code == code);
    }

    public class LocalizedStringDatabase
    {
        readonly Dictionary<string, Dictionary<string, Dictionary<string, string>>> tables = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

        internal Dictionary<string, Dictionary<string, string>> Table(string name)
        {
            if (!tables.TryGetValue(name, out var t))
            {
                string file = Path.Combine(Application.dataPath, "Localization", name + ".json");
                t = File.Exists(file)
                    ? JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(file))
                    : new Dictionary<string, Dictionary<string, string>>();
                tables[name] = t;
            }
            return t;
        }

        public string GetLocalizedString(string tableReference, string tableEntryReference)
        {
            string code = (LocalizationSettings.SelectedLocale ?? LocalizationSettings.ProjectLocale).Identifier.Code;
            if (Table(tableReference).TryGetValue(code, out var entries) && entries.TryGetValue(tableEntryReference, out var text))
                return text;
            return $"No translation found for '{tableEntryReference}' in {tableReference}";
        }
        public AsyncOperationHandle<string> GetLocalizedStringAsync(string tableReference, string tableEntryReference) =>
            new AsyncOperationHandle<string>(GetLocalizedString(tableReference, tableEntryReference));
    }

    public class LocalizationSettings : ScriptableObject
    {
        static LocalesProvider locales;
        static LocalizedStringDatabase database;
        static LocalizationSettings() { PlayerLoop.resets.Add(() => { SelectedLocale = null; database = null; }); }

        // The app's locales, German and English; none is selected until the app selects one.
        public static LocalesProvider AvailableLocales
        {
            get
            {
                if (locales == null)
                {
                    locales = new LocalesProvider();
                    foreach (var code in new[] { "de", "en" }) locales.Locales.Add(Locale.CreateLocale(code));
                }
                return locales;
            }
        }
        internal static Locale ProjectLocale => AvailableLocales.GetLocale("en");
        /// <summary>
        /// This stays null until set, while Unity's getter runs the startup selectors and returns
        /// the locale they pick.
        /// </summary>
        public static Locale SelectedLocale { get; set; }
        public static LocalizedStringDatabase StringDatabase => database ??= new LocalizedStringDatabase();
        /// <summary>
        /// Result is null here, while Unity's Result is the LocalizationSettings instance.
        /// </summary>
        public static AsyncOperationHandle<LocalizationSettings> InitializationOperation => new AsyncOperationHandle<LocalizationSettings>(null);
    }
}
