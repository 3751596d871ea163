/*
 * Serves the inline grid list of CI relations, limited by the calling user's data access levels.
 * The access levels come from UserConditionalGroupService first and are then passed with the query
 * to the repository's grid method. The repository's result is wrapped in a CommandResult as is.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Web.DTO.CMDB.CIRelation.Queries;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.CIRelation.QueryHandlers;

public class GetCIRelationGridInlineListQueryHandler(
	DAOContext context,
	IMapper mapper,
    UserConditionalGroupService conditionalGroupService) :
	GetListQueryHandler<GetCIRelationGridInlineListQuery, Domain.Entities.CMDB.Relations.CIRelation>(context, mapper),
	IRequestHandler<GetCIRelationGridInlineListQuery, ICommandResult>
{
	private readonly UserConditionalGroupService conditionalGroupService = conditionalGroupService;

	protected override IReadDAORepository<Domain.Entities.CMDB.Relations.CIRelation> GetReadDAORepository() =>
		context.CIRelationRepository;

	public override async Task<ICommandResult> Handle(GetCIRelationGridInlineListQuery request, CancellationToken cancellationToken)
	{
		// Fetched on every request rather than cached, and passed straight to GetAllForGridAsync
		// together with the unchanged request.
		List<ConfigurationItemRelationDataAccessLevel> accessLevels = await this.conditionalGroupService.GetConfigurationItemRelationDataAccessLevel();

		return new CommandResult(await context.CIRelationRepository.GetAllForGridAsync(request, accessLevels));
	}
}
