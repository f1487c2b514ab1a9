// Stand-in for the Localization add-on (LocalizationService, UILocalization): written from the game's callers.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;

namespace Localization
{
    /// <summary>
    /// Keeps one shared table of translations, keyed by language and then by key, merged from JSON
    /// files so later entries overwrite earlier ones. Each label registers itself when constructed
    /// and re-applies its text when the language changes or translations load. A key with no entry
    /// is shown as the key itself.
    /// </summary>
    public class LocalizationService
    {
        static LocalizationService instance;
        public static LocalizationService Instance => instance ??= new LocalizationService();

        Dictionary<string, Dictionary<string, string>> table = new Dictionary<string, Dictionary<string, string>>();
        readonly List<UILocalization> labels = new List<UILocalization>();
        string language = "English";

        public string Localization
        {
            get => language;
            set { language = value; ApplyAll(); }
        }

        public void LoadTranslations(string jsonPath)
        {
            var data = JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(jsonPath));
            foreach (var kv in data ?? new Dictionary<string, Dictionary<string, string>>())
            {
                if (!table.TryGetValue(kv.Key, out var dict)) table[kv.Key] = dict = new Dictionary<string, string>();
                foreach (var e in kv.Value) dict[e.Key] = e.Value;
            }
            ApplyAll();
        }

        public string Get(string key)
        {
            if (key == null) return null;
            return table.TryGetValue(language, out var d) && d.TryGetValue(key, out var s) ? s : key;
        }

        internal void Register(UILocalization label) => labels.Add(label);
        internal void ForgetLabels() => labels.Clear();

        void ApplyAll()
        {
            labels.RemoveAll(l => l.destroyedLabel);
            foreach (var l in labels.ToArray()) l.Apply();
        }
    }

    public class UILocalization : MonoBehaviour
    {
        [SerializeField] string key;
        object[] args;

        public UILocalization() { LocalizationService.Instance.Register(this); }

        internal bool destroyedLabel => this == null;

        public string Key { get => key; set { key = value; Apply(); } }

        public void SetKey(string key) { this.key = key; args = null; Apply(); }
        public void CustomSetText(float delay, string key, int n) { this.key = key; args = new object[] { n }; Apply(); }
        public void CustomSetText(float delay, string key, int n, int m) { this.key = key; args = new object[] { n, m }; Apply(); }

        internal void Apply()
        {
            if (string.IsNullOrEmpty(key) || gameObject == null) return;
            var label = GetComponent<TMP_Text>();
            if (label == null) return;
            var s = LocalizationService.Instance.Get(key);
            if (args != null)
            {
                try { s = string.Format(s, args); } catch (FormatException) { }
            }
            label.text = s;
        }

        void OnEnable() => Apply();
        void Start() => Apply();
    }
}
