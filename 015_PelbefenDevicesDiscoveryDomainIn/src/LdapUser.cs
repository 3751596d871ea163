/*
 * Exposes a user entry's common attributes through LdapObject.Property and works out from
 * userAccountControl whether the account is disabled. Missing string attributes read as null and
 * missing numbers read as 0.
 */
using Pelbefen.Shared.Domain.Discovery;
using System.Collections.Generic;

namespace Pelbefen.DevicesDiscovery.Domain.Infrastructure
{
    public class LdapUser : LdapObject, IDomainUser
    {
        /// <summary>
        /// Username comes from cn.
        /// </summary>
        public string Username => this.Property<string>("cn");
        public string DisplayName => this.Property<string>("DisplayName");
        public string Company => this.Property<string>("Company");
        public string Title => this.Property<string>("Title");
        public string Department => this.Property<string>("Department");
        public string Description => this.Property<string>("Description");
        public string Mail => this.Property<string>("Mail");
        /// <summary>
        /// Read as text and parsed; it is 0 when the attribute is absent or not numeric.
        /// </summary>
        public int LogonCount => this.Property<int>("LogonCount");
        public string TelephoneNumber => this.Property<string>("TelephoneNumber");
        public byte[] ThumbnailPhoto => this.Property<byte[]>("ThumbnailPhoto");
        public int userAccountControl => this.Property<int>("userAccountControl");
        public string FirstName => this.Property<string>("givenName");
        public string LastName => this.Property<string>("sn");

        /// <summary>
        /// True when userAccountControl is one of the listed values or has bit 0x2 set. For
        /// example, 512 is not listed and 512 &amp; 2 is 0, so the result is false; 2 gives 2 &amp;
        /// 2 = 2, so the result is true. A missing attribute reads as 0 and gives false.
        /// </summary>
        public bool IsAccountDisabled_ActiveDirectory
        {
            get
            {
                var addControlsFlagIntValsThatImplyDisabled = new List<int>
        {
            514,
            546,
            66050,
            66082,
            262658,
            262690,
            328194,
            328226
        };
                if (addControlsFlagIntValsThatImplyDisabled.Contains(this.userAccountControl) || (this.userAccountControl & 0x2) != 0)
                {
                    return true;
                }

                return false;
            }
        }
    }
}
