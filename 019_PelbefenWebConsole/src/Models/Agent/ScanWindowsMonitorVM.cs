/*
 * A flat data holder for one monitor entry of a Windows scan, inheriting ScanWindowsElementVM,
 * with no behavior or validation of its own. Every member is a public get/set auto-property.
 * Unassigned string properties stay null, and numeric or bool ones stay zero or false.
 */
namespace Pelbefen.Web.Console.Models.Agent
{
    /// <summary>
    /// A stored monitor entry of a Windows hardware scan, filled from ScanWindowsMonitorDto by name.
    /// </summary>
    public class ScanWindowsMonitorVM : ScanWindowsElementVM
    {
        /// <summary>
        /// The numeric types fix the range each value can hold: ushort 0 to 65535, uint up to about
        /// 4.29 billion, byte 0 to 255.
        /// </summary>
        public ushort Availability { get; set; }
        public uint Bandwidth { get; set; }
        public uint ConfigManagerErrorCode { get; set; }
        public bool ConfigManagerUserConfig { get; set; }
        public string CreationClassName { get; set; }
        public string DeviceID { get; set; }
        public ushort DisplayType { get; set; }
        public bool ErrorCleared { get; set; }
        public string ErrorDescription { get; set; }
        public bool IsLocked { get; set; }
        public uint LastErrorCode { get; set; }
        public string MonitorManufacturer { get; set; }
        public string MonitorType { get; set; }
        public uint PixelsPerXLogicalInch { get; set; }
        public uint PixelsPerYLogicalInch { get; set; }
        public string PNPDeviceID { get; set; }
        public string PowerManagementCapabilities { get; set; }
        public bool PowerManagementSupported { get; set; }
        /// <summary>
        /// Height and width are stored separately; nothing here combines them into a resolution
        /// string, unlike DisplayVideoMode on the video controller model.
        /// </summary>
        public uint ScreenHeight { get; set; }
        public uint ScreenWidth { get; set; }
        public ushort StatusInfo { get; set; }
        public string SystemCreationClassName { get; set; }
        public string SystemName { get; set; }
        public bool Active { get; set; }
        public string InstanceName { get; set; }
        public string ManufacturerName { get; set; }
        public ushort ManufacturerNameLength { get; set; }
        public string ProductCodeID { get; set; }
        public string SerialNumberID { get; set; }
        /// <summary>
        /// Week and year of manufacture are kept as two plain numbers, not as a date, so no date
        /// check applies to them.
        /// </summary>
        public byte WeekOfManufacture { get; set; }
        public ushort YearOfManufacture { get; set; }
        public ushort UserFriendlyName { get; set; }
        public ushort UserFriendlyNameLength { get; set; }
        public byte DisplayTransferCharacteristic { get; set; }
        public byte MaxHorizontalImageSize { get; set; }
        public byte MaxVerticalImageSize { get; set; }
        public string SupportedDisplayFeatures { get; set; }
        public byte VideoInputType { get; set; }
    }
}
