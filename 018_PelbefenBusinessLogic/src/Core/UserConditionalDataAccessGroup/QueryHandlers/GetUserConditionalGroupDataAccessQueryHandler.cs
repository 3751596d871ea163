using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Web.DTO.Core.UserConditionalDataAccessGroup.Queries;
using AutoMapper;

namespace Pelbefen.BusinessLogic.Core.UserConditionalDataAccessGroup.QueryHandlers;
using Pelbefen.Domain.Entities.AccessLevels;

/// <summary>
/// represents the handler for the <see cref="GetUserConditionalDataAccessGroupQuery" />
/// </summary>
public class GetUserConditionalGroupDataAccessQueryHandler : GetQueryHandler<GetUserConditionalDataAccessGroupQuery, UserConditionalDataAccessGroup>
{
	/// <summary>
	/// Initializes a new instance of the <see cref="GetUserConditionalGroupDataAccessQueryHandler" /> class
	/// </summary>
	/// <param name="context">Context from which to retrieve data</param>
	/// <param name="mapper">Mapper for mapping the objects</param>
	public GetUserConditionalGroupDataAccessQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{
	}

	/// <summary>
	/// Gets DAO repository used to read the data
	/// </summary>
	/// <returns>DAO repository for the data</returns>
	protected override IReadDAORepository<UserConditionalDataAccessGroup> GetReadDAORepository()
	{
		// The group is read through the generic GetQueryHandler, so this handler adds no
		// system-group filter or permission check of its own. Whatever the base handler does with
		// the repository returned here applies unchanged to conditional data-access groups.
		return _context.UserConditionalDataAccessGroupRepository;
	}
}
