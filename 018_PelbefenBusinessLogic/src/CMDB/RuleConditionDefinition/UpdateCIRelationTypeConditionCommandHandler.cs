/*
 * Updates a CI relation type rule condition. Id, name and operator come from the command, and its
 * relation type id list is serialized to JSON as the right operand. The resulting
 * RuleConditionDefinition is handed to the inherited update handler.
 */
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;

namespace Pelbefen.BusinessLogic.CMDB.RuleConditionDefinition
{
    public class UpdateCIRelationTypeConditionCommandHandler : UpdateConditionCommandHandler<UpdateCIRelationTypeConditionCommand>
    {
        #region Constructors

        public UpdateCIRelationTypeConditionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        #endregion Constructors

        #region Methods

        public override async Task<ICommandResult> Handle(UpdateCIRelationTypeConditionCommand request, System.Threading.CancellationToken cancellationToken)
        {
            // LeftOperandValue is not set here, although the create handler fills it from the
            // command's field name. RuleId and ConditionType are unset too, and the whole id list
            // travels as one JSON string.
            var entity = new Pelbefen.Domain.Entities.HelpDesk.RuleConditionDefinition()
            {
                Id = request.Id,
                Name = request.Name,
                Operator = request.Operator,
                RightOperandValue = Newtonsoft.Json.JsonConvert.SerializeObject(new CIRelationTypeConditionParams()
                {
                    CIRelationTypeIds = request.CIRelationTypeIds,
                })
            };

            // Returns the inherited update handler's result.
            return await Handle(entity, cancellationToken);
        }

        #endregion Methods
    }
}
