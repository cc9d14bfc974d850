using System;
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
            widgetViewModel.ApplicationLaunched += (sender, e) => Dispatcher.BeginInvoke((Action)Show);
            widgetViewModel.ApplicationClosed += (sender, e) => Dispatcher.BeginInvoke((Action)Hide);
        }
    }
}
