/*
 * Creates and saves a condition on the issue's category. The requested category ids are stored as
 * JSON IssueCategoryConditionParams, with the fixed path "IssueCategory.Id" as the left operand.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.HelpDesk.FormAttributeCondition.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Queries;
using System;

using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.FormAttributeCondition.CommandHandlers;

public class CreateIssueCategoryFormAttributeConditionCommandHandler : CreateFormAttributeConditionCommandHandler<CreateIssueCategoryFormAttributeConditionCommand>
{
    public CreateIssueCategoryFormAttributeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

    public override Task<ICommandResult> Handle(CreateIssueCategoryFormAttributeConditionCommand request, CancellationToken cancellationToken)
    {
        // Unlike the boolean and dictionary handlers, this one reads nothing from the database
        // before building the entity, so no attribute id is recorded.
        var condition = new Domain.Entities.Forms.FormAttributeCondition()
        {
            Name = request.Name,
            ConditionType = (Int32)FormAttributeConditionType.IssueCategory,
            LeftOperandValue = "IssueCategory.Id",
            Operator = request.Operator,
            RightOperandValue = Newtonsoft.Json.JsonConvert.SerializeObject(new IssueCategoryConditionParams() { IssueCategoryIds = request.IssueCategoryIds }),
            FormAttributeId = request.FormAttributeId
        };
        // Returns the base task unawaited; the id, DralaDexId, insert and commit all happen in the
        // shared overload.
        return Handle(condition, cancellationToken);
    }
}
