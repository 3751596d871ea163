/*
 * Holds per-tenant usage counts, one integer per licence limit, with no logic of its own.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Licenses;

/// <summary>
/// How much of each licence limit a tenant uses.
/// </summary>
public class PelbefenLicenseUseDto : BaseDto
{
    /// <summary>
    /// Asset, configuration item and business approver counts are nullable, so null stays distinct
    /// from zero; the other counts default to 0.
    /// </summary>
    public int? AssetLimitUse { get; set; }
    public int? ConfigurationItemLimitUse { get; set; }
    public int EndpointWindowsLimitUse { get; set; }
    public int EndpointAndroidStandardLimitUse { get; set; }
    public int EndpointAndroidWorkProfileLimitUse { get; set; }
    public int EndpointAndroidDeviceOwnerLimitUse { get; set; }
    public int AgentServiceDeskLimitUse { get; set; }
    public int AgentManagementLimitUse { get; set; }
    public int? BusinessApproverLimitUse { get; set; }
}
