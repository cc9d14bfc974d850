using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Launcher.Core.Models;

namespace Launcher.Views.UiElements
{
    /// <summary>
    /// Logique d'interaction pour BackBtn.xaml
    /// </summary>
    public partial class BackBtn : UserControl
    {
        #region RoutedEvent

        public static readonly RoutedEvent BactButtonComputeEvent =
            EventManager.RegisterRoutedEvent("BactButtonCompute", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(BackBtn));

        public event RoutedEventHandler BactButtonCompute
        {
            add { AddHandler(BactButtonComputeEvent, value); }
            remove { RemoveHandler(BactButtonComputeEvent, value); }
        }
        #endregion


        public EBackBtnState State
        {
            get { return (EBackBtnState)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        // Using a DependencyProperty as the backing store for State.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register("State", typeof(EBackBtnState), typeof(BackBtn), new PropertyMetadata(EBackBtnState.Normal));


        public BackBtn()
        {
            InitializeComponent();

        }
        
        private void BackBtn_OnManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            BackBtn btnSwitch = sender as BackBtn;
            if (btnSwitch != null)
            {
                if (btnSwitch.BthRetour.Margin.Left + e.DeltaManipulation.Translation.X <= 67)
                {
                    btnSwitch.BthRetour.Margin = new Thickness(
                        btnSwitch.BthRetour.Margin.Left + e.DeltaManipulation.Translation.X,
                        btnSwitch.BthRetour.Margin.Top,
                        btnSwitch.BthRetour.Margin.Right,
                        btnSwitch.BthRetour.Margin.Bottom);

                    if (btnSwitch.BthRetour.Margin.Left < 30)
                    {
                        btnSwitch.BthRetour.Margin = new Thickness(
                            10,
                            btnSwitch.BthRetour.Margin.Top,
                            btnSwitch.BthRetour.Margin.Right,
                            btnSwitch.BthRetour.Margin.Bottom);
                    }

                }
            }
        }

        private void BackBtn_OnManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            BackBtn btnSwitch = sender as BackBtn;
            if (btnSwitch != null)
            {
                if (btnSwitch.BthRetour.Margin.Left == 10)
                {
                    RaiseEvent(new RoutedEventArgs(BactButtonComputeEvent));
                    btnSwitch.BthRetour.Margin = new Thickness(
                        66.5,
                        btnSwitch.BthRetour.Margin.Top,
                        btnSwitch.BthRetour.Margin.Right,
                        btnSwitch.BthRetour.Margin.Bottom);
                    
                }

            }
            State = EBackBtnState.Released;
        }

        private void BackBtn_OnTouchDown(object sender, TouchEventArgs e)
        {
            State = EBackBtnState.Press;
        }

        private void BackBtn_OnTouchUp(object sender, TouchEventArgs e)
        {
            State = EBackBtnState.Normal;
        }

        private void BackBtn_OnManipulationStarting(object sender, ManipulationStartingEventArgs e)
        {
            State = EBackBtnState.Manipulation;
        }

        private void BackBtn_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(BactButtonComputeEvent));
        }
    }
}
