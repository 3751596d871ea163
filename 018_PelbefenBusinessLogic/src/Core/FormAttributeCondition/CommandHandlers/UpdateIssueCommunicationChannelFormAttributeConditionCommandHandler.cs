/*
 * Updates a communication-channel form attribute condition. Handle fills a new entity with only
 * the id, name, operator and the JSON-serialized channel ids, leaving the condition type, left
 * operand and owning attribute unset. It then returns the task from the base update handler's
 * entity overload.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.HelpDesk.FormAttributeCondition.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using WebDomain = Pelbefen.Domain.Entities.Forms.FormAttributeCondition;

namespace Pelbefen.BusinessLogic.Core.FormAttributeCondition.CommandHandlers
{
    public class UpdateIssueCommunicationChannelFormAttributeConditionCommandHandler : UpdateFormAttributeConditionCommandHandler<UpdateIssueCommunicationChannelFormAttributeConditionCommand>
    {
        public UpdateIssueCommunicationChannelFormAttributeConditionCommandHandler(DAOContext context, IMapper mapper)
            : base(context, mapper) { }

        public override Task<ICommandResult> Handle(UpdateIssueCommunicationChannelFormAttributeConditionCommand request, CancellationToken cancellationToken)
        {
            // The property names match those used on creation, so the stored right operand keeps
            // the CommunicationChannelIds shape.
            var fac = new WebDomain()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new CommunicationChannelConditionParams() { CommunicationChannelIds = request.CommunicationChannelIds }),
            };

            // Passing the entity selects the base overload instead of recursing into this method.
            return Handle(fac, cancellationToken);
        }
    }
}
