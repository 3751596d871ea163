/*
 * Lists rule definitions for inline display, filtered by the calling user's rule definition data
 * access levels. Handle loads those access levels first and passes them with the request to
 * GetAllForListAsync. It wraps the repository result unchanged in a CommandResult. The overridden
 * GetReadDAORepository points the base list handler at the same repository, but this Handle
 * queries the repository directly.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleDefinition.Queries;
using MediatR;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleDefinition.QueryHandlers;

public class GetRuleDefinitionListInlineListQueryHandler : GetListQueryHandler<GetRuleDefinitionListInlineListQuery, Domain.Entities.HelpDesk.RuleDefinition>, IRequestHandler<GetRuleDefinitionListInlineListQuery, ICommandResult>
{
    private readonly UserConditionalGroupService _conditionalGroupService;
    public GetRuleDefinitionListInlineListQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalGroupService) : base(context, mapper)
    {
        _conditionalGroupService = conditionalGroupService;
    }

    protected override IReadDAORepository<Domain.Entities.HelpDesk.RuleDefinition> GetReadDAORepository() => _context.RuleDefinitionRepository;

    public override async Task<ICommandResult> Handle(GetRuleDefinitionListInlineListQuery request, CancellationToken cancellationToken)
    {
        // Access levels must be resolved before the query, because the repository applies them as
        // a filter.
        var ruleDefinitionAccesslevels = await _conditionalGroupService.GetRuleDefinitionDataAccessLevel();
        return new CommandResult(await _context.RuleDefinitionRepository.GetAllForListAsync(ruleDefinitionAccesslevels, request));
    }
}
