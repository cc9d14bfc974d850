/*
 * Small window bound to a WidgetViewModel that appears while a launched application runs and hides
 * when it is closed.
 */
using System.Windows;
using Launcher.ViewModels;

namespace Launcher.Views
{
    public partial class WidgetWindow : Window
    {
        public WidgetWindow(WidgetViewModel widgetViewModel)
        {
            InitializeComponent();
            DataContext = widgetViewModel;
            widgetViewModel.ApplicationLaunched += (sender, e) => Show();
            widgetViewModel.ApplicationClosed += (sender, e) => Hide();
        }
    }
}
