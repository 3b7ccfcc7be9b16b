namespace Plugin
{
    public static class Consts
    {
        /// <summary>
        /// ID продукта для проверки лицензии
        /// </summary>
        public const int PluginLicenseModuleId = 21016318;
        /// <summary>
        /// Общий DSN для Sentry по всем плагинам.
        /// </summary>
        public const string SentryDsn = "https://SENTRY_PUBLIC_KEY@sentry.example/15";

        public const string ElkUrl = "https://logs.example";

        /// <summary>
        /// Sent as the Sentry release and as a tag on every event.
        /// </summary>
        public const string ReleaseVersion = "10.11.5";// #version
        /// <summary>
        /// Sent as the Sentry environment, so events from different deployments can be filtered
        /// apart.
        /// </summary>
        public const string ReleaseType = "dev";// dev, qa, prd, local
        public const string ProjectName = "iiko-sailplay";// название модуля из-за которого генерируется ошибка для выделения метрик в Sentry.
        public const string SourceName = "plugin";// тип модуля из-за которого генерируется ошибка для выделения метрик в Sentry.


        /// <summary>
        /// Used to name locks, so it must stay the same for every part of the plugin that shares
        /// them.
        /// </summary>
        public const string PluginName = "Plugin.SailPlayPlugin";//Название плагина для выделения именованных блокировок. Например: "Plugin.SailPlayPlugin"
    }
}
