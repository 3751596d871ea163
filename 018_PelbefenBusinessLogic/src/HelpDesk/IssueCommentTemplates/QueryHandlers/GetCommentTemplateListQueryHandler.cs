/*
 * Lists comment templates at the caller's data access level and, when an issue id is given, keeps
 * only the templates whose conditions all hold for that issue. In that branch it loads the issue,
 * fetches every accessible template with its conditions and knowledge-base posts, and gets a
 * validator for each condition from a SubjectConditionFactory. The templates that remain are
 * sorted by condition count, then name, then IsDefault. Without an issue id, the repository
 * applies the request's own query options and no condition is checked.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.HelpDesk.IssueCommentTemplateCondition.QueryHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.IssueCommentTemplate.Queries;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueCommentTemplates.QueryHandlers
{
    public class GetCommentTemplateListQueryHandler : GetListQueryHandler<GetIssueCommentTemplateListQuery, Domain.Entities.HelpDesk.IssueCommentTemplate>, IRequestHandler<GetIssueCommentTemplateListQuery, Web.DTO.Common.Commands.ICommandResult>
    {
        private readonly ICallingUserService userService;
        /// <summary>
        /// Supplies the data access level that limits which templates the caller may see.
        /// </summary>
        private readonly UserConditionalGroupService conditionalGroupService;

        public GetCommentTemplateListQueryHandler(DAOContext context, ICallingUserService userService, IMapper mapper, UserConditionalGroupService conditionalGroupService) : base(context, mapper)
        {
            this.userService = userService;
            this.conditionalGroupService = conditionalGroupService;
        }

        protected override IReadDAORepository<Domain.Entities.HelpDesk.IssueCommentTemplate> GetReadDAORepository()
        {
            return _context.IssueCommentTemplateRepository;
        }

        public override async Task<Web.DTO.Common.Commands.ICommandResult> Handle(GetIssueCommentTemplateListQuery request, CancellationToken cancellationToken)
        {
            // Computed once and used by both branches, so both lists are limited the same way.
            var accessLevels = await conditionalGroupService.GetIssueCommentTemplateDataAccessLevel();
            if (request.IssueId != null)
            {
                // FirstOrDefault gives null when the id matches no issue, and that value is still
                // placed in each validator's subject list.
                var issue = (await _context.IssueRepository.GetAsync(request.IssueId.Value)).Data.FirstOrDefault();
                // One factory serves every condition of every template in this call.
                var conditionFactory = new SubjectConditionFactory();

                // A new DataQuery is used here instead of the request, so this branch loads all
                // accessible templates with their conditions and knowledge-base posts attached.
                var templates = (await _context.IssueCommentTemplateRepository.GetAllAsync(accessLevels, new DataQuery().AddWith(nameof(Domain.Entities.HelpDesk.IssueCommentTemplateCondition)).AddWith(nameof(Domain.Entities.HelpDesk.KnowledgeBasePost)))).Data;
                // A template is dropped as soon as one of its conditions fails; Any over an empty
                // list is false, so a template without conditions always stays.
                templates.RemoveAll(x =>
                {
                    return x.IssueCommentTemplateCondition.Any(condition =>
                    {
                        // Each validator gets the issue as its only subject, plus the condition,
                        // the context and the calling user service.
                        var ruleValidator = conditionFactory.Create(new List<BaseModel>() { issue }, condition, _context, userService);
                        
                        // Negated so that Any looks for a failing condition; a template whose
                        // condition A passes and B fails is removed.
                        return !ruleValidator.CheckCondition();
                    });
                });
                // Example: templates with 2, 0 and 1 conditions come out in the order 0, 1, 2;
                // ties go by name, then by IsDefault with false before true.
                return new CommandResult(new DataAccess.Core.Helpers.DataAccessResult<Domain.Entities.HelpDesk.IssueCommentTemplate>(templates.OrderBy(x => x.IssueCommentTemplateCondition?.Count ?? 0).ThenBy(x => x.Name).ThenBy(x => x.IsDefault).ToList()));
            }
            // Without an issue id, the request's query options go straight to the repository at
            // the same access level.
            return new CommandResult(await _context.IssueCommentTemplateRepository.GetAllAsync(accessLevels, request));
        }

    }
}
