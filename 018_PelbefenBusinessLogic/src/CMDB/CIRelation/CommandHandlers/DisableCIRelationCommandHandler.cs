/*
 * Handles the disable command for a CI relation by passing it to
 * ConfigurationItemRelationService.DisableCIRelationAsync and returning that result; the update
 * logic of the UpdateCommandHandler base is not invoked here.
 */
using System;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItemRelations;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Web.DTO.CMDB.CIRelation.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.CIRelation.CommandHandlers;

public class DisableCIRelationCommandHandler(
	DAOContext context,
	IMapper mapper,
	IServiceProvider serviceProvider) :
	UpdateCommandHandler<DisableCIRelationCommand, Domain.Entities.CMDB.Relations.CIRelation>(context, mapper, serviceProvider)
{
	protected override ICRUDDAORepository<Domain.Entities.CMDB.Relations.CIRelation> GetCRUDDAORepository() =>
		_context.CIRelationRepository;

    /// <summary>
    /// The service is created per request over the shared DAOContext, so its changes go through the
    /// same context as the handler.
    /// </summary>
    public override async Task<ICommandResult> Handle(DisableCIRelationCommand request, CancellationToken cancellationToken)
    {
		return await new ConfigurationItemRelationService(this._context, serviceProvider).DisableCIRelationAsync(request);
    }
}
