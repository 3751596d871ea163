/*
 * Creates a rule condition that compares an asset's organizational structure against a chosen set
 * of structure IDs. The handler fills a RuleConditionDefinition from the command and passes it to
 * the inherited Handle overload. The left operand is a fixed path string. The request's ID list is
 * serialized with Json.NET into the right operand.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinitions.CommandHandlers;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.RuleConditionDefinition.Commands;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.HelpDesk.RuleConditionDefinition.CommandHandlers;

public class CreateAssetOrganizationalStructureConditionHandler(DAOContext context, IMapper mapper)
	: CreateConditionCommandHandler<CreateAssetOrganizationalStructureConditionCommand>(context, mapper)
{
    public async override Task<ICommandResult> Handle(CreateAssetOrganizationalStructureConditionCommand request, CancellationToken cancellationToken)
    {
        // Name, operator and rule ID are copied from the request as they are. The condition type
        // is the AssetOrganizationalStructure enum member cast to int, which is how the entity
        // stores it.
        var entity = new Domain.Entities.HelpDesk.RuleConditionDefinition()
        {
            Name = request.Name,
            LeftOperandValue = "Asset.OrganizationalStructureId",
            Operator = request.Operator,
            RightOperandValue = JsonConvert.SerializeObject(new AssetOrganizationalStructureConditionParams()
            {
	            AssetOrganizationalStructureIds = request.AssetOrganizationalStructureIds
            }),
            RuleId = request.RuleId,
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.AssetOrganizationalStructure
        };

        // The parent condition ID and parent result are not set on the entity. They go to the base
        // overload beside it, so any linking to a parent condition happens there.
        return await this.Handle(entity, request.ParentConditionId, request.ParentConditionResult,
            cancellationToken);
    }
}
