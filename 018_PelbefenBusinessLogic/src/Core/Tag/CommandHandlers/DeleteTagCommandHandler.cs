using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Tags;
using Pelbefen.Web.DTO.Core.Tags.Commands;
using AutoMapper;

namespace Pelbefen.BusinessLogic.Core.Tag.CommandHandlers;

/// <summary>
/// represents the handler for the <see cref="Domain.Entities.Tags.Tag" />
/// </summary>
internal class DeleteTagCommandHandler : DeleteCommandHandler<DeleteTagCommand, Domain.Entities.Tags.Tag>
{
	/// <summary>
	/// Initializes a new instance of the <see cref="DeleteTagCommandHandler" /> class
	/// </summary>
	/// <param name="context">Context from which to perform the changes</param>
	/// <param name="mapper">Mapper for mapping the objects</param>
	public DeleteTagCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{
	}

	/// <summary>
	/// Gets DAO repository
	/// </summary>
	/// <returns>DAO repository for the data</returns>
	protected override ICRUDDAORepository<Domain.Entities.Tags.Tag> GetCRUDDAORepository()
	{
		// Tag deletion goes through the base DeleteCommandHandler with no permission check and no
		// clean-up of child records.
		return _context.Tag;
	}
}
