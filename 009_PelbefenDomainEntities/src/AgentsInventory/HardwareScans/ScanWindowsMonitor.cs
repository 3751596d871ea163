/*
 * Holds one monitor's properties from a Windows hardware scan and builds them from a
 * ScanWindowsMonitorWmiDto. The constructor gives each instance a new Id, and FromDto then copies
 * the DTO fields one at a time through an object initializer, which runs after that constructor.
 * Most values, including the inherited name, description, install date, caption and status, pass
 * through unchanged. Four DTO fields are collections and are flattened into single
 * semicolon-separated strings. FromDto does not set the parent link, so that link has to be
 * assigned after the call.
 */
using System;
using System.Linq;
using Pelbefen.Web.DTO.AgentsInventory.HardwareScans;

namespace Pelbefen.Domain.Entities.AgentsInventory.HardwareScans;

public class ScanWindowsMonitor : ScanWindowsElement
{
	/// <summary>
	/// Id is not declared here, so it comes from the base type; every new instance, including each
	/// one FromDto returns, gets a fresh Guid.
	/// </summary>
	public ScanWindowsMonitor()
	{
		Id = Guid.NewGuid();
	}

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
	/// <summary>
	/// FromDto fills this with the DTO's values joined by ';', so a DTO value of {1, 4} is stored
	/// as "1;4".
	/// </summary>
	public string PowerManagementCapabilities { get; set; }
	public bool PowerManagementSupported { get; set; }
	public uint ScreenHeight { get; set; }
	public uint ScreenWidth { get; set; }
	public ushort StatusInfo { get; set; }
	public string SystemCreationClassName { get; set; }
	public string SystemName { get; set; }
	public bool Active { get; set; }
	public string InstanceName { get; set; }
	/// <summary>
	/// Like ProductCodeID and SerialNumberID, FromDto stores this as the DTO's elements joined by
	/// ';'.
	/// </summary>
	public string ManufacturerName { get; set; }
	public ushort ManufacturerNameLength { get; set; }
	public string ProductCodeID { get; set; }
	public string SerialNumberID { get; set; }
	public byte WeekOfManufacture { get; set; }
	public ushort YearOfManufacture { get; set; }
	public ushort UserFriendlyName { get; set; }
	public ushort UserFriendlyNameLength { get; set; }
	public byte DisplayTransferCharacteristic { get; set; }
	public byte MaxHorizontalImageSize { get; set; }
	public byte MaxVerticalImageSize { get; set; }
	public string SupportedDisplayFeatures { get; set; }
	public byte VideoInputType { get; set; }

	/// <summary>
	/// Creates a new entity with its own Id and copies the DTO into it; ScanWindows and
	/// ScanWindowsId are left unset.
	/// </summary>
	public static ScanWindowsMonitor FromDto(ScanWindowsMonitorWmiDto dto)
	{
		// Each of the four joined fields checks for null first, so a null DTO collection stays
		// null instead of reaching string.Join. Every other value is assigned directly without
		// conversion.
		return new ScanWindowsMonitor
		{
			Name = dto.Name,
			Description = dto.Description,
			InstallDate = dto.InstallDate,
			Caption = dto.Caption,
			Status = dto.Status,
			Availability = dto.Availability,
			Bandwidth = dto.Bandwidth,
			ConfigManagerErrorCode = dto.ConfigManagerErrorCode,
			ConfigManagerUserConfig = dto.ConfigManagerUserConfig,
			CreationClassName = dto.CreationClassName,
			DeviceID = dto.DeviceID,
			DisplayType = dto.DisplayType,
			ErrorCleared = dto.ErrorCleared,
			ErrorDescription = dto.ErrorDescription,
			IsLocked = dto.IsLocked,
			LastErrorCode = dto.LastErrorCode,
			MonitorManufacturer = dto.MonitorManufacturer,
			MonitorType = dto.MonitorType,
			PixelsPerXLogicalInch = dto.PixelsPerXLogicalInch,
			PixelsPerYLogicalInch = dto.PixelsPerYLogicalInch,
			PNPDeviceID = dto.PNPDeviceID,
			PowerManagementCapabilities = dto.PowerManagementCapabilities != null ? string.Join(';', dto.PowerManagementCapabilities) : null,
			PowerManagementSupported = dto.PowerManagementSupported,
			ScreenHeight = dto.ScreenHeight,
			ScreenWidth = dto.ScreenWidth,
			StatusInfo = dto.StatusInfo,
			SystemCreationClassName = dto.SystemCreationClassName,
			SystemName = dto.SystemName,
			Active = dto.Active,
			InstanceName = dto.InstanceName,
			ManufacturerName = dto.ManufacturerName != null ? string.Join(';', dto.ManufacturerName) : null,
			ManufacturerNameLength = dto.ManufacturerNameLength,
			ProductCodeID = dto.ProductCodeID != null ? string.Join(';', dto.ProductCodeID) : null,
			SerialNumberID = dto.SerialNumberID != null ? string.Join(';', dto.SerialNumberID) : null,
			WeekOfManufacture = dto.WeekOfManufacture,
			YearOfManufacture = dto.YearOfManufacture,
			UserFriendlyName = dto.UserFriendlyName,
			UserFriendlyNameLength = dto.UserFriendlyNameLength,
			DisplayTransferCharacteristic = dto.DisplayTransferCharacteristic,
			MaxHorizontalImageSize = dto.MaxHorizontalImageSize,
			MaxVerticalImageSize = dto.MaxVerticalImageSize,
			VideoInputType = dto.VideoInputType
		};
	}
}
