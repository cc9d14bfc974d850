/*
 * Drives the locked menu. OpenCommand shows the menu; each close hides it and, in LockWithUnlock
 * mode, locks it again. While the menu is locked, RunCommand runs only entries marked IsSafe.
 * Unlock compares the SHA-256 hash of a typed password with BytePassword and lifts the lock on a
 * match. Running an allowed entry first closes and relocks the menu, then calls the entry's
 * action.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Dymension.Modules.LockedMenu.Model;
using Dymbrary.Utils;
using Dymbrary.ViewModels;
using Prism.Commands;

namespace Dymension.Modules.LockedMenu.ViewModel
{
    public class ScreenMenuViewModel : BaseViewModel
    {
        private readonly ELockScreenType _lockScreenType;
        private bool _isOpen;
        private bool _isLocked;

        public ScreenMenuViewModel(ELockScreenType lockScreenType, List<MenuControlViewModel> menuControls, byte[] password)
        {
            _lockScreenType = lockScreenType;
            MenuControls = menuControls;
            BytePassword = password;
            OpenCommand = new DelegateCommand(() => IsOpen = true);
            CloseCommand = new DelegateCommand(Close);
            RunCommand = new DelegateCommand<MenuControlViewModel>(Run);
            // Calling Close here starts the menu hidden and, in LockWithUnlock mode, already
            // locked.
            Close();
        }

        public List<MenuControlViewModel> MenuControls { get; private set; }

        public byte[] BytePassword { get; set; }

        public ICommand OpenCommand { get; private set; }

        public ICommand CloseCommand { get; private set; }

        public ICommand RunCommand { get; private set; }

        public bool IsOpen
        {
            get { return _isOpen; }
            set
            {
                _isOpen = value;
                OnPropertyChanged("IsOpen");
            }
        }

        public bool IsLocked
        {
            get { return _isLocked; }
            set
            {
                _isLocked = value;
                OnPropertyChanged("IsLocked");
            }
        }

        public void Unlock(string password)
        {
            // A wrong password sets the lock again even if the menu was unlocked. For example, if
            // BytePassword is HashPassword("1234"), typing "1234" gives IsLocked false and
            // anything else gives true.
            IsLocked = !PasswordUtils.HashPassword(password).SequenceEqual(BytePassword);
        }

        private void Run(MenuControlViewModel menuControl)
        {
            if (IsLocked && !menuControl.IsSafe) return;
            // The menu is hidden and relocked before the action runs, so it is in its closed state
            // whatever the action then does.
            Close();
            menuControl.Action();
        }

        private void Close()
        {
            IsOpen = false;
            IsLocked = _lockScreenType == ELockScreenType.LockWithUnlock;
        }
    }
}
