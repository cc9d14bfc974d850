/*
 * Press, release and manipulation states for a back button.
 */
namespace Launcher.Core.Models
{
    public enum EBackBtnState
    {
        Normal,
        Press,
        Released,
        Manipulation
    }
}
