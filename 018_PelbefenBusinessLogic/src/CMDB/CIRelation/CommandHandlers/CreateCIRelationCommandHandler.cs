/*
 * Handles the create command for CI relations by passing the whole request to
 * ConfigurationItemRelationService.CreateCIRelationsAsync and returning its result unchanged; the
 * base CreateCommandHandler's own create path is not run.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.CMDB.CIRelation.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItemRelations;

namespace Pelbefen.BusinessLogic.CMDB.CIRelation.CommandHandlers;

public class CreateCIRelationCommandHandler(
	DAOContext context,
	IMapper mapper,
	IServiceProvider serviceProvider) :
	CreateCommandHandler<CreateCIRelationCommand, Domain.Entities.CMDB.Relations.CIRelation>(context, mapper, serviceProvider)
{
	protected override ICRUDDAORepository<Domain.Entities.CMDB.Relations.CIRelation> GetCRUDDAORepository() =>
		_context.CIRelationRepository;

	public override async Task<ICommandResult> Handle(CreateCIRelationCommand request, CancellationToken cancellationToken)
	{
		// A new service is built for each call over the handler's shared DAOContext, so any
		// changes it makes go through the same context as the handler.
		var relationService = new ConfigurationItemRelationService(_context, serviceProvider);
		return await relationService.CreateCIRelationsAsync(request);
	}
}
