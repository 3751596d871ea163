/*
 * Answers a query for access-permission protocol rows on configuration-item relations. It picks
 * one repository lookup, or none, depending on which filter the query carries. The person filter
 * takes precedence: when a request has both a PersonId and issue ids, only the per-person lookup
 * runs. The rows are wrapped in a DataAccessResult of protocol DTOs inside a CommandResult.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Web.DTO.CMDB.CIRelation.Queries;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.CIRelation.QueryHandlers;

public class GetAccessPermissionProtocolListQueryHandler : GetListQueryHandler<GetAccessPermissionProtocolListQuery, Domain.Entities.CMDB.Relations.CIRelation>
{
	private readonly UserConditionalGroupService conditionalGroupService;

	public GetAccessPermissionProtocolListQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalGroupService) 
		: base(context, mapper)
	{
		this.conditionalGroupService = conditionalGroupService;
	}
	
	protected override IReadDAORepository<Domain.Entities.CMDB.Relations.CIRelation> GetReadDAORepository()
	{
		return _context.CIRelationRepository;
	}
	
	public override async Task<ICommandResult> Handle(GetAccessPermissionProtocolListQuery request, CancellationToken cancellationToken)
	{
		// The access level is fetched before any branch is chosen, so every call awaits it, even
		// calls that end with an empty list. Only the per-person lookup receives it.
		var conditionalGroup = await conditionalGroupService.GetConfigurationItemRelationDataAccessLevel();
		List<AccessPermissionProtocolDto>? data = null; 
		
		if (request.PersonId.HasValue)
		{
			data = await _context.CIRelationRepository.GetAccessPermissionProtocolListForPerson(request.PersonId.Value, conditionalGroup);
		}
		else if (request.IssueIds != null && request.IssueIds.Count > 0)
		{
			data = await _context.CIRelationRepository.GetAccessPermissionProtocolListForIssues(request.IssueIds);
		}
		else
		{
			// If the query has no person and its IssueIds list is null or empty, the caller gets
			// an empty list rather than null. The result wrapper therefore always holds a list.
			data = new List<AccessPermissionProtocolDto>();
		}

		return new CommandResult(new DataAccessResult<AccessPermissionProtocolDto>(data));
	}
}
