/*
 * Carries a tenant's licence as the server stores it. Each module has a bool switch and a nullable
 * expiry date. Agent and endpoint limits are plain ints, each mirrored further down by a
 * ...LimitUse count of current use. Per-module item limits and the approver limit are nullable,
 * and so are their use counts. Product holds the licence's LicenseProduct value.
 */
using Pelbefen.Shared.License;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Licenses;

/// <summary>
/// The licence of a tenant as stored on the server: its limits, enabled modules and their expiry dates.
/// </summary>
public class PelbefenLicenseDto : BaseDto
{
    public Guid Id { get; set; }
    public Guid DralaDexId { get; set; }
    public DateTime CreationTime { get; set; }
    /// <summary>
    /// ExpirationDate and SupportEnd are separate nullable dates, so either can be set without the
    /// other.
    /// </summary>
    public DateTime? ExpirationDate { get; set; }
    public DateTime? SupportEnd { get; set; }
    public int AgentServiceDeskLimit { get; set; }
    public int AgentAssetManagementLimit { get; set; }
    public int? AgentApproverLimit { get; set; }
    /// <summary>
    /// Endpoint limits are split into Windows and three Android kinds, each with its own use count
    /// further down.
    /// </summary>
    public int EndpointWindowsLimit { get; set; }
    public int EndpointAndroidStandardLimit { get; set; }
    public int EndpointAndroidWorkProfileLimit { get; set; }
    public int EndpointAndroidDeviceOwnerLimit { get; set; }
    public bool ModuleAssetManagement { get; set; }
    /// <summary>
    /// The asset and configuration item limits belong to their modules and are nullable, while the
    /// endpoint and agent limits above are plain ints that read 0 when unset.
    /// </summary>
    public int? ModuleAssetManagementAssetLimit { get; set; }
    public DateTime? ModuleAssetManagementExpiration { get; set; }
    public bool ModuleCMDB { get; set; }
    public int? ModuleCMDBConfigurationItemLimit { get; set; }
    public DateTime? ModuleCMDBExpiration { get; set; }
    public bool ModuleServiceDesk { get; set; }
    public DateTime? ModuleServiceDeskExpiration { get; set; }
    public bool ModuleDocumentManagement { get; set; }
    public DateTime? ModuleDocumentManagementExpiration { get; set; }
    public bool ModuleMDM { get; set; }
    public DateTime? ModuleMDMExpiration { get; set; }
    public bool ModuleWorkflow { get; set; }
    public DateTime? ModuleWorkflowExpiration { get; set; }
    public bool ModuleLicense { get; set; }
    public DateTime? ModuleLicenseExpiration { get; set; }
    public bool ModuleDesktopAgentsManagement { get; set; }
    public DateTime? ModuleDesktopAgentsManagementExpiration { get; set; }
    public LicenseProduct Product { get; set; }
    /// <summary>
    /// Use counts for the nullable limits are themselves nullable, so no count can be told apart
    /// from a count of 0.
    /// </summary>
    public int? AssetLimitUse { get; set; }
    public int? ConfigurationItemLimitUse { get; set; }
    /// <summary>
    /// These use counts are plain ints, so an unset count and a count of 0 look the same.
    /// </summary>
    public int EndpointWindowsLimitUse { get; set; }
    public int EndpointAndroidStandardLimitUse { get; set; }
    public int EndpointAndroidWorkProfileLimitUse { get; set; }
    public int EndpointAndroidDeviceOwnerLimitUse { get; set; }
    public int AgentServiceDeskLimitUse { get; set; }
    public int AgentManagementLimitUse { get; set; }
    public int? BusinessApproverLimitUse { get; set; }
}
