/*
 * Lock modes for the screen menu. With LockWithUnlock, every close locks the menu again.
 */
namespace Dymension.Modules.LockedMenu.Model
{
    public enum ELockScreenType
    {
        LockWithUnlock
    }
}
