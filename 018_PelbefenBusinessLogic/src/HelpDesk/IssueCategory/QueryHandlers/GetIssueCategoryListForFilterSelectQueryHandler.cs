/*
 * Builds a list of issue categories for a filter choice list from category ids that the issue
 * repository returns for the calling user. It first takes the issue data access levels and passes
 * them, with the user's id and agent flag, to the issue repository, which returns category ids. It
 * then loads those categories with the request as query options. Each entity is mapped to
 * IssueCategoryDto, and its translatable texts are resolved into the context's user language
 * before the converted result is returned.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.Utilities;


namespace Pelbefen.BusinessLogic.HelpDesk.IssueCategory.QueryHandlers
{
    public class GetIssueCategoryListForFilterSelectQueryHandler : GetListQueryHandler<GetIssueCategoryListForFilterSelectQuery, Domain.Entities.HelpDdesk.IssueCategory>,
                                                                   IRequestHandler<GetIssueCategoryListForFilterSelectQuery, ICommandResult>
    {
        /// <summary>
        /// Supplies the calling user's id and whether that user is an agent.
        /// </summary>
        private readonly ICallingUserService userService;
        private readonly UserConditionalGroupService conditionalGroupService;
        public GetIssueCategoryListForFilterSelectQueryHandler(DAOContext context, ICallingUserService userService, UserConditionalGroupService conditionalGroupService, IMapper mapper)
                        : base(context, mapper)
        {
            this.userService = userService;
            this.conditionalGroupService = conditionalGroupService;
        }


        protected override IReadDAORepository<Domain.Entities.HelpDdesk.IssueCategory> GetReadDAORepository()
        {
            return _context.IssueCategoryRepository;
        }
        public override async Task<ICommandResult> Handle(GetIssueCategoryListForFilterSelectQuery request, CancellationToken cancellationToken)
        {

            // This handler uses issue-level access, unlike the other category list handlers,
            // because the ids below come from the issue repository.
            var accessLevels = await conditionalGroupService.GetIssueDataAccessLevels();
            var categoryIds = await _context.IssueRepository.GetIssueCategoriesForUserAsync(accessLevels, userService.UserId, userService.UserIsAgent());
            // Only categories whose ids were returned above are loaded, and the request is passed
            // along as the query options.
            var dtoResult = (await _context.IssueCategoryRepository.GetAsync(categoryIds, request))
                                                            .Convert(x =>
                                                            {
                                                                var dto = mapper.Map<IssueCategoryDto>(x);
                                                                // GetText picks the entry for the user language, and
                                                                // a null Name, Description or FullPathName leaves
                                                                // the translated field null.
                                                                dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
                                                                dto.DescriptionTranslated = x.Description?.GetText(_context.UserLanguage);
                                                                dto.FullPathName = x.FullPathName?.GetText(_context.UserLanguage);
                                                                // Only relations with a TagId contribute, and each
                                                                // one's Tag must be loaded because its Title is
                                                                // read. For example, titles "Billing" and "Urgent"
                                                                // give "Billing,Urgent", and null Relations give an
                                                                // empty string.
                                                                dto.Tags = x.Relations != null ? string.Join(",", x.Relations.Where(r => r.TagId.HasValue).Select(t => t.Tag.Title).ToList()) : String.Empty;
                                                                // The DTO's IssueType comes from the mapper, and its
                                                                // translated name is filled only when the mapping
                                                                // produced one.
                                                                if (dto.IssueType != null)
                                                                {
                                                                    dto.IssueType.NameTranslated = x.IssueType.Name?.GetText(_context.UserLanguage);
                                                                }
                                                                return dto;
                                                            });

            return new CommandResult(dtoResult);
        }
    }
}
