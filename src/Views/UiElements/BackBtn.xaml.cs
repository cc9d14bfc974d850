/*
 * A touch swipe-back control. Dragging the inner BtnRetour left past a margin of 30 snaps it to
 * 10. Releasing it there raises the bubbling BackButtonCompute event and resets the margin to
 * 66.5, and a mouse press raises the event directly. Touch and manipulation handlers move State
 * through Press, Manipulation, Normal and Released for styling.
 */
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

        /// <summary>
        /// A bubbling routed event, so ancestor elements can handle a back gesture without a direct
        /// reference to this control.
        /// </summary>
        public static readonly RoutedEvent BackButtonComputeEvent =
            EventManager.RegisterRoutedEvent("BackButtonCompute", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(BackBtn));

        public event RoutedEventHandler BackButtonCompute
        {
            add { AddHandler(BackButtonComputeEvent, value); }
            remove { RemoveHandler(BackButtonComputeEvent, value); }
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
        
        /// <summary>
        /// Follows only the horizontal drag, and only while the new left margin stays at or below
        /// 67. For example, starting from 66.5, a drag of -40 gives 26.5, which is under 30, so the
        /// margin snaps to 10.
        /// </summary>
        private void BackBtn_OnManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            BackBtn backBtn = sender as BackBtn;
            if (backBtn != null)
            {
                if (backBtn.BtnRetour.Margin.Left + e.DeltaManipulation.Translation.X <= 67)
                {
                    backBtn.BtnRetour.Margin = new Thickness(
                        backBtn.BtnRetour.Margin.Left + e.DeltaManipulation.Translation.X,
                        backBtn.BtnRetour.Margin.Top,
                        backBtn.BtnRetour.Margin.Right,
                        backBtn.BtnRetour.Margin.Bottom);

                    if (backBtn.BtnRetour.Margin.Left < 30)
                    {
                        backBtn.BtnRetour.Margin = new Thickness(
                            10,
                            backBtn.BtnRetour.Margin.Top,
                            backBtn.BtnRetour.Margin.Right,
                            backBtn.BtnRetour.Margin.Bottom);
                    }

                }
            }
        }

        private void BackBtn_OnManipulationCompleted(object sender, ManipulationCompletedEventArgs e)
        {
            BackBtn backBtn = sender as BackBtn;
            if (backBtn != null)
            {
                // The event fires only when the drag ended on the snapped margin of 10. A release
                // at 46.5 raises nothing and leaves the button where it stopped.
                if (backBtn.BtnRetour.Margin.Left == 10)
                {
                    RaiseEvent(new RoutedEventArgs(BackButtonComputeEvent));
                    backBtn.BtnRetour.Margin = new Thickness(
                        66.5,
                        backBtn.BtnRetour.Margin.Top,
                        backBtn.BtnRetour.Margin.Right,
                        backBtn.BtnRetour.Margin.Bottom);
                    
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

        /// <summary>
        /// A mouse press goes straight to the back action, with no drag needed.
        /// </summary>
        private void BackBtn_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            RaiseEvent(new RoutedEventArgs(BackButtonComputeEvent));
        }
    }
}
