/*
 * Event published through LauncherAggregator when an application is launched or closed. Closed
 * tells which, and App gives the entry.
 */
using Dymbrary.Models;
using Prism.Events;

namespace Launcher.Core.Events
{
    public class ApplicationEvent : PubSubEvent<ApplicationEventArgs>
    {
    }

    public class ApplicationEventArgs
    {
        public object Sender { get; set; }

        public bool Closed { get; set; }

        public ApplicationModel App { get; set; }
    }
}
