/*
 * Extends UserPrincipal with department and office attributes, which the base class does not
 * expose, read and written through the principal extension methods. The class attributes map it to
 * the directory "User" class with a CN naming prefix, so new instances are saved as user objects.
 * Both getters return an empty string unless the attribute holds exactly one value.
 */
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;

namespace Pelbefen.BusinessLogic.Tools
{
    [DirectoryObjectClass("User")]
    [DirectoryRdnPrefix("CN")]
    public class UserPrincipalEx : UserPrincipal
    {
        // Inplement the constructor using the base class constructor. 
        public UserPrincipalEx(PrincipalContext context) : base(context)
        {
        }

        public UserPrincipalEx(PrincipalContext context,
            string samAccountName,
            string password,
            bool enabled) : base(context, samAccountName, password, enabled)
        {
        }


        /// <summary>
        /// When the attribute is unset or holds several values, the getter returns an empty string
        /// instead of null or the first value.
        /// </summary>
        [DirectoryProperty("department")]
        public string Department
        {
            get
            {
                if (ExtensionGet("department").Length != 1)
                    return string.Empty;
                return (string)ExtensionGet("department")[0];
            }
            set { this.ExtensionSet("department", value); }
        }

        /// <summary>
        /// Follows the same single-value rule as Department.
        /// </summary>
        [DirectoryProperty("physicalDeliveryOfficeName")]
        public string PhysicalDeliveryOfficeName
        {
            get
            {
                if (ExtensionGet("physicalDeliveryOfficeName").Length != 1)
                    return string.Empty;
                return (string)ExtensionGet("physicalDeliveryOfficeName")[0];
            }
            set { this.ExtensionSet("physicalDeliveryOfficeName", value); }
        }

    }
}
