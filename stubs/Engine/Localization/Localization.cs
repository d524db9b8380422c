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
    public enum AsyncOperationStatus { None, Succeeded, Failed }

    // A finished operation: the stand-in reads its tables at once.
    public struct AsyncOperationHandle<TObject> : System.Collections.IEnumerator
    {
        readonly TObject result;
        public AsyncOperationHandle(TObject result) { this.result = result; }
        public TObject Result => result;
        public bool IsDone => true;
        public AsyncOperationStatus Status => AsyncOperationStatus.Succeeded;
        public float PercentComplete => 1f;
        public TObject WaitForCompletion() => result;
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

    public class LocalizedString
    {
        public LocalizedString() { }
        public LocalizedString(string tableReference, string entryReference) { TableReference = tableReference; TableEntryReference = entryReference; }
        public string TableReference { get; set; }
        public string TableEntryReference { get; set; }
        public string GetLocalizedString() => LocalizationSettings.StringDatabase.GetLocalizedString(TableReference, TableEntryReference);
        public AsyncOperationHandle<string> GetLocalizedStringAsync() => new AsyncOperationHandle<string>(GetLocalizedString());
        public event Action<string> StringChanged { add => value(GetLocalizedString()); remove { } }
    }
}

namespace UnityEngine.Localization.Tables
{
    public class StringTableEntry
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public string LocalizedValue => Value;
        public string GetLocalizedString() => Value;
    }

    public class StringTable : ScriptableObject
    {
        internal readonly Dictionary<string, string> entries = new Dictionary<string, string>();
        public string TableCollectionName { get; internal set; }
        public LocaleIdentifier LocaleIdentifier { get; internal set; }
        public StringTableEntry GetEntry(string key) => entries.TryGetValue(key, out var v) ? new StringTableEntry { Key = key, Value = v } : null;
    }
}

namespace UnityEngine.Localization.Settings
{
    using UnityEngine.Localization.Tables;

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

        public string GetLocalizedString(string tableReference, string tableEntryReference) =>
            GetLocalizedString(tableReference, tableEntryReference, LocalizationSettings.SelectedLocale);
        public string GetLocalizedString(string tableReference, string tableEntryReference, Locale locale)
        {
            string code = (locale ?? LocalizationSettings.ProjectLocale).Identifier.Code;
            if (Table(tableReference).TryGetValue(code, out var entries) && entries.TryGetValue(tableEntryReference, out var text))
                return text;
            return $"No translation found for '{tableEntryReference}' in {tableReference}";
        }
        public AsyncOperationHandle<string> GetLocalizedStringAsync(string tableReference, string tableEntryReference) =>
            new AsyncOperationHandle<string>(GetLocalizedString(tableReference, tableEntryReference));
        public StringTable GetTable(string tableReference)
        {
            var code = (LocalizationSettings.SelectedLocale ?? LocalizationSettings.ProjectLocale).Identifier.Code;
            var table = new StringTable { TableCollectionName = tableReference, LocaleIdentifier = new LocaleIdentifier(code), name = tableReference + "_" + code };
            if (Table(tableReference).TryGetValue(code, out var entries)) foreach (var e in entries) table.entries[e.Key] = e.Value;
            return table;
        }
        public AsyncOperationHandle<StringTable> GetTableAsync(string tableReference) => new AsyncOperationHandle<StringTable>(GetTable(tableReference));
    }

    public class LocalizationSettings : ScriptableObject
    {
        static LocalesProvider locales;
        static Locale selected;
        static LocalizedStringDatabase database;
        static LocalizationSettings() { PlayerLoop.resets.Add(() => { selected = null; database = null; SelectedLocaleChanged = null; }); }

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
        public static Locale SelectedLocale
        {
            get => selected;
            set { if (selected == value) return; selected = value; SelectedLocaleChanged?.Invoke(value); }
        }
        public static event Action<Locale> SelectedLocaleChanged;
        public static LocalizedStringDatabase StringDatabase => database ??= new LocalizedStringDatabase();
        public static AsyncOperationHandle<LocalizationSettings> InitializationOperation => new AsyncOperationHandle<LocalizationSettings>(null);
        public static AsyncOperationHandle<Locale> SelectedLocaleAsync => new AsyncOperationHandle<Locale>(selected);
    }
}
