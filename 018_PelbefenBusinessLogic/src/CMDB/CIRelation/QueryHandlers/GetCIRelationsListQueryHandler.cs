/*
 * Lists the relations of one configuration item, either directly or by walking the relation graph
 * a fixed number of steps. Access levels for the calling user are loaded first and applied to
 * every repository call. Relation-type includes are widened so names can be translated. Both paths
 * end in the same mapping to CIRelationDto, with names in the user's language.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Web.DTO.CMDB.CIRelation.Queries;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.CIRelation;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Shared;
using Pelbefen.DataAccess.Core.Repositories;

namespace Pelbefen.BusinessLogic.CMDB.CIRelation.QueryHandlers;

public class GetCIRelationsListQueryHandler(
	DAOContext context,
	IMapper mapper,
	UserConditionalGroupService conditionalGroupService) :
	GetListQueryHandler<GetCIRelationsListQuery, Domain.Entities.CMDB.Relations.CIRelation>(context, mapper),
	IRequestHandler<GetCIRelationsListQuery, ICommandResult>
{
	private readonly UserConditionalGroupService conditionalGroupService = conditionalGroupService;

	protected override IReadDAORepository<Domain.Entities.CMDB.Relations.CIRelation> GetReadDAORepository() =>
		context.CIRelationRepository;

	public override async Task<ICommandResult> Handle(GetCIRelationsListQuery request, CancellationToken cancellationToken)
	{
		List<ConfigurationItemRelationDataAccessLevel> accessLevels = await this.conditionalGroupService.GetConfigurationItemRelationDataAccessLevel();
		if (request.With?.Contains("RelationType") == true)
		{
			request.AddWith("RelationType.Name.Entries");
			request.AddWith("RelationType.InverseName.Entries");
		}

		DataAccessResult<Domain.Entities.CMDB.Relations.CIRelation> data = null;
		// Recursive mode gathers relations into one shared list, starting from the requested CI;
		// otherwise a single repository call returns that CI's relations.
		if (request.Recursive)
		{
			List<Domain.Entities.CMDB.Relations.CIRelation> relations = new List<Domain.Entities.CMDB.Relations.CIRelation>();
			await GetRelationsRecursiveAsync(request.configurationItemId.Value, relations, request, accessLevels: accessLevels);
			data = new DataAccessResult<Domain.Entities.CMDB.Relations.CIRelation>(relations);
		}
		else
		{
			data = await _context.CIRelationRepository.GetAllForConfigurationItemAsync(request.configurationItemId.Value, request, accessLevels);

		}

		return new CommandResult(data.Convert(x =>
		{
			var ciRelation = mapper.Map<CIRelationDto>(x);
			ciRelation.RelationType.NameTranslated = x.RelationType?.Name?.GetText(_context.UserLanguage);
			ciRelation.RelationType.InverseNameTranslated = x.RelationType?.InverseName?.GetText(_context.UserLanguage);
			return ciRelation;
		}));
	}

	/// <summary>
	/// A depth-first walk: each call loads the relations of one CI and recurses into both ends of
	/// every relation not yet collected, one level shallower. With the default of 3, relations up
	/// to three hops from the start are gathered. For example, starting at A with relations A-B,
	/// B-C, C-D and D-E, the first three are found but D-E is not.
	/// </summary>
	private async Task GetRelationsRecursiveAsync(
		Guid configurationItemId,
		List<Domain.Entities.CMDB.Relations.CIRelation> relations,
		GetCIRelationsListQuery request,
		int recurence = 3,
		List<ConfigurationItemRelationDataAccessLevel> accessLevels = null)
	{
		if (recurence == 0)
			return;

		foreach (var rel in (await _context.CIRelationRepository.GetAllForConfigurationItemAsync(configurationItemId, request, accessLevels)).Data)
		{
			// The Id check stops cycles and duplicates: a relation already in the list is neither
			// added again nor expanded, so the walk back toward the CI it came from ends at once.
			if (!relations.Any(x => x.Id == rel.Id))
			{
				relations.Add(rel);
				await GetRelationsRecursiveAsync(rel.ParentCIId, relations, request, recurence - 1, accessLevels);
				await GetRelationsRecursiveAsync(rel.ChildCIId, relations, request, recurence - 1, accessLevels);
			}
		}
	}
}
