/*
 * Returns diagram-ready relation DTOs for one configuration item, limited by the calling user's CI
 * relation access levels. The access levels are loaded on every request, even when no item ID is
 * given.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Web.DTO.CMDB.CIRelation.Queries;
using Pelbefen.Web.DTO.CMDB.CIRelation;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.CIRelation.QueryHandlers;

public class GetDiagramCIRelationListQueryHandler(
	DAOContext context, 
	IMapper mapper,
	UserConditionalGroupService conditionalGroupService) : 
	GetListQueryHandler<GetDiagramCIRelationListQuery, Domain.Entities.CMDB.Relations.CIRelation>(context, mapper),
	IRequestHandler<GetDiagramCIRelationListQuery, ICommandResult>
{
	private readonly UserConditionalGroupService conditionalGroupService = conditionalGroupService;

	protected override IReadDAORepository<Domain.Entities.CMDB.Relations.CIRelation> GetReadDAORepository() =>
		context.CIRelationRepository;

	public override async Task<ICommandResult> Handle(GetDiagramCIRelationListQuery request, CancellationToken cancellationToken)
	{
		List<ConfigurationItemRelationDataAccessLevel> accessLevels = await this.conditionalGroupService.GetConfigurationItemRelationDataAccessLevel();

		List<DiagramCIRelationDto> data = null;

		// Without a ConfigurationItemId the handler returns an empty list rather than an error, so
		// the caller still gets a result wrapped in DataAccessResult.
		if (request.ConfigurationItemId.HasValue)
		{
			// The repository returns DiagramCIRelationDto objects directly, so this handler runs
			// no AutoMapper step and no name translation.
			data = await _context.CIRelationRepository.GetDiagramCIRelations(request.ConfigurationItemId.Value, accessLevels);
		}
		else
		{
			data = new List<DiagramCIRelationDto>();
		}

		return new CommandResult(new DataAccessResult<DiagramCIRelationDto>(data));
	}
}
