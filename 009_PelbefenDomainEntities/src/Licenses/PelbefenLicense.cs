/*
 * Holds the values read from a license payload: creation, expiry and support dates, agent and
 * endpoint limits, an on/off switch for each module with optional limits and expiry dates, and the
 * product. PelbefenLicenseUse carries the current counts to set against those limits. No
 * comparison happens here, so callers decide what going over a limit means.
 */
using System;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared.License;

namespace Pelbefen.Domain.Entities.Licenses
{
	/// <summary>
    /// Used to get License values from payload. Usually it is created by Newtonsoft.Json serializer.
    /// </summary>
    public class PelbefenLicense : BaseModel
    {
        /// <summary>
        /// Public and empty, so a serializer can create the object and then fill its properties.
        /// Unlike several entities in this folder, it assigns no Id.
        /// </summary>
        public PelbefenLicense() { }

        #region License Utilities

        /// <summary>
        /// License creation time
        /// </summary>
        public DateTime CreationTime { get; set; }

        /// <summary>
        /// License expiration data.
        /// </summary>
        public DateTime? ExpirationDate { get; set; }

        /// <summary>
        /// License support end.
        /// </summary>
        public DateTime? SupportEnd { get; set; }
        #endregion

        #region License timeouts, leases and limitations

        public int AgentServiceDeskLimit { get; set; }

        public int AgentAssetManagementLimit { get; set; }

        /// <summary>
        /// Nullable, unlike the other agent limits, so a missing value can be told apart from a
        /// limit of 0.
        /// </summary>
        public int? AgentApproverLimit { get; set; }

        public int EndpointWindowsLimit { get; set; }

        public int EndpointAndroidStandardLimit { get; set; }

        public int EndpointAndroidWorkProfileLimit { get; set; }

        public int EndpointAndroidDeviceOwnerLimit { get; set; }

        /// <summary>
        /// Each module follows the same pattern: a bool switch, optional limits for some modules,
        /// and a nullable expiry date. Callers must check the switch and the date together.
        /// </summary>
        public bool ModuleAssetManagement { get; set; }

        public int? ModuleAssetManagementAssetLimit { get; set; }

        public DateTime? ModuleAssetManagementExpiration { get; set; }

        public bool ModuleCMDB { get; set; }

        public int? ModuleCMDBConfigurationItemLimit { get; set; }

        public DateTime? ModuleCMDBExpiration { get; set; }

        public bool ModuleServiceDesk { get; set; }

        public DateTime? ModuleServiceDeskExpiration { get; set; }

        public bool ModuleDocumentManagement { get; set; }

        public DateTime? ModuleDocumentManagementExpiration { get; set; }

        public bool ModuleMDM { get; set;}

        public DateTime? ModuleMDMExpiration { get; set; }

        public bool ModuleWorkflow { get; set; }

        public DateTime? ModuleWorkflowExpiration { get; set; }

        public bool ModuleLicense { get; set; }

        public DateTime? ModuleLicenseExpiration { get; set; }

        public bool ModuleDesktopAgentsManagement { get; set; }

        public DateTime? ModuleDesktopAgentsManagementExpiration { get; set; }

        #endregion

        #region License Behavior

        public LicenseProduct Product { get; set; }

        #endregion
    }

    /// <summary>
    /// Current usage counts, paired with the PelbefenLicense limits.
    /// </summary>
    public class PelbefenLicenseUse
    {
        /// <summary>
        /// Number of assets currently in use.
        /// </summary>
        public int? AssetLimitUse { get; set; }

        /// <summary>
        /// Number of CMBD configuration items currently in use.
        /// </summary>
        public int? ConfigurationItemLimitUse { get; set; }

        /// <summary>
        /// Where names match, each counter is compared with the limit of the same name without
        /// "Use"; for example, EndpointWindowsLimitUse goes with EndpointWindowsLimit.
        /// </summary>
        public int EndpointWindowsLimitUse { get; set; }

        public int EndpointAndroidStandardLimitUse { get; set; }

        public int EndpointAndroidWorkProfileLimitUse { get; set; }

        public int EndpointAndroidDeviceOwnerLimitUse { get; set; }

        public int AgentServiceDeskLimitUse { get; set; }

        public int AgentManagementLimitUse { get; set; }

        public int? BusinessApproverLimitUse { get; set; }
    }
}
