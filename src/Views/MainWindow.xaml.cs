/*
 * Event handlers for the main window. They restart the start video, close settings, pass typed
 * passwords to the view models and ask the screen menu to unlock.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Dymension.Modules.LockedMenu.ViewModel;
using Launcher.Core.ViewModels.MainScreens;

namespace Launcher.Views
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void OnVideoReplay(object sender, RoutedEventArgs e)
        {
            var video = (MediaElement)sender;
            // The video is rewound before Play, so it starts again from its first frame.
            video.Position = TimeSpan.Zero;
            video.Play();
        }

        private void OnSettingsBack(object sender, RoutedEventArgs e)
        {
            ((SettingsViewModel)((FrameworkElement)sender).DataContext).Close();
        }

        private void OnNewPassword(object sender, RoutedEventArgs e)
        {
            // PasswordBox.Password cannot be data-bound, so each change is copied to NewPassword
            // here.
            var passwordBox = (PasswordBox)sender;
            ((SettingsViewModel)passwordBox.DataContext).NewPassword = passwordBox.Password;
        }

        private void OnUnlock(object sender, RoutedEventArgs e)
        {
            ((ScreenMenuViewModel)MenuPassword.DataContext).Unlock(MenuPassword.Password);
            // Clearing the box means each unlock attempt starts from an empty field.
            MenuPassword.Clear();
        }
    }
}
