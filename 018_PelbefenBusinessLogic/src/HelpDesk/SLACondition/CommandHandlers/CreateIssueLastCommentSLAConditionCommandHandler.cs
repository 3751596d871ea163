/*
 * Builds a last-comment SLA condition from its command and passes it to the inherited Handle
 * overload that takes an entity, returning that call's result. The left operand is the field name
 * supplied by the request. The right operand is JSON holding both a searched phrase and a
 * semicolon-separated value list. The condition type is the IssueLastComment enum value stored as
 * an int.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.SLACondition.CommandHandlers
{
    public class CreateIssueLastCommentSLAConditionCommandHandler : CreateSLAConditionCommandHandler<CreateIssueLastCommentSLAConditionCommand>
    {
        public CreateIssueLastCommentSLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Both text members are serialized as given, with no splitting or trimming. Any parsing of
        /// the semicolon list is left to the code that reads RightOperandValue.
        /// </summary>
        public override async Task<ICommandResult> Handle(CreateIssueLastCommentSLAConditionCommand request, CancellationToken cancellationToken)
        {
            var condition = new Pelbefen.Domain.Entities.HelpDesk.SLACondition
            {
                Name = request.Name,
                ActionType = request.ActionType,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = JsonConvert.SerializeObject(new IssueLastCommentConditionParams
                {
                    SearchedPhrase = request.SearchedPhrase,
                    ValuesSeparatedSemicolons = request.ValuesSeparatedSemicolons,
                }),
                SLADefinitionId = request.SLADefinitionId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.SLAConditionType.IssueLastComment,
            };

            // The finished entity and the cancellation token are passed on unchanged.
            return await Handle(condition, cancellationToken);
        }
    }
}
