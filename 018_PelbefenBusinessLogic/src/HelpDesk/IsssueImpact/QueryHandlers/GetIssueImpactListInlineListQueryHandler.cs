/*
 * Returns issue impacts as a compact list. It asks the repository to load each impact's name
 * entries, then fetches all rows matching the query. Each row is projected by hand to an id, a
 * name in the caller's language and a weight, without AutoMapper.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueImpact;
using Pelbefen.Web.DTO.HelpDesk.IssueImpact.Queries;
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IsssueImpact.QueryHandlers
{
    public class GetIssueImpactListInlineListQueryHandler : GetListQueryHandler<GetIssueImpactListInlineListQuery, IssueImpact>
    {
        public GetIssueImpactListInlineListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<IssueImpact> GetReadDAORepository()
        {
            return _context.IssueImpactRepository;
        }

        public override async Task<ICommandResult> Handle(GetIssueImpactListInlineListQuery request, CancellationToken cancellationToken)
        {
            // This adds the include path so each impact arrives with its Name translation entries,
            // which GetText reads to pick the caller's language.
            request.AddWith("Name.Entries");
            var result = await GetReadDAORepository().GetAllAsync(request);

            // Convert reshapes the repository result item by item; an impact with no Name gets a
            // null Name rather than failing.
            var dto = result.Convert(x => new IssueImpactListDto
            {
                Id = x.Id,
                Name = x.Name?.GetText(_context.UserLanguage),
                Weight = x.Weight
            });

            return new CommandResult(dto);
        }
    }
}
