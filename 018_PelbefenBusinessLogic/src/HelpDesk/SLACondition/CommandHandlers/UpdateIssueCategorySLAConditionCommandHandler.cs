/*
 * Updates an SLA condition that matches issues by category. Handle builds a partial SLACondition
 * from the command's Id, Name and Operator and serializes the category IDs into
 * IssueCategoryConditionParams as the right operand. It then calls the Handle overload of
 * UpdateSLAConditionCommandHandler, and no left operand is set here.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.SLACondition.CommandHandlers
{

    public  class UpdateIssueCategorySLAConditionCommandHandler : UpdateSLAConditionCommandHandler<UpdateIssueCategorySLAConditionCommand>
    {

        public UpdateIssueCategorySLAConditionCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
        {

        }
        public override async Task<ICommandResult> Handle(UpdateIssueCategorySLAConditionCommand request, CancellationToken cancellationToken)
        {
            
            // Only Id, Name, Operator and RightOperandValue are set on this entity. ActionType,
            // SLADefinitionId and ConditionType keep their defaults.
            var condition = new Domain.Entities.HelpDesk.SLACondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueCategoryConditionParams
                {
                    IssueCategoryIds = request.IssueCategoryIds
                })
            };

            return await Handle(condition, cancellationToken);

        }

    }

}
