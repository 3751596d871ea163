/*
 * Creates a CI relation is-active rule condition. Its left operand and operator are fixed text,
 * and its right operand is the requested IsActive flag serialized as JSON. The entity is then
 * passed, with the parent condition details, to the inherited creation handler.
 */
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.CMDB.RuleConditionDefinitions.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Queries;

namespace Pelbefen.BusinessLogic.CMDB.RuleConditionDefinition
{
    public class CreateCIRelationIsActiveConditionCommandHandler : CreateConditionCommandHandler<CreateCIRelationIsActiveConditionCommand>
    {
        #region Constructors

        public CreateCIRelationIsActiveConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        #endregion Constructors

        #region Methods

        public override async Task<ICommandResult> Handle(CreateCIRelationIsActiveConditionCommand request, System.Threading.CancellationToken cancellationToken)
        {
            // Unlike the other create handlers here, LeftOperandValue and Operator come from
            // constants rather than from the command. Every condition of this type therefore names
            // the same field and the same operator, and only IsActive varies.
            var entity = new Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = "CIRelation.IsActive",
                Operator = "IS",
                RightOperandValue = Newtonsoft.Json.JsonConvert.SerializeObject(new CIRelationIsActiveConditionParams()
                {
                    IsActive = request.IsActive,
                }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.CIRelationIsActive
            };

            // The parent id and parent result are passed separately to the inherited overload,
            // whose result is returned.
            return await Handle(entity, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }

        #endregion Methods
    }
}
