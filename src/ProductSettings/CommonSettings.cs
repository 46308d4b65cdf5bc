namespace ProductSettings
{
    /// <summary>
    /// The options of an export. getSettings is the one instance that the exporter reads and
    /// WPFUserInterface.WPFSettingDialog fills.
    /// </summary>
    public class CommonSettings
    {
        public static CommonSettings getSettings { get; } = new CommonSettings();

        /// <summary>
        /// Faces carry their normals through vertex sharing, adding and merging.
        /// </summary>
        public bool Normals { get; set; }

        /// <summary>
        /// Faces carry their UVs when they are added.
        /// </summary>
        public bool Texture { get; set; }

        /// <summary>
        /// The settings dialog is not shown at conversion.
        /// </summary>
        public bool CheckBoxDontShowAtConvert { get; set; }
    }
}
