/*
 * Seeds the help-desk action type that moves an issue to a workflow stage, bound to the Issue
 * business object, at sort position 5450.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleActionTypeSetWorkflowStageDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // ActionName is a literal equal to the enum member name. No existence check precedes
            // the add.
            var action = RuleActionType.CreateSystem(context.DralaDexId, "SetWorkflowStage", RuleActionTypeEnum.SetWorkflowStage, MHModule.HelpDesk, BusinessObjectType.Issue, "Set workflow stage", "Przejdź do etapu obiegu", "Legen Sie die Workflow-Stufe fest", "Establecer etapa del flujo de trabajo", 5450, false);

            await context.RuleActionTypeRepository.AddAsync(action);
            await context.CommitAsync();
        }
    }
}
