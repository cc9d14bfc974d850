/*
 * Starts the launcher. MEF builds ShellViewModel from the parts exported in this assembly, the
 * main window binds to it, and a widget window is made for its WidgetViewModel.
 */
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using Launcher.ViewModels;
using Launcher.Views;

namespace Launcher
{
    public partial class App : Application
    {
        public const string PackageId = "Launcher";

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            var container = new CompositionContainer(new AssemblyCatalog(typeof(App).Assembly));
            var shellViewModel = container.GetExportedValue<ShellViewModel>();
            MainWindow = new MainWindow { DataContext = shellViewModel };
            // The widget window is not shown here; it shows and hides itself on launch and close
            // events.
            new WidgetWindow(shellViewModel.WidgetViewModel);
            MainWindow.Show();
        }
    }
}
