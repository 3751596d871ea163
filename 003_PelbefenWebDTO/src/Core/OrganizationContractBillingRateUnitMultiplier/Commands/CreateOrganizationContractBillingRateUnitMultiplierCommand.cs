/*
 * Create request for a unit multiplier, carrying its own Id, a text Code and a decimal Multiplier.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier.Commands
{
    public class CreateOrganizationContractBillingRateUnitMultiplierCommand : CreateCommand
    {
        public Guid Id { get; set; }
        public string Code { get; set; }
        public decimal Multiplier { get; set; }
    }
}
