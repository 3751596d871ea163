using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Tags;
using Pelbefen.Web.DTO.Core.Tags.Queries;
using AutoMapper;
using MediatR;

namespace Pelbefen.BusinessLogic.Core.Tag.QueryHandlers;

/// <summary>
/// represents the handler for the <see cref="GetTagsListQuery" />
/// </summary>
public class GetTagListQueryHandler : GetListQueryHandler<GetTagsListQuery, Domain.Entities.Tags.Tag> , IRequestHandler<GetTagsListQuery, Web.DTO.Common.Commands.ICommandResult >
{

	/// <summary>
	/// Initializes a new instance of the <see cref="GetTagListQueryHandler" /> class
	/// </summary>
	/// <param name="context">Context from which to retrieve data</param>
	/// <param name="mapper">Mapper for mapping the objects</param>
	public GetTagListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{
	}

	/// <summary>
	/// Gets DAO repository used to read the data
	/// </summary>
	/// <returns>DAO repository for the data</returns>
	protected override IReadDAORepository<Domain.Entities.Tags.Tag> GetReadDAORepository()
	{
		// The list is read from the Tag repository with no data-access filter. Every tag the base
		// list handler returns is visible to the caller.
		return _context.Tag;
	}
}
