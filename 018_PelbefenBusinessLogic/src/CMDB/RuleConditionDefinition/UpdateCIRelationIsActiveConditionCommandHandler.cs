/*
 * Updates a CI relation is-active rule condition. It sets the command's Id, name and operator on a
 * new RuleConditionDefinition, serializes the IsActive flag to JSON as the right operand, and
 * passes the entity to the inherited update handler.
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
    public class UpdateCIRelationIsActiveConditionCommandHandler : UpdateConditionCommandHandler<UpdateCIRelationIsActiveConditionCommand>
    {
        #region Constructors

        public UpdateCIRelationIsActiveConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        #endregion Constructors

        #region Methods

        public override async Task<ICommandResult> Handle(UpdateCIRelationIsActiveConditionCommand request, System.Threading.CancellationToken cancellationToken)
        {
            // Here the operator comes from the command, whereas the create handler fixes it to IS.
            // LeftOperandValue, RuleId and ConditionType are not set on this object.
            var entity = new Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = Newtonsoft.Json.JsonConvert.SerializeObject(new CIRelationIsActiveConditionParams()
                {
                    IsActive = request.IsActive,
                })
            };

            // Returns the inherited update handler's result.
            return await Handle(entity, cancellationToken);
        }

        #endregion Methods
    }
}
