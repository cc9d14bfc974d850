/*
 * xUnit tests that drive the launcher's view models end to end on a Unix-like system. Each test
 * gets a fresh temporary folder holding an executable shell script and a plain text file. The
 * constructor points LAUNCHER_APPS, userprofile and the configuration path at that folder and
 * records the last ApplicationEvent. The tests cover starting and closing an application, failed
 * starts, renaming of an export folder, loading and saving configuration, and localized texts.
 * Parallel runs are off because the tests share static singletons and environment variables.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Dymbrary.Localization;
using Dymbrary.Models;
using Dymbrary.Utils;
using Launcher.Core.DataManagers;
using Launcher.Core.Events;
using Launcher.Core.Models;
using Launcher.Core.Resources;
using Launcher.Core.ViewModels.MainScreens;
using Launcher.ViewModels;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Launcher.Tests
{
    public class LauncherTests : IDisposable
    {
        private readonly string _directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// The last ApplicationEvent received, written by the subscription made in the constructor.
        /// </summary>
        private ApplicationEventArgs _published;

        public LauncherTests()
        {
            Directory.CreateDirectory(_directory);
            // The script only sleeps, so a started application stays alive until the launcher ends
            // it.
            File.WriteAllText(Path.Combine(_directory, "app.sh"), "#!/bin/sh\nexec sleep 60\n");
            // An existing file without execute permission, used by the failed-start test.
            File.WriteAllText(Path.Combine(_directory, "plain.txt"), "");
            // Waiting for chmod ensures the script is executable before any test tries to start
            // it.
            Process.Start("chmod", "+x " + Path.Combine(_directory, "app.sh")).WaitForExit();
            Environment.SetEnvironmentVariable("LAUNCHER_APPS", _directory);
            // Redirecting userprofile puts the Documents folder used by the export test inside the
            // temporary folder.
            Environment.SetEnvironmentVariable("userprofile", _directory);
            // Earlier tests' subscriptions stay in the shared aggregator, but each one writes to
            // its own instance, so this field holds only events seen since this test began.
            LauncherAggregator.Instance.GetEvent<ApplicationEvent>().Subscribe(args => _published = args);
            // Keeps configuration reads and writes inside the temporary folder instead of the
            // shared application data folder.
            DataWrapper.ConfigurationPath = Path.Combine(_directory, "Configuration.xml");
        }

        public void Dispose()
        {
            // Recursive delete removes the script, the text file, any export folders and the saved
            // configuration.
            Directory.Delete(_directory, true);
        }

        /// <summary>
        /// Follows the real launch path: the launch command publishes an ApplicationEvent, the test
        /// checks that it carries the same model, and the widget then starts that model.
        /// </summary>
        private WidgetViewModel Launch(ApplicationModel application)
        {
            var widget = new WidgetViewModel();
            new LauncherViewModel().LaunchCommand.Execute(application);
            Assert.Same(application, _published.App);
            widget.StartApp(_published.App);
            return widget;
        }

        [Fact]
        public void TappedApplicationRunsUntilItsCloseButton()
        {
            // The %LAUNCHER_APPS% variable was set in the constructor, so this path must expand to
            // the temporary script.
            var widget = Launch(new ApplicationModel { AppPath = "%LAUNCHER_APPS%/app.sh", IsClosable = true });
            var processId = widget.CurrentProcess.Id;
            Assert.True(VisualProperties.Instance.AppLaunched);
            Assert.True(widget.CloseButtonVisible);

            widget.CloseCommand.Execute(null);

            Assert.True(_published.Closed);
            Assert.Null(widget.CurrentProcess);
            // The process must be gone within five seconds; its /proc entry disappears once it has
            // exited and been reaped.
            Assert.True(SpinWait.SpinUntil(() => !Directory.Exists("/proc/" + processId), 5000));
        }

        [Fact]
        public void ApplicationThatCannotStartLeavesTheLauncherFree()
        {
            // One path does not exist and the other is not executable; neither may leave a current
            // process.
            foreach (var name in new[] { "missing.sh", "plain.txt" })
            {
                Assert.Null(Launch(new ApplicationModel { AppPath = Path.Combine(_directory, name) }).CurrentProcess);
            }
            // A failed start may not leave the launcher marked as running an application or with
            // its background locked.
            Assert.False(VisualProperties.Instance.AppLaunched);
            Assert.False(VisualProperties.Instance.LockBackground);
        }

        [Fact]
        public void OmnitappsExportIsHiddenWhileItsApplicationRuns()
        {
            var documents = Path.Combine(_directory, @"Documents\Omnitapps");
            Directory.CreateDirectory(documents + @"\Museum - export");

            var widget = Launch(new ApplicationModel { AppPath = "%LAUNCHER_APPS%/app.sh", IsOmnitapps = true, OmnitappsConfigurationName = "Museum" });
            // While the application runs, the export folder carries a z prefix; closing the
            // application restores the original name.
            Assert.True(Directory.Exists(documents + @"\zMuseum - export"));

            widget.CloseApp();
            Assert.True(Directory.Exists(documents + @"\Museum - export"));
        }

        [Fact]
        public void ConfigurationFileFillsSettingsAndApplicationsOrGivesDefaults()
        {
            // No configuration file exists yet, so the Configuration defaults apply.
            DataWrapper.LoadConfiguration();
            Assert.Equal(PasswordUtils.HashPassword(""), GlobalSettings.Instance.Password);
            Assert.Equal(120, GlobalSettings.Instance.IdleTimer);
            Assert.Equal(ELanguage.EN, GlobalSettings.Instance.CurrentLanguage);

            // The password element holds the base64 form of the hash, as XmlSerializer writes byte
            // arrays.
            File.WriteAllText(DataWrapper.ConfigurationPath, "<Configuration><Applications><ApplicationModel><Name>Quiz</Name>"
                + "<IsClosable>true</IsClosable></ApplicationModel></Applications><Password>" + Convert.ToBase64String(PasswordUtils.HashPassword("1234"))
                + "</Password><IdleTimer>30</IdleTimer><DefaultLanguage>ES</DefaultLanguage></Configuration>");
            DataWrapper.LoadConfiguration();

            Assert.Equal(PasswordUtils.HashPassword("1234"), GlobalSettings.Instance.Password);
            Assert.Equal(30, GlobalSettings.Instance.IdleTimer);
            Assert.Equal(ELanguage.ES, GlobalSettings.Instance.CurrentLanguage);
            // Close on one view model must not empty the shared list that the next view model
            // sees.
            new LauncherViewModel().Close();
            var application = Assert.Single(new LauncherViewModel().Applications);
            Assert.Equal("Quiz", application.Name);
            Assert.True(application.IsClosable);
        }

        [Fact]
        public void ClosedSettingsAreSavedAndReloaded()
        {
            DataWrapper.LoadConfiguration();
            // The initializer writes the idle timer and language through the view model into
            // GlobalSettings before Close saves them.
            var settings = new SettingsViewModel { NewPassword = "secret", IdleTimer = 45, DefaultLanguage = ELanguage.FR };
            var closed = false;
            settings.CloseSettingRequested += (sender, e) => closed = true;
            settings.Close();
            // A second Close checks that saving again keeps the hash of the password typed the
            // first time.
            settings.Close();
            // Reloading from the file proves that the values were saved, not just kept in memory.
            DataWrapper.LoadConfiguration();

            Assert.True(closed);
            Assert.Equal(PasswordUtils.HashPassword("secret"), GlobalSettings.Instance.Password);
            Assert.Equal(45, GlobalSettings.Instance.IdleTimer);
            Assert.Equal(ELanguage.FR, GlobalSettings.Instance.CurrentLanguage);
        }

        [Fact]
        public void TextsFollowTheCurrentLanguage()
        {
            // Without a default manager, the indexer lookups below would throw.
            ResourceManagerService.RegisterManager("LocalizableStrings", LocalizableStrings.ResourceManager, true);

            // Setting the language through GlobalSettings passes it to ResourceManagerService,
            // which then looks texts up in the fr culture.
            GlobalSettings.Instance.CurrentLanguage = ELanguage.FR;
            Assert.Equal("Touchez pour commencer", ResourceManagerService.Instance["TouchToStart"]);
            GlobalSettings.Instance.CurrentLanguage = ELanguage.ES;
            Assert.Equal("Toque para empezar", ResourceManagerService.Instance["TouchToStart"]);
        }
    }
}
