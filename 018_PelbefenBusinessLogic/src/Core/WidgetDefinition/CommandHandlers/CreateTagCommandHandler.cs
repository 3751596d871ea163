using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Tags;
using Pelbefen.Web.DTO.Core.Tags.Commands;
using AutoMapper;

namespace Pelbefen.BusinessLogic.Core.WidgetDefinition.CommandHandlers;

/// <summary>
/// represents the handler for the <see cref="Domain.Entities.Tags.Tag" />
/// </summary>
public class CreateTagCommandHandler : CreateCommandHandler<CreateTagCommand, Domain.Entities.Tags.Tag>
{
	/// <summary>
	/// Initializes a new instance of the <see cref="CreateTagCommandHandler" /> class
	/// </summary>
	/// <param name="context">Context from which to perform the changes</param>
	/// <param name="mapper">Mapper for mapping the objects</param>
	public CreateTagCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{
	}

	/// <summary>
	/// Gets DAO repository
	/// </summary>
	/// <returns>DAO repository for the data</returns>
	protected override ICRUDDAORepository<Domain.Entities.Tags.Tag> GetCRUDDAORepository()
	{
		// This handler creates tags, not widget definitions, and writes them through the Tag
		// repository with no extra checks.
		return _context.Tag;
	}
}
