/*
 * Serves two list queries for rule action definitions. The inline handler fetches grid rows scoped
 * to the calling user's identity and user IDs, then loads UI item templates. It computes styles
 * from those templates for the returned rows and returns the rows with the styles attached. The
 * plain list handler chooses among three data sources, depending on which filters the request
 * carries.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition;
using Pelbefen.Web.DTO.HelpDesk.RuleActionDefinition.Queries;
using System;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleActionDefinition.QueryHandlers
{
    public class GetRuleActionDefinitionInlineListQueryHandler : IRequestHandler<GetRuleActionDefinitionInlineListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService userService;
        private readonly UserConditionalGroupService conditionalService;

        /// <summary>
        /// The context and the calling-user service come in through the constructor and are used on
        /// each query.
        /// </summary>
        public GetRuleActionDefinitionInlineListQueryHandler(DAOContext context, ICallingUserService userService, UserConditionalGroupService conditionalService)
        {
            this.context = context;
            this.userService = userService;
            this.conditionalService = conditionalService;
        }

        public async Task<ICommandResult> Handle(GetRuleActionDefinitionInlineListQuery request, CancellationToken cancellationToken)
        {
            // The repository gets both identifiers of the calling user, so the rows it returns
            // depend on who is asking.
            var result = await context.RuleActionDefinitionRepository.GetAllForGridAsync(request, userService.IdentityId, userService.UserId);
            // Templates are looked up for BusinessObjectType.HelpDeskUserGroup, and a null
            // ViewDefinitionId is passed as Guid.Empty.
            var itemTemplates = (await this.context.UIItemTemplates.GetAllByBusinessObject(BusinessObjectType.HelpDeskUserGroup, request.ViewDefinitionId ?? Guid.Empty, new DataQuery())).Data;
            // Styles are computed only for the IDs in result.Data, e.g. a result holding 20 rows
            // gets styles for exactly those 20 IDs.
            var style = await this.context.RuleActionDefinitionRepository.GetItemStyles(itemTemplates, result.Data.Select(x => x.Id));
            return new CommandResult(result)
            {
                Styles = style
            };
        }
    }

    public class GetRuleActionDefinitionListQueryHandler : GetListQueryHandler<GetRuleActionDefinitionListQuery, Domain.Entities.HelpDesk.RuleActionDefinition>
    {
        public GetRuleActionDefinitionListQueryHandler(DAOContext context, AutoMapper.IMapper mapper) : base(context, mapper)
        {
        }

        protected override DataAccess.Core.Repositories.Common.IReadDAORepository<Domain.Entities.HelpDesk.RuleActionDefinition> GetReadDAORepository()
        {
            return _context.RuleActionDefinitionRepository;
        }

        /// <summary>
        /// Filters are checked in order. A rule ID wins over Module, and the generic base handler
        /// runs only when neither is set. For example, a request with both AssignedToRuleId and
        /// Module returns just the actions associated with the rule, and Module, BusinessObject and
        /// ActionCode are ignored.
        /// </summary>
        public override async Task<ICommandResult> Handle(GetRuleActionDefinitionListQuery request, CancellationToken cancellationToken)
        {
            if(request.AssignedToRuleId != null)
            {
                var id = request.AssignedToRuleId.Value;
                return new CommandResult(await _context.RuleActionDefinitionRepository.GetAllAssociatedWithRule(id));
            }

            if(request.Module.HasValue)
            {
                // On the module path the whole request is passed as well, alongside the module
                // value, BusinessObject and ActionCode.
                return new CommandResult(await _context.RuleActionDefinitionRepository.GetAll(request.Module.Value, request.BusinessObject, request.ActionCode, request));
            }
            return await base.Handle(request, cancellationToken);
        }
    }
}
