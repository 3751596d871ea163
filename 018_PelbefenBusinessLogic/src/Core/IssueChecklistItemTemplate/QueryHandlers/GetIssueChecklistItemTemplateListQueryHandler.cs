/*
 * Lists checklist item templates. It uses the base class's generic list handling unchanged and
 * supplies only the template repository.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.IssueChecklistItemTemplate.Queries;

namespace Pelbefen.BusinessLogic.Core.IssueChecklistItemTemplate.QueryHandlers;

public class GetIssueChecklistItemTemplateListQueryHandler : GetListQueryHandler<GetIssueChecklistItemTemplateListQuery, Domain.Entities.IssueChecklistItems.IssueChecklistItemTemplate>, MediatR.IRequestHandler<GetIssueChecklistItemTemplateListQuery, ICommandResult>
{
	public GetIssueChecklistItemTemplateListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
	{
	}

	/// <summary>
	/// The only customisation is the source repository; filtering and paging come from the base
	/// handler.
	/// </summary>
	protected override IReadDAORepository<Domain.Entities.IssueChecklistItems.IssueChecklistItemTemplate> GetReadDAORepository()
	{
		return _context.IssueChecklistItemTemplateRepository;
	}
}
