/*
 * Fetches a single issue category by id, together with the text entries for its name, description
 * and full path. It returns the category as a DTO with those texts resolved to the user's
 * language. A null repository result, or one with no data, gives NotFound instead of a DTO.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries;
using System;
using System.Threading;
using System.Threading.Tasks;


namespace Pelbefen.BusinessLogic.HelpDesk.IssueCategory.QueryHandlers
{
    public class GetIssueCategoryQueryHandler : GetQueryHandler<GetIssueCategoryQuery,Domain.Entities.HelpDdesk.IssueCategory>
    {
        public GetIssueCategoryQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }


        protected override IReadDAORepository<Domain.Entities.HelpDdesk.IssueCategory> GetReadDAORepository()
        {
            return _context.IssueCategoryRepository;
        }
        public override async Task<ICommandResult> Handle(GetIssueCategoryQuery request, CancellationToken cancellationToken)
        {
            // These includes load the translation entries that GetText reads further down.
            request.AddWith("Name.Entries");
            request.AddWith("Description.Entries");
            request.AddWith("FullPathName.Entries");
            // The repository comes from the accessor the base handler uses, which here returns the
            // category repository.
            var entity = await GetReadDAORepository().GetAsync(request.Id, request);

            // Both a null result and an empty Data list mean there is no category with this id.
            if (entity == null || entity.Data.Count == 0)
            {
                return new CommandResult(Utilities.ResultStatus.NotFound);
            }

            // Convert keeps the result wrapper and maps each item in its Data to a DTO.
            return new CommandResult(entity.Convert(x =>
            {
                var dto = mapper.Map<IssueCategoryDto>(x);
                dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
                dto.DescriptionTranslated = x.Description?.GetText(_context.UserLanguage);
                dto.FullPathName = x.FullPathName?.GetText(_context.UserLanguage);
                return dto;
            }));
        }
    }
}
