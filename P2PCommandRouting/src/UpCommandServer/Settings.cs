namespace UpCommandServer.Properties
{
    // The command server's settings (ServiceLauncher.exe.config, applicationSettings).
    internal sealed class Settings : System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        /// <summary>
        /// Application-scoped, so it is read-only at run time.
        /// </summary>
        [System.Configuration.ApplicationScopedSetting]
        [System.Configuration.DefaultSettingValue("127.0.0.1")]
        public string ServerIP
        {
            get { return (string)this["ServerIP"]; }
        }
    }
}
