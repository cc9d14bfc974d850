/*
 * Edits the launcher settings. Idle timer and default language are read and written straight
 * through GlobalSettings, and Languages gives every ELanguage value for a picker. Close hashes and
 * stores a new password if one was typed, saves the whole configuration, then raises
 * CloseSettingRequested.
 */
using System;
using Dymbrary.Localization;
using Dymbrary.Utils;
using Dymbrary.ViewModels;
using Launcher.Core.DataManagers;
using Launcher.Core.Models;

namespace Launcher.Core.ViewModels.MainScreens
{
    public class SettingsViewModel : BaseViewModel, IRegion
    {
        public event EventHandler CloseSettingRequested;

        public string NewPassword { get; set; }

        public int IdleTimer
        {
            get { return GlobalSettings.Instance.IdleTimer; }
            set { GlobalSettings.Instance.IdleTimer = value; }
        }

        public ELanguage DefaultLanguage
        {
            get { return GlobalSettings.Instance.DefaultLanguage; }
            // This changes only the saved default, not the language shown now.
            set { GlobalSettings.Instance.DefaultLanguage = value; }
        }

        public Array Languages
        {
            get { return Enum.GetValues(typeof(ELanguage)); }
        }

        public void Close()
        {
            if (!string.IsNullOrEmpty(NewPassword))
            {
                GlobalSettings.Instance.Password = PasswordUtils.HashPassword(NewPassword);
                // Because the field is cleared, a second Close saves again without rehashing and
                // keeps the stored hash.
                NewPassword = null;
            }
            DataWrapper.SaveConfiguration();
            EventHandler handler = CloseSettingRequested;
            if (handler != null) handler(this, new EventArgs());
        }
    }
}
