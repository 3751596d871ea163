/*
 * Creates a CI relation type rule condition. The command's field name becomes the left operand and
 * its operator is copied. Its list of CI relation type ids is serialized to JSON as the right
 * operand, and the entity then goes to the inherited creation handler along with the parent
 * condition details.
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
    public class CreateCIRelationTypeConditionCommandHandler : CreateConditionCommandHandler<CreateCIRelationTypeConditionCommand>
    {
        #region Constructors

        public CreateCIRelationTypeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        #endregion Constructors

        #region Methods

        public override async Task<ICommandResult> Handle(CreateCIRelationTypeConditionCommand request, System.Threading.CancellationToken cancellationToken)
        {
            // The id list is stored whole inside one JSON string, so the right operand holds every
            // id the command sent. ConditionType marks the record as a CIRelationType condition.
            var entity = new Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition()
            {
                Name = request.Name,
                LeftOperandValue = request.FieldName,
                Operator = request.Operator,
                RightOperandValue = Newtonsoft.Json.JsonConvert.SerializeObject(new CIRelationTypeConditionParams()
                {
                    CIRelationTypeIds = request.CIRelationTypeIds,
                }),
                RuleId = request.RuleId,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.CIRelationType
            };

            // Returns the inherited overload's result for the entity and its parent condition.
            return await Handle(entity, request.ParentConditionId, request.ParentConditionResult, cancellationToken);
        }

        #endregion Methods
    }
}
