/*
 * Derives from the delete command and adds the organization id whose link is removed.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.CMDB.OrganizationContractBillingRate.Commands
{
    public class DetachOrganizationContractBillingRateCommand : DeleteCommand
    {
        public Guid OrganizationId { get; set; }
    }
}
