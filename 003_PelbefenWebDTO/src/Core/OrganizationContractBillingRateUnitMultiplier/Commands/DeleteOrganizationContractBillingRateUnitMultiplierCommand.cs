/*
 * Delete request for a unit multiplier that adds no members to DeleteCommand.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Core.OrganizationContractBillingRateUnitMultiplier.Commands
{
    public class DeleteOrganizationContractBillingRateUnitMultiplierCommand : DeleteCommand
    {
    }
}
