/*
 * Requests deletion of a billing rate, adding nothing to its base command.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.CMDB.OrganizationContractBillingRate.Commands
{
    public class DeleteOrganizationContractBillingRateCommand : DeleteCommand
    {
    }
}
