/*
 * Lists configuration item notes entirely through the inherited GetListQueryHandler behaviour.
 * This class only chooses which repository is used.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemNote.Queries;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItemNotes.QueryHandlers;

public class GetConfigurationItemNoteListQueryHandler : GetListQueryHandler<GetConfigurationItemNoteListQuery, ConfigurationItemNote>
{
	public GetConfigurationItemNoteListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{
	}

	/// <summary>
	/// Supplies ConfigurationItemNoteRepository to the base. Handle is not overridden, so every
	/// request takes the base path.
	/// </summary>
	protected override IReadDAORepository<ConfigurationItemNote> GetReadDAORepository()
	{
		return _context.ConfigurationItemNoteRepository;
	}
}
