/*
 * Serves localized strings from one registered default ResourceManager, in the culture of a
 * process-wide current language. Bindings read texts through the Instance indexer. Setting
 * CurrentLanguage raises a change for "Item[]" on Instance, the WPF name for the indexer, so every
 * indexer binding reads its text again. A manager must be registered with isDefault true before
 * any lookup.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Resources;
using Dymbrary.ViewModels;

namespace Dymbrary.Localization
{
    public class ResourceManagerService : BaseViewModel
    {
        public static readonly ResourceManagerService Instance = new ResourceManagerService();
        private static readonly Dictionary<string, ResourceManager> Managers = new Dictionary<string, ResourceManager>();
        private static string _defaultManagerName;
        private static ELanguage _currentLanguage = ELanguage.EN;

        public static ELanguage CurrentLanguage
        {
            get { return _currentLanguage; }
            set
            {
                _currentLanguage = value;
                Instance.OnPropertyChanged("Item[]");
            }
        }

        public string this[string key]
        {
            get { return GetString(key); }
        }

        public static void RegisterManager(string name, ResourceManager manager, bool isDefault)
        {
            Managers[name] = manager;
            if (isDefault) _defaultManagerName = name;
        }

        public static string GetString(string key)
        {
            // ELanguage.ES becomes the culture "es".
            var culture = new CultureInfo(_currentLanguage.ToString().ToLowerInvariant());
            // With no default manager registered the key is null, and the dictionary lookup
            // throws.
            return Managers[_defaultManagerName].GetString(key, culture);
        }
    }
}
