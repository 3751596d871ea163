/*
 * Turns an issue-type SLA condition update command into an SLACondition entity and passes it to
 * the shared update routine of the base handler. The selected issue type ids are packed as JSON
 * into RightOperandValue, so the base handler stores them as an opaque string without knowing
 * their shape.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLACondition.Commands;


namespace Pelbefen.BusinessLogic.HelpDesk.SLACondition.CommandHandlers
{
    public class UpdateIssueTypeSLAConditionCommandHandler : UpdateSLAConditionCommandHandler<UpdateIssueTypeSLAConditionCommand>
    {
        public UpdateIssueTypeSLAConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) 
        {

        }
        public override async Task<ICommandResult> Handle(UpdateIssueTypeSLAConditionCommand request, CancellationToken cancellationToken)
        {
            var modelparameters = new Pelbefen.Domain.Entities.HelpDesk.SLACondition
            {
                Id = request!.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = Newtonsoft.Json.JsonConvert.SerializeObject(new IssueTypeConditionParams
                {
                    IssueTypeIds = request.IssueTypeIds,
                })
            };

            // LeftOperandValue stays null here, so the base handler keeps the value already stored
            // for that field.
            return await this.Handle(modelparameters, cancellationToken);
        }
    }
}
