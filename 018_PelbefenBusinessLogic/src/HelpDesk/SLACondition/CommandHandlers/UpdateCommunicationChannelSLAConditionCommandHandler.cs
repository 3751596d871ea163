/*
 * Updates an SLA condition that matches issues by communication channel. Handle builds a partial
 * SLACondition with only the Id, Name, Operator and a JSON CommunicationChannelConditionParams
 * right operand. It passes that entity to the Handle overload of UpdateSLAConditionCommandHandler.
 * This handler sets no LeftOperandValue, action type or SLA definition.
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

    public class UpdateCommunicationChannelSLAConditionCommandHandler : UpdateSLAConditionCommandHandler<UpdateCommunicationChannelSLAConditionCommand>
    {

        public UpdateCommunicationChannelSLAConditionCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
        {

        }
        public override async Task<ICommandResult> Handle(UpdateCommunicationChannelSLAConditionCommand request, CancellationToken cancellationToken)
        {
            
            // The Id in the command selects which stored condition the base overload works on.
            var condition = new Domain.Entities.HelpDesk.SLACondition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new CommunicationChannelConditionParams
                {
                    CommunicationChannelIds = request.CommunicationChannelIds
                })
            };

            return await Handle(condition, cancellationToken);

        }

    }

}
