/*
 * Returns the note widget rows for one configuration item after checking that the caller may read
 * that item. The repository builds the rows for the caller's language and for whether the caller
 * is an agent, both taken from the calling-user service. When the request names no sort, the rows
 * are ordered by newest update first. Otherwise they are left in the order the repository returned
 * them.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemNote;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItemNotes.QueryHandlers;

public class GetCINoteWidgetDataListQueryHandler : GetListQueryHandler<GetCINoteWidgetDataListQuery, ConfigurationItemNote>
{
	private ICallingUserService callingUserService;
	private readonly DataPermissionService dataPermissionService;

	
	public GetCINoteWidgetDataListQueryHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider, DataPermissionService dataPermissionService)
		: base(context, mapper)
	{
		// The calling-user service is resolved from the provider at construction. Each call then
		// reads the current user's language and agent flag through it.
		callingUserService = serviceProvider.GetService<ICallingUserService>();
		this.dataPermissionService = dataPermissionService;
	}
	
	protected override IReadDAORepository<ConfigurationItemNote> GetReadDAORepository()
	{
		return _context.ConfigurationItemNoteRepository;
	}
	
	public override async Task<ICommandResult> Handle(GetCINoteWidgetDataListQuery request, CancellationToken cancellationToken)
	{
		if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.ConfigurationItem, request.ConfigurationItemId, AccessLevel.Read))
			return new CommandResult(ResultStatus.Forbidden);


		var notes = await _context.ConfigurationItemNoteRepository.GetCINoteWidgetDataList(request.ConfigurationItemId, callingUserService.UserLanguage, callingUserService.UserIsAgent());
		// Apply default sorting by UpdatedDate descending if no sorting specified

		if (request.DataSourceRequest?.Sorts == null || request.DataSourceRequest.Sorts.Count == 0)
		{
			notes = notes.OrderByDescending(x => x.UpdatedDate).ToList();
		}
		
		return new CommandResult(new DataAccessResult<CINoteWidgetDataDto>(notes));
	}
}
