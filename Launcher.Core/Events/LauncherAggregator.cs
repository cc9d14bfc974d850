/*
 * One process-wide event aggregator, shared through Instance by the launcher's view models.
 */
using Prism.Events;

namespace Launcher.Core.Events
{
    public class LauncherAggregator : EventAggregator
    {
        public static readonly LauncherAggregator Instance = new LauncherAggregator();
    }
}
