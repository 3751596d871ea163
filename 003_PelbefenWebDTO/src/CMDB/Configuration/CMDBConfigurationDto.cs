/*
 * Carries CMDB configuration as a BaseDto that wraps a general settings section, whose one flag
 * starts as false.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.CMDB.Configuration
{
    /// <summary>
    /// CMDBConfigurationDto
    /// </summary>
    public class CMDBConfigurationDto : BaseDto
    {
        /// <summary>
        /// This property has no initializer, so it stays null until it is set. Check it before
        /// reading the flag.
        /// </summary>
        public CMDBConfigurationGeneralDto General { get; set; }
    }

    /// <summary>
    /// CMDBConfigurationGeneralDto
    /// </summary>
    public class CMDBConfigurationGeneralDto
    {
        /// <summary>
        /// InheritingAccessPermissionRelationsForPersonFromUserGroupsEnabled
        /// </summary>
        public bool InheritingAccessPermissionRelationsForPersonFromUserGroupsEnabled { get; set; } = false;
    }
}
