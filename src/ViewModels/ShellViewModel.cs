/*
 * Hosts the launcher shell: ShellViewModel builds the start screen, launcher and settings regions
 * and moves CurrentRegion between them in response to their events, the idle timer and the lock
 * menu. It keeps the shared VisualProperties flags in step with each switch. WidgetViewModel runs
 * one external application at a time from an ApplicationModel and tracks its process. When that
 * process exits or is closed, WidgetViewModel tears it down and publishes a closed
 * ApplicationEvent. The event returns to the shell's OnAppEvent, which clears the launched and
 * background-lock flags; an open request while an app runs only re-raises ApplicationLaunched.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Dymension.Modules.LockedMenu.ViewModel;
using Dymbrary.Models;
using Dymbrary.ViewModels;
using Dymension.Modules.LockedMenu.Model;
using Launcher.Core.DataManagers;
using Launcher.Core.Helpers;
using Launcher.Core.Models;
using Launcher.Core.ViewModels.MainScreens;
using System.ComponentModel.Composition;
using Dymbrary.Localization;
using Launcher.Core.Events;
using Launcher.Core.Resources;
using Dymbrary.Utils;
using System.Collections.Generic;
using NLog;
using Prism.Commands;

namespace Launcher.ViewModels
{
    /// <summary>
    /// Exported for MEF composition; the importing constructor takes no parameters, so every child
    /// view model and the lock menu are built inline.
    /// </summary>
    [Export]
    public class ShellViewModel : AbstractContainer
    {
        private LauncherViewModel _launcherViewModel;
        private SettingsViewModel _settingsViewModel;
        private StartScreenViewModel _startScreenViewModel;
        private WidgetViewModel _widgetViewModel;
        private ICommand _validatePasswordCommand;
        private ScreenMenuViewModel _screenMenuViewModel;

        public LauncherViewModel LauncherViewModel
        {
            get { return _launcherViewModel; }
            set
            {
                _launcherViewModel = value;
                OnPropertyChanged("LauncherViewModel");
            }
        }

        public SettingsViewModel SettingsViewModel
        {
            get { return _settingsViewModel; }
            set
            {
                _settingsViewModel = value;
                OnPropertyChanged("SettingsViewModel");
            }
        }

        public StartScreenViewModel StartScreenViewModel
        {
            get { return _startScreenViewModel; }
            set
            {
                _startScreenViewModel = value;
                OnPropertyChanged("StartScreenViewModel");
            }
        }

        public WidgetViewModel WidgetViewModel
        {
            get { return _widgetViewModel; }
            set
            {
                _widgetViewModel = value;
                OnPropertyChanged("WidgetViewModel");
            }
        }

        public ScreenMenuViewModel ScreenMenuViewModel
        {
            get { return _screenMenuViewModel; }
            set
            {
                _screenMenuViewModel = value;
                OnPropertyChanged("ScreenMenuViewModel");
            }
        }

        public ICommand ValidatePasswordCommand
        {
            get { return _validatePasswordCommand; }
            set
            {
                _validatePasswordCommand = value;
                OnPropertyChanged("ValidatePasswordCommand");
            }
        }

        public ICommand CloseCommand { get; set; }

        /// <summary>
        /// Bound to the Full/Grid layout toggle handled by OnSwitch.
        /// </summary>
        public ICommand SwitchingViewCommand { get; set; }

        [ImportingConstructor]
        public ShellViewModel()
        {
            // The order matters: Regions must exist before CurrentRegion is set, and Load runs
            // before the lock menu is built, so GlobalSettings.Instance.Password is read after
            // DataWrapper.LoadConfiguration.
            SwitchingViewCommand = new DelegateCommand(OnSwitch);
            VisualProperties.Instance.IsKeyboardVisible = false;
            CloseCommand = new DelegateCommand(Close);
            LauncherViewModel = new LauncherViewModel();
            SettingsViewModel = new SettingsViewModel();
            // Closing settings reloads the configuration and returns to the launcher region.
            SettingsViewModel.CloseSettingRequested += SettingsViewModelOnCloseSetting;
            StartScreenViewModel = new StartScreenViewModel
            {
                VideoPath = @"C:\ProgramData\Brightwave\LauncherV2\Background 3 Loop.mp4"
            };
            // The start screen's enter button is the only route from the start screen into the
            // launcher region.
            StartScreenViewModel.EnterButtonTouched += OnLauncherEntered;

            Regions = new ObservableCollection<IRegion>
            {
                StartScreenViewModel, 
                LauncherViewModel, 
                SettingsViewModel
            };
            CurrentRegion = StartScreenViewModel;
            // Kept in step with CurrentRegion because the idle timer and OnLauncherEntered check
            // and clear this flag.
            VisualProperties.Instance.IsStartScreenVisible = true;
            Load();
            // The lock menu holds a settings entry built here, followed by the shared Quit, Reboot
            // and Shutdown entries.
            var menuList = new List<MenuControlViewModel>
            {
                new MenuControlViewModel()
                {
                    LocalizedLabel = new Dictionary<ELanguage, string>
                        {
                            { ELanguage.FR, "Configurer" },
                            { ELanguage.ES, "Configuración" },
                            { ELanguage.EN, "Settings" },

                        },
                    IconData = System.Windows.Media.Geometry.Parse(
                        "M7.7,1.3C6.4,0,4.5-0.3,2.8,0.3l3.1,3.1c0.2,0.2,0.2,0.5,0,0.6L4,5.9c-0.2,0.2-0.5,0.2-0.6,0L0.3,2.8c-0.6,1.6-0.3,3.5,1,4.9C2.5,8.8,4,9.2,5.5,8.9l6,6c0.9,0.9,2.5,0.9,3.4,0c0.9-0.9,0.9-2.5,0-3.4c0,0,0,0,0,0l-6-6C9.2,4,8.8,2.5,7.7,1.3z M14,14c-0.5,0.5-1.2,0.5-1.7,0c-0.5-0.5-0.5-1.2,0-1.7c0.5-0.5,1.2-0.5,1.7,0C14.5,12.8,14.5,13.6,14,14z"),
                    Action = () =>
                        {
                            // Settings always open in the default language, whatever language the
                            // user last chose.
                            GlobalSettings.Instance.CurrentLanguage = GlobalSettings.Instance.DefaultLanguage;
                            this.CurrentRegion = SettingsViewModel;
                            VisualProperties.Instance.IsSettingsVisible = true;
                        },
                    IsSafe = false
                },
                MenuControlViewModel.Quit,
                MenuControlViewModel.Reboot,
                MenuControlViewModel.Shutdown
            };

            // The password given here is a snapshot, so SettingsViewModelOnCloseSetting pushes it
            // again after settings may have changed it.
            ScreenMenuViewModel = new ScreenMenuViewModel(ELockScreenType.LockWithUnlock, menuList,
                GlobalSettings.Instance.Password);
           this.WidgetViewModel = new WidgetViewModel();
            // Both launch requests and the closed notices that WidgetViewModel.CloseApp publishes
            // arrive through this one subscription.
            LauncherAggregator.Instance.GetEvent<ApplicationEvent>().Subscribe(OnAppEvent);
            DataWrapper.KeyBoardViewModel.EscapePressed += OnEscapePressed;

        
            // DispatcherTimer ticks on the UI thread, so IdleTimerOnTick can change CurrentRegion
            // and keyboard focus directly.
            var idleTimer = new DispatcherTimer();
            idleTimer.Tick += IdleTimerOnTick;
            // Interval starts at zero, so adding two seconds gives a two-second tick period.
            idleTimer.Interval += new TimeSpan(0,0,0,2);
            idleTimer.Start();

            VisualProperties.Instance.VisualStateChanged += InstanceOnVisualStateChanged;

            string rootDirectory;
            // The update runs at Render priority through BeginInvoke, so it starts after the
            // constructor returns rather than inside it.
            if (AutoUpdaterUtils.IsInstalledWithSquirrel(App.PackageId, out rootDirectory))
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, (Action)(() => AutoUpdaterUtils.AutoUpdate(App.PackageId, rootDirectory)));
            }
        }

        /// <summary>
        /// Switching to Grid replaces all merged dictionaries with the grid theme, while Full
        /// clears them and falls back to the application's base resources.
        /// </summary>
        private void InstanceOnVisualStateChanged(object sender, EVisualState eVisualState)
        {
            switch (eVisualState)
            {
                case EVisualState.Grid:

                    ResourceDictionary resourceDictionary = new ResourceDictionary { Source = new Uri("/Launcher.Core;component/Themes/Grid/gridTheme.xaml", UriKind.Relative) };
                    Application.Current.Resources.MergedDictionaries.Clear();
                    Application.Current.Resources.MergedDictionaries.Add(resourceDictionary);
                    break;
                case EVisualState.Full:
                    Application.Current.Resources.MergedDictionaries.Clear();
                    break;
            }
        }

        private void OnSwitch()
        {
            // Any state other than Full or Grid is left unchanged.
            switch (VisualProperties.Instance.VisualState)
            {
                case EVisualState.Full:
                    VisualProperties.Instance.VisualState = EVisualState.Grid;
                    break;
                case EVisualState.Grid:
                    VisualProperties.Instance.VisualState = EVisualState.Full;
                    break;
            }
            // Prints the current managed heap size, without forcing a collection, to the console.
            Console.WriteLine(GC.GetTotalMemory(false));
        }

        /// <summary>
        /// Sends the shell back to the start screen once input has been idle for
        /// GlobalSettings.Instance.IdleTimer seconds. For example, with a value of 60 the switch
        /// happens on the first tick after 60 seconds of idleness, up to two seconds late.
        /// </summary>
        private void IdleTimerOnTick(object sender, EventArgs eventArgs)
        {
            var info = IdleTimeDetector.GetIdleTimeInfo();
            // On the start screen there is nothing to time out, so the idle check is skipped
            // entirely.
            if (CurrentRegion is StartScreenViewModel) return;
            if (info.IdleTime.TotalSeconds >= GlobalSettings.Instance.IdleTimer && !VisualProperties.Instance.IsStartScreenVisible && !VisualProperties.Instance.IsSettingsVisible)
            {
                // A running external app is killed first, so the start screen does not sit behind
                // it.
                if (VisualProperties.Instance.AppLaunched)
                {
                    this.WidgetViewModel.CloseCommand.Execute(null);
                }
                VisualProperties.Instance.IsStartScreenVisible = true;
                CurrentRegion = StartScreenViewModel;
                // Clearing focus is queued after the region change, which drops focus from
                // controls in the region being left.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, (Action)Keyboard.ClearFocus);
            }
        }

        private void OnLauncherEntered(object sender, EventArgs e)
        {
            VisualProperties.Instance.IsStartScreenVisible = false;
            VisualProperties.Instance.IsSettingsVisible = false;
            CurrentRegion = LauncherViewModel;
        }
        
        private void OnEscapePressed()
        {
            VisualProperties.Instance.IsKeyboardVisible = false;
        }

        private void SettingsViewModelOnCloseSetting(object sender, EventArgs eventArgs)
        {
            // The configuration is reloaded synchronously on the UI thread, so the launcher region
            // shown next already sees the saved settings.
            Application.Current.Dispatcher.Invoke(DataWrapper.LoadConfiguration);
            Console.WriteLine(GC.GetTotalMemory(false) + " Setting Closed");
            CurrentRegion = LauncherViewModel;
            VisualProperties.Instance.IsSettingsVisible = false;
            ScreenMenuViewModel.BytePassword = GlobalSettings.Instance.Password;
        }

        //OnAppLaunchOrClose
        private void OnAppEvent(ApplicationEventArgs obj)
        {
            // Closed notices come from WidgetViewModel.CloseApp, and they only reset the shared
            // flags.
            if (obj.Closed)
            {
                VisualProperties.Instance.AppLaunched = false;
                VisualProperties.Instance.LockBackground = false;
                return;
            }
            // Only one app runs at a time, so a second launch request just raises
            // ApplicationLaunched again for the current one.
            if (VisualProperties.Instance.AppLaunched)
            {
                this.WidgetViewModel.BringToFront();
                return;
            }
            WidgetViewModel.StartApp(obj.App);
        }

        public void Load()
        {
            // The string resources are registered before the language is reapplied, so the setter
            // rerun on the next line can resolve localized strings.
            ResourceManagerService.RegisterManager("LocalizableStrings", LocalizableStrings.ResourceManager, true);
            GlobalSettings.Instance.CurrentLanguage = GlobalSettings.Instance.CurrentLanguage;
            DataWrapper.LoadConfiguration();
        }


        /// <summary>
        /// Stops the launcher, kills any running external app, and then shuts down the WPF
        /// application.
        /// </summary>
        private void Close()
        {
            _launcherViewModel.Close();
            WidgetViewModel.CloseApp();
            Application.Current.Shutdown();
        }
    }
    /// <summary>
    /// Owns the single external process started from the launcher. Its ApplicationLaunched and
    /// ApplicationClosed events mark the start and end of that process.
    /// </summary>
    public class WidgetViewModel : BaseViewModel
    {
        public event EventHandler ApplicationLaunched;
        protected virtual void OnApplicationLaunched()
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot leave a null delegate.
            EventHandler handler = ApplicationLaunched;
            if (handler != null) handler(this, new EventArgs());
        }

        public event EventHandler ApplicationClosed;
        protected virtual void OnApplicationClosed()
        {
            EventHandler handler = ApplicationClosed;
            if (handler != null) handler(this, new EventArgs());
        }

        /// <summary>
        /// Null whenever no external app is running, and CloseApp resets it to null.
        /// </summary>
        public Process CurrentProcess;
        /// <summary>
        /// Together with _omniAppsConfig, this remembers which configuration folder StartApp
        /// renamed, so CloseApp can rename it back.
        /// </summary>
        private bool _isOmnitapps;
        private bool _closeButtonVisible;

        public bool CloseButtonVisible
        {
            get { return _closeButtonVisible; }
            set
            {
                _closeButtonVisible = value;
                OnPropertyChanged("CloseButtonVisible");
            }
        }

        private string _omniAppsConfig;
        public ICommand CloseCommand { get; set; }

        public WidgetViewModel()
        {
            CloseCommand = new DelegateCommand(OnClose);
        }

        private void OnClose()
        {
            CloseApp();
        }

        public void StartApp(ApplicationModel appModel)
        {
            string appPath = appModel.AppPath;
            // A path of the form %NAME%rest is split on '%' into ["", "NAME", "rest"]. For
            // example, "%APPDATA%\Tool\t.exe" becomes the full path of the APPDATA directory
            // followed by "\Tool\t.exe".
            if (appModel.AppPath.Contains("%"))
            {
                var array = appModel.AppPath.Split('%');
                var envName = array[1];
                var pathName = new DirectoryInfo(Environment.GetEnvironmentVariable(envName)).FullName;
                appPath = pathName + array[2];
            }

            // If the resolved file does not exist, nothing is started and no flags change.
            if (File.Exists(appPath))
            {
                var path = System.IO.Path.GetDirectoryName(appPath);
                var p = new Process()
                {
                    StartInfo = { FileName = appPath, WorkingDirectory = path }
                };
                if (appModel.IsOmnitapps)
                {
                    var documentPath = System.IO.Path.Combine(Environment.ExpandEnvironmentVariables("%userprofile%"), @"Documents\Omnitapps");
                    // When the configuration folder exists, "Cfg - export" is renamed to "zCfg -
                    // export" for as long as the app runs.
                    if (Directory.Exists(documentPath + @"\" + appModel.OmnitappsConfigurationName+ " - export"))
                    {
                        Directory.Move(documentPath + @"\" + appModel.OmnitappsConfigurationName + " - export", documentPath + @"\z" + appModel.OmnitappsConfigurationName + " - export");
                    }
                    _isOmnitapps = true;
                    _omniAppsConfig = appModel.OmnitappsConfigurationName;
                }
                try
                {
                    CloseButtonVisible = appModel.IsClosable;
                    p.Start();

                    CurrentProcess = p;
                    // EnableRaisingEvents must be true for the Exited event to fire when the user
                    // quits the app.
                    CurrentProcess.EnableRaisingEvents = true;
                    CurrentProcess.Exited += OnAppClosed;
                    OnApplicationLaunched();
                    VisualProperties.Instance.AppLaunched = true;
                    VisualProperties.Instance.LockBackground = true;
                }
                catch (Exception e)
                {
                    // If the start fails, the exception is logged at Debug level and the shared
                    // flags are cleared.
                    VisualProperties.Instance.AppLaunched = false;
                    VisualProperties.Instance.LockBackground = false;
                    LogManager.GetCurrentClassLogger().Debug(e);
                }
            }
        }

        private void OnAppClosed(object sender, EventArgs e)
        {
            // Exited fires on a worker thread, so CloseApp is marshalled onto the UI thread.
            Application.Current.Dispatcher.BeginInvoke((Action)CloseApp);
        }

        /// <summary>
        /// Can be called with no process running. In that case it skips teardown but still
        /// publishes a closed ApplicationEvent.
        /// </summary>
        public void CloseApp()
        {
            if (CurrentProcess != null)
            {
                // The app is killed only when it is still running; when it exits on its own, the
                // process is just released.
                if (!CurrentProcess.HasExited)
                {
                    CurrentProcess.Kill();
                }
                // The Exited handler is detached before Dispose, so a late Exited event cannot
                // queue a second CloseApp.
                CurrentProcess.Exited -= OnAppClosed;
                CurrentProcess.Dispose();
                CurrentProcess = null;
                OnApplicationClosed();
            }
            if (_isOmnitapps)
            {
                var documentPath = System.IO.Path.Combine(Environment.ExpandEnvironmentVariables("%userprofile%"), @"Documents\Omnitapps");
                // Reverses the rename done in StartApp, turning "zCfg - export" back into "Cfg -
                // export".
                if (Directory.Exists(documentPath + @"\z" + _omniAppsConfig + " - export"))
                {
                    Directory.Move(documentPath + @"\z" + _omniAppsConfig + " - export", documentPath + @"\" + _omniAppsConfig + " - export");
                }
                _isOmnitapps = false;
                _omniAppsConfig = "";
            }
            LauncherAggregator.Instance.GetEvent<ApplicationEvent>().Publish(new ApplicationEventArgs() { Sender = this, Closed = true });
        }

        /// <summary>
        /// Raises ApplicationLaunched again for the current app without starting a new process.
        /// </summary>
        public void BringToFront()
        {
            OnApplicationLaunched();
        }
    }
}
