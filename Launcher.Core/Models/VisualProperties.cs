/*
 * Shared view state of the launcher, kept in one Instance. Only LockBackground raises
 * PropertyChanged; the plain auto-properties notify nobody when they change. VisualState reports
 * changes through its own VisualStateChanged event instead.
 */
using System;
using Dymbrary.ViewModels;

namespace Launcher.Core.Models
{
    public class VisualProperties : BaseViewModel
    {
        public static readonly VisualProperties Instance = new VisualProperties();
        private bool _lockBackground;
        private EVisualState _visualState;

        public event EventHandler<EVisualState> VisualStateChanged;

        public bool IsKeyboardVisible { get; set; }

        public bool IsStartScreenVisible { get; set; }

        public bool IsSettingsVisible { get; set; }

        public bool AppLaunched { get; set; }

        public bool LockBackground
        {
            get { return _lockBackground; }
            set
            {
                _lockBackground = value;
                OnPropertyChanged("LockBackground");
            }
        }

        public EVisualState VisualState
        {
            get { return _visualState; }
            set
            {
                // The event is raised on every set, even when the value is unchanged.
                _visualState = value;
                EventHandler<EVisualState> handler = VisualStateChanged;
                if (handler != null) handler(this, value);
            }
        }
    }
}
