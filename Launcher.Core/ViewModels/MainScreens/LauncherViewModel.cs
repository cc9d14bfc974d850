/*
 * Lists the configured applications. On LaunchCommand it publishes an ApplicationEvent carrying
 * the chosen entry, with Closed false, for whatever subscribes to start the application.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Dymbrary.Models;
using Dymbrary.ViewModels;
using Launcher.Core.DataManagers;
using Launcher.Core.Events;
using Prism.Commands;

namespace Launcher.Core.ViewModels.MainScreens
{
    public class LauncherViewModel : BaseViewModel, IRegion
    {
        public LauncherViewModel()
        {
            // This is DataWrapper's own collection, so configuration reloads appear here.
            Applications = DataWrapper.Applications;
            LaunchCommand = new DelegateCommand<ApplicationModel>(OnLaunch);
        }

        public ObservableCollection<ApplicationModel> Applications { get; private set; }

        public ICommand LaunchCommand { get; private set; }

        public void Close()
        {
            // Only this instance's reference is replaced, without notification. The shared
            // DataWrapper collection keeps its entries, as the tests check.
            Applications = new ObservableCollection<ApplicationModel>();
        }

        private void OnLaunch(ApplicationModel application)
        {
            LauncherAggregator.Instance.GetEvent<ApplicationEvent>().Publish(new ApplicationEventArgs { Sender = this, App = application });
        }
    }
}
