/*
 * Updates a contract billing rate through the generic update handling. The only thing this class
 * supplies is the repository that the base handler reads and writes.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.OrganizationContractBillingRate.Commands;

namespace Pelbefen.BusinessLogic.Core.OrganizationContractBillingRate.Commands
{
    public class UpdateOrganizationContractBillingRateCommandHandler : UpdateCommandHandler<UpdateOrganizationContractBillingRateCommand, Domain.Entities.Organizations.OrganizationContractBillingRate>
    {
        public UpdateOrganizationContractBillingRateCommandHandler(DAOContext context, IMapper mapper) 
            : base(context, mapper)
        {
        }

        /// <summary>
        /// The base update handler loads and saves entities through this repository.
        /// </summary>
        protected override ICRUDDAORepository<Domain.Entities.Organizations.OrganizationContractBillingRate> GetCRUDDAORepository()
        {
            return _context.OrganizationContractBillingRateRepository;
        }
    }
}
