/*
 * Reads one issue comment type by id and returns it as a DTO whose name and description are
 * resolved to the caller's language. Include paths for the Name and Description entries are added
 * to the query before the repository call. Each loaded entity is then mapped, and its translated
 * fields are filled from those entries.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentType;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentType.Queries;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueCommentType.QueryHandlers
{
    public class GetIssueCommentTypeQueryHandler : GetQueryHandler<GetIssueCommentTypeQuery, Domain.Entities.HelpDesk.IssueCommentType>
    {
        public GetIssueCommentTypeQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.HelpDesk.IssueCommentType> GetReadDAORepository()
        {
            return _context.IssueCommentTypeRepository;
        }

        public override async Task<ICommandResult> Handle(GetIssueCommentTypeQuery request, CancellationToken cancellationToken)
        {
            // The paths are built from the property names, giving "Name.Entries" and
            // "Description.Entries". GetText reads these entries below.
            request.AddWith(nameof(Domain.Entities.HelpDesk.IssueCommentType.Name) + ".Entries");
            request.AddWith(nameof(Domain.Entities.HelpDesk.IssueCommentType.Description) + ".Entries");
            var daoResult = await GetReadDAORepository().GetAsync(request.Id, request);
            var result = daoResult.Convert(x =>
            {
                var dto = mapper.Map<IssueCommentTypeDto>(x);
                // A null Name or Description leaves the translated field null instead of throwing;
                // UserLanguage on the context chooses which entry's text is returned.
                dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
                dto.DescriptionTranslated = x.Description?.GetText(_context.UserLanguage);
                return dto;
            });
            return new CommandResult(result);
        }
    }
}
