/*
 * One entry of the locked menu: a label in each language, a vector icon and the action to run.
 * Create builds three shared entries: one quits this application, and two reboot or shut down the
 * machine at once through the shutdown command. Each instance listens to ResourceManagerService,
 * so a language change raises a change for Label, which looks up the label in the current
 * language.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using Dymbrary.Localization;
using Dymbrary.ViewModels;

namespace Dymension.Modules.LockedMenu.ViewModel
{
    public class MenuControlViewModel : BaseViewModel
    {
        public static readonly MenuControlViewModel Quit = Create("Quitter", "Salir", "Quit", "M0,0 L10,10 M10,0 L0,10", () => Application.Current.Shutdown());
        public static readonly MenuControlViewModel Reboot = Create("Redémarrer", "Reiniciar", "Reboot", "M9,1 A5,5 0 1 0 10,5 M7,0 L10,1 L9,4", () => Process.Start("shutdown", "/r /t 0"));
        public static readonly MenuControlViewModel Shutdown = Create("Éteindre", "Apagar", "Shutdown", "M3,2 A5,5 0 1 0 7,2 M5,0 L5,5", () => Process.Start("shutdown", "/s /t 0"));

        public MenuControlViewModel()
        {
            ResourceManagerService.Instance.PropertyChanged += (sender, e) => OnPropertyChanged("Label");
        }

        public Dictionary<ELanguage, string> LocalizedLabel { get; set; }

        public Geometry IconData { get; set; }

        public Action Action { get; set; }

        /// <summary>
        /// Only entries marked safe run while the menu is locked. Create leaves this false, so the
        /// three shared entries need an unlock first.
        /// </summary>
        public bool IsSafe { get; set; }

        public string Label
        {
            // Throws KeyNotFoundException if the dictionary lacks the current language. Create
            // fills all three.
            get { return LocalizedLabel[ResourceManagerService.CurrentLanguage]; }
        }

        /// <summary>
        /// The icon string uses WPF path markup, parsed once when the shared entry is built.
        /// </summary>
        private static MenuControlViewModel Create(string fr, string es, string en, string icon, Action action)
        {
            return new MenuControlViewModel
            {
                LocalizedLabel = new Dictionary<ELanguage, string>
                {
                    { ELanguage.FR, fr },
                    { ELanguage.ES, es },
                    { ELanguage.EN, en }
                },
                IconData = Geometry.Parse(icon),
                Action = action
            };
        }
    }
}
