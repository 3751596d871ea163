/*
 * Decides whether a directory group is a security group by testing the security-enabled bit of its
 * groupType attribute. A group without that property counts as non-security.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.Shared;
using Pelbefen.Shared.Domain.Discovery;
using System;
using System.DirectoryServices;
using System.DirectoryServices.Protocols;

namespace Pelbefen.BusinessLogic.Tools
{
    public static class DirectoryServiceHelper
    {
        /// <summary>
        /// This is the top bit of the 32-bit groupType. The unchecked cast turns 0x80000000 into
        /// int.MinValue, which is negative, to fit a signed int.
        /// </summary>
        private const int ADS_GROUP_TYPE_SECURITY_ENABLED = unchecked((int)0x80000000);
        public static bool IsSecurityGroup(IDomainUserGroup groupEntry)
        {
            if(groupEntry.Properties["groupType"] is null)
            {
                return false;
            }
            	
            // For example, groupType "-2147483646" has the top bit set, so the AND is non-zero and
            // the result is true. A value of "2" gives 0, so the result is false.
            return (Convert.ToInt32(
				groupEntry.Properties["groupType"].StringValue
            	) & ADS_GROUP_TYPE_SECURITY_ENABLED) != 0;
        }

    }
}
