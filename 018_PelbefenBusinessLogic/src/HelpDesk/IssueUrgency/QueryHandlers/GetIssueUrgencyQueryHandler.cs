/*
 * Fetches a single urgency by request.Id with its name translations eagerly loaded. It converts
 * the urgency to an IssueUrgencyDto whose NameTranslated holds the name in the calling user's
 * language. Apart from the single-id lookup, the flow matches the list handler.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency;
using Pelbefen.Web.DTO.HelpDesk.IssueUrgency.Queries;
using Microsoft.Extensions.Localization;
using Pelbefen.Domain.Entities.Translations;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueUrgency.QueryHandlers;

public class GetIssueUrgencyQueryHandler
		: GetQueryHandler<GetIssueUrgencyQuery, Domain.Entities.HelpDdesk.IssueUrgency>
{

	public GetIssueUrgencyQueryHandler(DAOContext context, IMapper mapper)
			: base(context, mapper)
	{
	}

	protected override IReadDAORepository<Domain.Entities.HelpDdesk.IssueUrgency> GetReadDAORepository()
	{
		return _context.IssueUrgencyRepository;
	}

	public override async Task<ICommandResult> Handle(GetIssueUrgencyQuery request, CancellationToken cancellationToken)
	{
			request.AddWith(nameof(Domain.Entities.HelpDdesk.IssueUrgency.Name) + "." + nameof(Translation.Entries));
			// The request is passed along with its Id so the include added above reaches the
			// lookup. Convert maps whatever the lookup returns into the command result.
			return new CommandResult(
			(await GetReadDAORepository().GetAsync(request.Id, request))
			.Convert<IssueUrgencyDto>(x =>
					{
						var dto = mapper.Map<IssueUrgencyDto>(x);
						dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
						return dto;
					}
				)
		);
	}
}
