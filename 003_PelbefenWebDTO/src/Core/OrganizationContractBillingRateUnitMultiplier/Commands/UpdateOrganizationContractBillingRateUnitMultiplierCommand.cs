/*
 * Update request with a Code and a decimal Multiplier; unlike the create request, it has no Id
 * member.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier.Commands
{
    public class UpdateOrganizationContractBillingRateUnitMultiplierCommand : UpdateCommand
    {
        public string Code { get; set; }
        public decimal Multiplier { get; set; }
    }
}
