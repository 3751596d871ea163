/*
 * Holds the CMDB settings for the console; the constructor creates the General section, so General
 * is not null on a freshly built instance.
 */
using System;

namespace Pelbefen.Web.Console.Models.CMDB.Configuration
{
    public class CMDBConfigurationVM
    {
        public CMDBGeneralConfigurationVM General { get; set; }

        public CMDBConfigurationVM()
        {
            General = new();
        }
    }

    public class CMDBGeneralConfigurationVM
    {
        public bool InheritingAccessPermissionRelationsForPersonFromUserGroupsEnabled { get; set; }
    }
}
