/*
 * One launchable application entry, as stored in the configuration file and listed by the
 * launcher.
 */
namespace Dymbrary.Models
{
    public class ApplicationModel
    {
        public string Name { get; set; }

        public string AppPath { get; set; }

        public bool IsClosable { get; set; }

        public bool IsOmnitapps { get; set; }

        public string OmnitappsConfigurationName { get; set; }
    }
}
