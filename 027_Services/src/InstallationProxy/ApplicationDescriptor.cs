namespace Services.InstallationProxy
{
    /// <summary>
    /// Application types as the installation proxy names them.
    /// </summary>
    public enum ApplicationType
    {
        Any,
        System,
        User,
        Internal,
    }

    public class ApplicationDescriptor
    {
        public string BundleName { get; set; }
        public string DisplayName { get; set; }
        public string Path { get; set; }
        public string Id { get; set; }
        public string Version { get; set; }
        public ApplicationType Type { get; set; }
    }
}
