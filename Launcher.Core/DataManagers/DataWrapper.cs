/*
 * Holds the launcher's shared data in static fields and moves it to and from an XML file under the
 * common application data folder. LoadConfiguration reads that file, or takes the Configuration
 * defaults when it is absent. It copies password, idle timer and language into GlobalSettings and
 * refills the shared Applications collection in place. SaveConfiguration writes the current
 * settings and applications back, creating the folder first. Configuration is the serialized
 * shape: XmlSerializer writes its public fields as elements.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Dymbrary.Localization;
using Dymbrary.Models;
using Dymbrary.Utils;
using Launcher.Core.Models;

namespace Launcher.Core.DataManagers
{
    public static class DataWrapper
    {
        /// <summary>
        /// The collection is refilled in place rather than replaced, so views and view models that
        /// captured it see each reload.
        /// </summary>
        public static readonly ObservableCollection<ApplicationModel> Applications = new ObservableCollection<ApplicationModel>();
        public static readonly KeyBoardViewModel KeyBoardViewModel = new KeyBoardViewModel();
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(Configuration));

        /// <summary>
        /// This field is not readonly, so callers can point it at another file before loading or
        /// saving, as the tests do.
        /// </summary>
        public static string ConfigurationPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Brightwave", "LauncherV2", "Configuration.xml");

        public static void LoadConfiguration()
        {
            var configuration = new Configuration();
            if (File.Exists(ConfigurationPath))
            {
                using (var stream = File.OpenRead(ConfigurationPath))
                {
                    // A malformed file makes the serializer throw InvalidOperationException before
                    // any setting is changed.
                    configuration = (Configuration)Serializer.Deserialize(stream);
                }
            }
            // With no stored password, the hash of the empty string is used, so an empty typed
            // password unlocks.
            GlobalSettings.Instance.Password = configuration.Password ?? PasswordUtils.HashPassword("");
            GlobalSettings.Instance.IdleTimer = configuration.IdleTimer;
            GlobalSettings.Instance.DefaultLanguage = configuration.DefaultLanguage;
            // The default language also becomes the shown one, which refreshes localized texts
            // through ResourceManagerService.
            GlobalSettings.Instance.CurrentLanguage = configuration.DefaultLanguage;
            Applications.Clear();
            foreach (var application in configuration.Applications)
            {
                Applications.Add(application);
            }
        }

        public static void SaveConfiguration()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigurationPath));
            using (var stream = File.Create(ConfigurationPath))
            {
                Serializer.Serialize(stream, new Configuration
                {
                    Applications = Applications.ToList(),
                    Password = GlobalSettings.Instance.Password,
                    IdleTimer = GlobalSettings.Instance.IdleTimer,
                    DefaultLanguage = GlobalSettings.Instance.DefaultLanguage
                });
            }
        }
    }

    /// <summary>
    /// The field initializers supply the defaults used when the file is missing or leaves out an
    /// element: no applications, no password, IdleTimer 120 and English. XmlSerializer writes the
    /// Password byte array as base64 text.
    /// </summary>
    public class Configuration
    {
        public List<ApplicationModel> Applications = new List<ApplicationModel>();
        public byte[] Password;
        public int IdleTimer = 120;
        public ELanguage DefaultLanguage = ELanguage.EN;
    }
}
