/*
 * Updates an issue urgency rule condition. Handle copies Id, Name and Operator into a new
 * RuleConditionDefinition. It stores the urgency IDs as JSON in RightOperandValue, shaped like
 * {"IssueUrgencyIds":[...]}, and then passes the entity to the base class's Handle overload.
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
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using AutoMapper;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers
{
    using RuleConditionDefinition = Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition;
    public class UpdateIssueUrgencyConditionCommandHandler : UpdateConditionCommandHandler<UpdateIssueUrgencyConditionCommand>
    {
        public UpdateIssueUrgencyConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdateIssueUrgencyConditionCommand request, CancellationToken cancellationToken)
        {
            // The entity is built from scratch rather than loaded, so every property not set here
            // has its default value when it reaches the base overload.
            var mappedEntity = new RuleConditionDefinition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueUrgencyConditionParams
                {
                    IssueUrgencyIds = request.IssueUrgencyIds
                })
            };
            return await Handle(mappedEntity, cancellationToken);
        }
    }
}
