/*
 * Stores a code with a decimal multiplier and links it to work logs and user groups through
 * virtual collections, which EF can fill by lazy loading when proxies are enabled.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.DataAccess.Entities.Models
{
        public class OrganizationContractBillingRateUnitMultiplierEF : HorizonEntityBase
    {
        public string Code { get; set; }

        public decimal Multiplier { get; set; }

        public virtual ICollection<IssueWorkLogEF> IssueWorkLogs { get; set; }

        public virtual ICollection<UserGroupEF> UserGroups { get; set; }

    }
}
