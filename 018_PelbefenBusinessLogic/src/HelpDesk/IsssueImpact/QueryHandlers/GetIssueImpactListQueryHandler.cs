/*
 * Returns issue impacts as full DTOs. Name translation entries are loaded with each row, and every
 * row goes through AutoMapper into IssueImpactDto. NameTranslated is then filled with the text for
 * the caller's language, or null when the impact has no Name.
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
    public class GetIssueImpactListQueryHandler : GetListQueryHandler<GetIssueImpactListQuery, IssueImpact>
    {
        public GetIssueImpactListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<IssueImpact> GetReadDAORepository()
        {
            return _context.IssueImpactRepository;
        }

        public override async Task<ICommandResult> Handle(GetIssueImpactListQuery request, CancellationToken cancellationToken)
        {
            // This include path must be added before GetAllAsync runs, because the query object
            // carries it into the repository call.
            request.AddWith("Name.Entries");
            var result = await GetReadDAORepository().GetAllAsync(request);

            var dto = result.Convert(x =>
            {
                var mapItem = mapper.Map<IssueImpactDto>(x);
                // NameTranslated is set after mapping, so it overwrites anything the mapper put
                // there with the entry chosen by the context's UserLanguage.
                mapItem.NameTranslated = x.Name?.GetText(_context.UserLanguage);

                return mapItem;
            });

            return new CommandResult(dto);
        }

    }
}
