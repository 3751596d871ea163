/*
 * Updates a rule condition that checks for a user group with members. Handle stores the command's
 * SearchedPhrase as JSON in RightOperandValue, e.g. a phrase of Support becomes
 * {"SearchedPhrase":"Support"}. It then passes a new RuleConditionDefinition carrying Id, Name and
 * Operator to the base class's entity overload of Handle.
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
    public class UpdateUserGroupExistsWithMembersConditionCommandHandler : UpdateConditionCommandHandler<UpdateUserGroupExistsWithMembersConditionCommand>
    {
        public UpdateUserGroupExistsWithMembersConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        public override async Task<ICommandResult> Handle(UpdateUserGroupExistsWithMembersConditionCommand request, CancellationToken cancellationToken)
        {
            // This is the only handler in this set whose operand is a single text value rather
            // than a list of IDs or a threshold pair.
            var mappedEntity = new RuleConditionDefinition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new UserGroupExistsWithMembersConditionParams
                {
                    SearchedPhrase = request.SearchedPhrase
                })
            };
            return await Handle(mappedEntity, cancellationToken);
        }
    }
}
