/*
 * Follows the same flow as the plain access-permission relations query, but asks the repository
 * for one configuration item's relations together with their attributes. The results stay as
 * CIRelation entities and are wrapped in a DataAccessResult inside a CommandResult, with no
 * mapping or filtering in this handler.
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
using Pelbefen.Web.DTO.CMDB.CIRelation;
using Pelbefen.Web.DTO.CMDB.CIRelation.Queries;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.CIRelation.QueryHandlers;

public class GetAccessPermissionRelationsWithAttributesListQueryHandler : GetListQueryHandler<GetAccessPermissionRelationsWithAttributesListQuery, Domain.Entities.CMDB.Relations.CIRelation>
{
	private readonly UserConditionalGroupService conditionalGroupService;

	public GetAccessPermissionRelationsWithAttributesListQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalGroupService) 
		: base(context, mapper)
	{
		this.conditionalGroupService = conditionalGroupService;
	}
	
	protected override IReadDAORepository<Domain.Entities.CMDB.Relations.CIRelation> GetReadDAORepository()
	{
		return _context.CIRelationRepository;
	}
	
	public override async Task<ICommandResult> Handle(GetAccessPermissionRelationsWithAttributesListQuery request, CancellationToken cancellationToken)
	{
		// The second argument is always false for this query. What it switches is decided inside
		// the repository method, and the caller cannot choose it.
		var relationsResult =  await _context.CIRelationRepository.GetAccessPermissionRelationsWithAttributes(request.ConfigurationItemId, false);

		return new CommandResult(new DataAccessResult<Domain.Entities.CMDB.Relations.CIRelation>(relationsResult));
	}
}
