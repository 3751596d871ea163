using Microsoft.AspNetCore.Http;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    /// <summary>
    /// Licence upload plus the current licence and its usage, used to flag overuse.
    /// </summary>
    public class LicenseConfigurationVM
    {
        [Display(Name = "License")]
        public string License { get; set; }


        public IFormFile LicenseFile { get; set; }


        /// <summary>
        /// Gets or sets license configuration with license information
        /// </summary>
        public PelbefenLicenseVM CurrentLicense { get; set; }


        /// <summary>
        /// Gets or sets configuration of License use
        /// </summary>
        public PelbefenLicenseUseVM LicenseUse { get; set; }


        /// <summary>
        /// Checks if any license limits are exceeded
        /// </summary>
        /// <returns>True if any limit is exceeded, false otherwise</returns>
        public bool IsLicenseExceeded
        {
            get
            {
                // With no licence or no usage data, nothing is reported as exceeded.
                if (CurrentLicense == null || LicenseUse == null)
                {
                    return false;
                }

                // Check service desk limits
                if (LicenseUse.AgentServiceDeskLimitUse > CurrentLicense.AgentServiceDeskLimit)
                {
                    return true;
                }

                // Check asset management limits
                if (LicenseUse.AgentManagementLimitUse > CurrentLicense.AgentAssetManagementLimit)
                {
                    return true;
                }

                // Check approver limits (if defined)
                if (CurrentLicense.AgentApproverLimit.HasValue && LicenseUse.BusinessApproverLimitUse.HasValue &&
                    LicenseUse.BusinessApproverLimitUse.Value > CurrentLicense.AgentApproverLimit.Value)
                {
                    return true;
                }

                // Check endpoint limits
                if (LicenseUse.EndpointWindowsLimitUse > CurrentLicense.EndpointWindowsLimit)
                {
                    return true;
                }

                if (LicenseUse.TotalEndpointAndroidLimitUse > CurrentLicense.TotalEndpointAndroidLimit)
                {
                    return true;
                }

                // Check asset module limits (if defined)
                if (CurrentLicense.ModuleAssetManagementAssetLimit.HasValue && LicenseUse.AssetLimitUse.HasValue &&
                    LicenseUse.AssetLimitUse.Value > CurrentLicense.ModuleAssetManagementAssetLimit.Value)
                {
                    return true;
                }

                // Check CMDB limits (if defined)
                if (CurrentLicense.ModuleCMDBConfigurationItemLimit.HasValue && LicenseUse.ConfigurationItemLimitUse.HasValue &&
                    LicenseUse.ConfigurationItemLimitUse.Value > CurrentLicense.ModuleCMDBConfigurationItemLimit.Value)
                {
                    return true;
                }

                return false;
            }
        }

    }
}
