/*
 * Read model for a unit multiplier: its id, a text code and a decimal multiplier, matching the
 * create request's members.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Organization;

namespace Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier
{
    public class OrganizationContractBillingRateUnitMultiplierDto : BaseDto
    {
        public Guid Id { get; set; }
        public string Code { get; set; }
        public decimal Multiplier { get; set; }
    }
}
