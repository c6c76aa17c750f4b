/*
 * Exposes the app's display strings as static properties, each fetching its text by key from one
 * shared resource manager whenever it is read.
 */
using System.Resources;

namespace Localization
{
    /// <summary>
    /// The app's strings, read from AppResources.resx (English) through a ResourceManager.
    /// </summary>
    public static class AppResources
    {
        /// <summary>
        /// The base name must match the embedded resource's namespace-qualified name in this
        /// assembly, or every lookup fails; one instance serves all properties.
        /// </summary>
        private static readonly ResourceManager resourceManager = new ResourceManager("Localization.AppResources", typeof(AppResources).Assembly);

        /// <summary>
        /// Each read looks the key up again for the current UI culture, and yields null if the key
        /// is missing.
        /// </summary>
        public static string batteryAt => resourceManager.GetString("batteryAt");
        public static string charging => resourceManager.GetString("charging");
        public static string discharging => resourceManager.GetString("discharging");
        public static string agentText => resourceManager.GetString("agentText");
        public static string settingsButton => resourceManager.GetString("settingsButton");
        public static string historyButton => resourceManager.GetString("historyButton");
        public static string support => resourceManager.GetString("support");
        public static string aboutMenu => resourceManager.GetString("aboutMenu");
        public static string clear => resourceManager.GetString("clear");
        public static string settingsSave => resourceManager.GetString("settingsSave");
        public static string settingsCancel => resourceManager.GetString("settingsCancel");
    }
}
