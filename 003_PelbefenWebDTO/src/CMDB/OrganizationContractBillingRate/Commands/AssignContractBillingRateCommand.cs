/*
 * Links one billing rate, given by its id, to a list of organization ids. It derives from the
 * create command base but adds only these two fields.
 */
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.DTO.CMDB.OrganizationContractBillingRate.Commands
{
    public class AssignContractBillingRateCommand : CreateCommand
    {
        public List<Guid> OrganizationIds { get; set; }
        public Guid OrganizationContractBillingRateId { get; set; }

        public AssignContractBillingRateCommand()
        {
        }
    }
}
