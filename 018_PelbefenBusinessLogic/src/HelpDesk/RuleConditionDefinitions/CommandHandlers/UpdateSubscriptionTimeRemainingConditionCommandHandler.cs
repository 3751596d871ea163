/*
 * Updates a subscription time remaining rule condition. Handle packs the threshold and its time
 * unit into one SubscriptionTimeRemainingConditionParams object and serializes it into
 * RightOperandValue. It then passes the resulting RuleConditionDefinition, with Id, Name and
 * Operator copied, to the base class's entity overload of Handle.
 */
using MediatR;
using Microsoft.EntityFrameworkCore.Metadata.Internal;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using AutoMapper;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class UpdateSubscriptionTimeRemainingConditionCommandHandler : UpdateConditionCommandHandler<UpdateSubscriptionTimeRemainingConditionCommand>
    {
        public UpdateSubscriptionTimeRemainingConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdateSubscriptionTimeRemainingConditionCommand request, CancellationToken cancellationToken)
        {
            var mappedEntity = new RuleConditionDefinition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new SubscriptionTimeRemainingConditionParams
                {
                    ThresholdValue = request.ThresholdValue,
                    TimeUnit = request.TimeUnit
                })
            };
            return await Handle(mappedEntity, cancellationToken);
        }
    }
}
