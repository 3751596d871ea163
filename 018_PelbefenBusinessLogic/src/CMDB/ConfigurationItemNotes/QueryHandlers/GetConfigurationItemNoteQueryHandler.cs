/*
 * Answers a read query for a single configuration item note. It first checks that the caller may
 * read the parent configuration item named in the request, then loads the note and rejects it if
 * it belongs to a different item, and only then passes the request to the base get handler.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemNote.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItemNotes.QueryHandlers;

public class GetConfigurationItemNoteQueryHandler : GetQueryHandler<GetConfigurationItemNoteQuery, ConfigurationItemNote>
{
	private readonly DataPermissionService dataPermissionService;

	public GetConfigurationItemNoteQueryHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService) : base(context, mapper)
	{
		this.dataPermissionService = dataPermissionService;
	}
	
	protected override IReadDAORepository<ConfigurationItemNote> GetReadDAORepository()
	{
		return _context.ConfigurationItemNoteRepository;
	}
	
	public override async Task<ICommandResult> Handle(GetConfigurationItemNoteQuery request, CancellationToken cancellationToken)
	{
		// Permission is checked on the configuration item id taken from the request, not on the
		// note, so this check alone does not tie the note to that item.
		if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.ConfigurationItem, request.ConfigurationItemId, AccessLevel.Read))
			return new CommandResult(ResultStatus.Forbidden);

		var result = await GetReadDAORepository().GetAsync(request.Id, new DataQuery());
		// A missing note gives null here, which skips the ownership check below.
		var ciNote = result.Data.FirstOrDefault();

		// For example, a note stored under item 5 but requested under item 7 is refused, even when
		// the caller may read item 7.
		if (ciNote != null && ciNote.ConfigurationItemId != request.ConfigurationItemId)
			return new CommandResult(ResultStatus.Forbidden);

		return await base.Handle(request, cancellationToken);
	}
}
