/*
 * Plain settable properties with no behaviour beyond one computed total, so the code that fills it
 * decides every value. Each module is described by an enabled flag and an optional expiry, and
 * asset management and CMDB also carry an optional item limit.
 */
using System;

namespace Pelbefen.Web.Console.Models.Settings
{
    /// <summary>
    /// Licence limits, expiry dates and enabled modules, for display alongside
    /// PelbefenLicenseUseVM.
    /// </summary>
    public class PelbefenLicenseVM
    {
        /// <summary>
        /// Every property starts at its type default, so nullable dates and limits are null and the
        /// module flags are false until set.
        /// </summary>
        public PelbefenLicenseVM()
        {

        }
        public DateTime CreationTime { get; set; }
        public DateTime? ExpirationDate { get; set; }
        public DateTime? SupportEnd { get; set; }
        public int AgentServiceDeskLimit { get; set; }
        public int AgentAssetManagementLimit { get; set; }
        /// <summary>
        /// Nullable, unlike the other agent limits, so an absent limit can be told apart from a
        /// limit of zero.
        /// </summary>
        public int? AgentApproverLimit { get; set; }
        public int EndpointWindowsLimit { get; set; }
        public int EndpointAndroidStandardLimit { get; set; }
        public int EndpointAndroidWorkProfileLimit { get; set; }
        public int EndpointAndroidDeviceOwnerLimit { get; set; }
        /// <summary>
        /// Sum of the three Android enrollment limits, computed on each read; for example, 10, 5
        /// and 0 give 15. It matches TotalEndpointAndroidLimitUse in PelbefenLicenseUseVM.
        /// </summary>
        public int TotalEndpointAndroidLimit
        {
            get
            {
                return this.EndpointAndroidStandardLimit 
                    + this.EndpointAndroidWorkProfileLimit
                    + this.EndpointAndroidDeviceOwnerLimit;
            }
        }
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

        public bool ModuleMDM { get; set; }
        public DateTime? ModuleMDMExpiration { get; set; }

        public bool ModuleWorkflow { get; set; }
        public DateTime? ModuleWorkflowExpiration { get; set; }

        public bool ModuleLicense { get; set; }
        public DateTime? ModuleLicenseExpiration { get; set; }

        public bool ModuleDesktopAgentsManagement { get; set; }
        public DateTime? ModuleDesktopAgentsManagementExpiration { get; set; }
    }
}
