/*
 * Updates a communication channel condition by rebuilding its name, operator and selected channel
 * ids, then passing the result to UpdateConditionCommandHandler.Handle.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Newtonsoft.Json;
using AutoMapper;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class
        UpdateCommunicationChannelConditionCommandHandler: UpdateConditionCommandHandler<UpdateCommunicationChannelConditionCommand>

    {
        public UpdateCommunicationChannelConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdateCommunicationChannelConditionCommand request,
            CancellationToken cancellationToken)
        {
            // The left operand is left null, so the base handler keeps the stored value. The
            // channel ids are serialized under CommunicationChannelIds, and the null
            // LeftOperandAttributeId is copied onto the stored row as null.
            var useCaseResult = new RuleConditionDefinition
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new CommunicationChannelConditionParams
                {
                    CommunicationChannelIds = request.CommunicationChannelIds
                })
            };

            return await Handle(useCaseResult, cancellationToken);

        }
    }
}
