/*
 * Builds the compact urgency list used for inline pick lists. The caller's query is widened to
 * include the name's translation entries. Every matching urgency is then read from the urgency
 * repository and projected by hand to an IssueUrgencyListDto holding only the id, the weight and
 * the name text in the calling user's language.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency;
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency.Queries;
using Microsoft.Extensions.Localization;
using Pelbefen.Domain.Entities.Translations;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueUrgency.QueryHandlers;

public class GetIssueUrgencyListInlineListQueryHandler
		: GetListQueryHandler<GetIssueUrgencyListInlineListQuery, Domain.Entities.HelpDdesk.IssueUrgency>, IRequestHandler<GetIssueUrgencyListInlineListQuery, ICommandResult>
{
	public GetIssueUrgencyListInlineListQueryHandler(DAOContext context, IMapper mapper)
			: base(context, mapper)
	{
	}

	protected override IReadDAORepository<Domain.Entities.HelpDdesk.IssueUrgency> GetReadDAORepository()
	{
		return _context.IssueUrgencyRepository;
	}

	public override async Task<ICommandResult> Handle(GetIssueUrgencyListInlineListQuery request, CancellationToken cancellationToken)
	{
		// Eager-loading Name.Entries lets GetText below choose the user's language without further
		// loads. The include is added to the caller's own query object.
		request.AddWith(nameof(Domain.Entities.HelpDdesk.IssueUrgency.Name) + "." + nameof(Translation.Entries));
		return new CommandResult(
			(await GetReadDAORepository().GetAllAsync(request))
			.Convert<IssueUrgencyListDto>(x => new IssueUrgencyListDto()
			{
				Id = x.Id,
				Name = x.Name?.GetText(_context.UserLanguage),
				Weight = x.Weight
			})
		);
	}
}
