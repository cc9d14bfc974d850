/*
 * Exposes EscapeCommand for key bindings and turns each run of it into an EscapePressed event.
 * With no subscriber, the command does nothing.
 */
using System;
using System.Windows.Input;
using Prism.Commands;

namespace Launcher.Core.DataManagers
{
    public class KeyBoardViewModel
    {
        public KeyBoardViewModel()
        {
            EscapeCommand = new DelegateCommand(OnEscapePressed);
        }

        public event Action EscapePressed;

        public ICommand EscapeCommand { get; private set; }

        private void OnEscapePressed()
        {
            Action handler = EscapePressed;
            if (handler != null) handler();
        }
    }
}
