using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Tags;
using Pelbefen.Web.DTO.Core.Tags.Queries;
using AutoMapper;

namespace Pelbefen.BusinessLogic.Core.Tag.QueryHandlers;

/// <summary>
/// represents the handler for the <see cref="GetTagQuery" />
/// </summary>
public class GetTagQueryHandler : GetQueryHandler<GetTagQuery, Domain.Entities.Tags.Tag>
{
	/// <summary>
	/// Initializes a new instance of the <see cref="GetTagQueryHandler" /> class
	/// </summary>
	/// <param name="context">Context from which to retrieve data</param>
	/// <param name="mapper">Mapper for mapping the objects</param>
	public GetTagQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{
	}

	/// <summary>
	/// Gets DAO repository used to read the data
	/// </summary>
	/// <returns>DAO repository for the data</returns>
	protected override IReadDAORepository<Domain.Entities.Tags.Tag> GetReadDAORepository()
	{
		// A single tag is read with no permission check of its own, unlike widget definitions,
		// which are checked at Read level.
		return _context.Tag;
	}
}
