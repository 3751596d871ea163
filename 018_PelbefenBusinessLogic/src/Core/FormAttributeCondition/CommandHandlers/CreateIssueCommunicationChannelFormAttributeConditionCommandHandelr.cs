/*
 * Creates a form attribute condition that tests an issue's communication channel. Handle fills the
 * condition entity with the communication-channel type and the fixed left operand
 * "IssueCommunicationChannel.Id". It adds the requested operator and the selected channel ids
 * serialized to JSON. The entity, along with the condition's name and owning attribute, is then
 * handed to the base create handler's entity overload.
 */
using Pelbefen.Shared;
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.HelpDesk.FormAttributeCondition.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using WebDomain = Pelbefen.Domain.Entities.Forms.FormAttributeCondition;

namespace Pelbefen.BusinessLogic.Core.FormAttributeCondition.CommandHandlers;

public class CreateIssueCommunicationChannelFormAttributeConditionCommandHandelr : CreateFormAttributeConditionCommandHandler<CreateIssueCommunicationChannelFormAttributeConditionCommand>
{
    public CreateIssueCommunicationChannelFormAttributeConditionCommandHandelr(DAOContext context, IMapper mapper)
        : base(context, mapper) { }

    public override Task<ICommandResult> Handle(CreateIssueCommunicationChannelFormAttributeConditionCommand request, CancellationToken cancellationToken)
    {
        WebDomain fac = new()
        {
            Name = request.Name,
            ConditionType = (int?)FormAttributeConditionType.CommunicationChannel,
            LeftOperandValue = "IssueCommunicationChannel.Id",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new CommunicationChannelConditionParams() { CommunicationChannelIds = request.CommunicationChannelIds }),
            FormAttributeId = request.FormAttributeId
        };

        // The base call's task is returned without awaiting it here, so the caller observes its
        // outcome.
        return base.Handle(fac, cancellationToken);
    }
}
