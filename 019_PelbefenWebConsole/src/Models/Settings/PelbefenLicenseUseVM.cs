/*
 * Holds how much of each licence limit is in use, copied field by field from a
 * PelbefenLicenseUseDto in the constructor. Android endpoint usage is kept per enrollment type and
 * summed on demand, mirroring the limits in PelbefenLicenseVM so the two can be shown side by
 * side.
 */
using Pelbefen.Web.DTO.Licenses;
using System;

namespace Pelbefen.Web.Console.Models.Settings
{
    public class PelbefenLicenseUseVM
    {
        /// <summary>
        /// Throws NullReferenceException when license is null. The DTO names put Android before the
        /// enrollment type, and the view model names swap that order.
        /// </summary>
        public PelbefenLicenseUseVM(PelbefenLicenseUseDto license)
        {
            AssetLimitUse = license.AssetLimitUse;
            ConfigurationItemLimitUse = license.ConfigurationItemLimitUse;
            EndpointWindowsLimitUse = license.EndpointWindowsLimitUse;
            EndpointStandardAndroidLimitUse = license.EndpointAndroidStandardLimitUse;
            EndpointWorkProfileAndroidLimitUse = license.EndpointAndroidWorkProfileLimitUse;
            EndpointDeviceOwnerAndroidLimitUse = license.EndpointAndroidDeviceOwnerLimitUse;
            AgentServiceDeskLimitUse = license.AgentServiceDeskLimitUse;
            AgentManagementLimitUse = license.AgentManagementLimitUse;
            BusinessApproverLimitUse = license.BusinessApproverLimitUse;
        }

        public int? AssetLimitUse { get; set; }
        public int? ConfigurationItemLimitUse { get; set; }
        public int EndpointWindowsLimitUse { get; set; }
        public int EndpointStandardAndroidLimitUse { get; set; }
        public int EndpointWorkProfileAndroidLimitUse { get; set; }
        public int EndpointDeviceOwnerAndroidLimitUse { get; set; }
        /// <summary>
        /// Recomputed on every read; for example, 4 standard, 2 work profile and 1 device owner
        /// give 7.
        /// </summary>
        public int TotalEndpointAndroidLimitUse
        {
            get
            {
                return this.EndpointStandardAndroidLimitUse
                    + this.EndpointWorkProfileAndroidLimitUse
                    + this.EndpointDeviceOwnerAndroidLimitUse;
            }
        }
        public int AgentServiceDeskLimitUse { get; set; }
        public int AgentManagementLimitUse { get; set; }
        public int? BusinessApproverLimitUse { get; set; }
    }
}
