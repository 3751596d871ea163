/*
 * Returns the full urgency list as IssueUrgencyDto items. The query is widened to include the name
 * translations, and all matching rows are read from the urgency repository. Each row is mapped
 * with AutoMapper, and the DTO then gets NameTranslated filled with the text in the calling user's
 * language.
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

public class GetIssueUrgencyListQueryHandler
		: GetListQueryHandler<GetIssueUrgencyListQuery, Domain.Entities.HelpDdesk.IssueUrgency>, IRequestHandler<GetIssueUrgencyListQuery, ICommandResult>
{
	public GetIssueUrgencyListQueryHandler(DAOContext context, IMapper mapper)
			: base(context, mapper)
	{
	}

	protected override IReadDAORepository<Domain.Entities.HelpDdesk.IssueUrgency> GetReadDAORepository()
	{
		return _context.IssueUrgencyRepository;
	}

	public override async Task<ICommandResult> Handle(GetIssueUrgencyListQuery request, CancellationToken cancellationToken)
	{
		request.AddWith(nameof(Domain.Entities.HelpDdesk.IssueUrgency.Name) + "." + nameof(Translation.Entries));
		return new CommandResult(
			(await GetReadDAORepository().GetAllAsync(request))
			.Convert<IssueUrgencyDto>(x =>
					{
						var dto = mapper.Map<IssueUrgencyDto>(x);
						// This runs after the mapper, so the translated text replaces whatever
						// mapping left in NameTranslated. An urgency with no Name gets null here.
						dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
						return dto;
					}
				)
		);
	}
}
