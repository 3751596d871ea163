/*
 * The shared DeleteCommandHandler, given the same context and mapper, does all the deleting on the
 * repository this class returns; nothing else is overridden.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.CMDB.OrganizationContractBillingRate.Commands;

namespace Pelbefen.BusinessLogic.Core.OrganizationContractBillingRate.Commands;

/// <summary>
/// Deletes a contract billing rate by id through the shared delete handler.
/// </summary>
public class DeleteOrganizationContractBillingRateCommandHandler(DAOContext context, IMapper mapper) : DeleteCommandHandler<DeleteOrganizationContractBillingRateCommand, Domain.Entities.Organizations.OrganizationContractBillingRate>(context, mapper)
{
    /// <summary>
    /// Read from the context the base class holds, each time it is called.
    /// </summary>
    protected override ICRUDDAORepository<Domain.Entities.Organizations.OrganizationContractBillingRate> GetCRUDDAORepository() => _context.OrganizationContractBillingRateRepository;
}
