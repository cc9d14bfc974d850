/*
 * Backs the start screen. VideoPath names the video to show and notifies bindings when it changes.
 * EnterCommand turns a touch on the enter button into an EnterButtonTouched event.
 */
using System;
using System.Windows.Input;
using Dymbrary.ViewModels;
using Prism.Commands;

namespace Launcher.Core.ViewModels.MainScreens
{
    public class StartScreenViewModel : BaseViewModel, IRegion
    {
        private string _videoPath;

        public StartScreenViewModel()
        {
            EnterCommand = new DelegateCommand(OnEnterButtonTouched);
        }

        public event EventHandler EnterButtonTouched;

        public ICommand EnterCommand { get; private set; }

        public string VideoPath
        {
            get { return _videoPath; }
            set
            {
                _videoPath = value;
                OnPropertyChanged("VideoPath");
            }
        }

        /// <summary>
        /// With no subscriber, a touch has no effect.
        /// </summary>
        protected virtual void OnEnterButtonTouched()
        {
            EventHandler handler = EnterButtonTouched;
            if (handler != null) handler(this, new EventArgs());
        }
    }
}
