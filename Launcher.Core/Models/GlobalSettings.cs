/*
 * Process-wide settings kept in one Instance. CurrentLanguage is stored in ResourceManagerService,
 * so setting it refreshes localized texts. DataWrapper loads and saves the other settings.
 */
using Dymbrary.Localization;

namespace Launcher.Core.Models
{
    public class GlobalSettings
    {
        public static readonly GlobalSettings Instance = new GlobalSettings();

        public ELanguage CurrentLanguage
        {
            get { return ResourceManagerService.CurrentLanguage; }
            set { ResourceManagerService.CurrentLanguage = value; }
        }

        public ELanguage DefaultLanguage { get; set; }

        public byte[] Password { get; set; }

        public int IdleTimer { get; set; }
    }
}
