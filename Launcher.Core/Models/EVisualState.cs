/*
 * Display modes, full or grid, reported through VisualProperties.VisualStateChanged.
 */
namespace Launcher.Core.Models
{
    public enum EVisualState
    {
        Full,
        Grid
    }
}
