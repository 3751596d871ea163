/*
 * Seeds two rule action definitions, one for liquidating an asset and one for archiving it, named
 * in the seeding context's user language. SeedDataAsync chooses the display names and builds each
 * entity through the private RuleActionDefinition factory with module 3 and action codes 119 and
 * 120. Each entity stores the JSON of a newly constructed parameters object. Both entities are
 * then added, and CommitAsync is called once.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Newtonsoft.Json;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class RuleActionDefinitionLiquidateArchiveAssetDataSeeder : IDataSeeder
    {
        public async System.Threading.Tasks.Task SeedDataAsync(DAOContext context)
        {
            LanguageCode language = context.UserLanguage;

            string liquidateName = string.Empty;
            string archiveName = string.Empty;
            // Only EN_US, PL_PL and DE_DE assign names. For any other UserLanguage both names stay
            // string.Empty and are stored that way.
            if (language == LanguageCode.EN_US)
            {
                liquidateName = "Liquidate asset";
                archiveName = "Archive asset";
            }
            else if (language == LanguageCode.PL_PL)
            {
                liquidateName = "Zlikwiduj zasób";
                archiveName = "Archiwizuj zasób";
            }
            else if (language == LanguageCode.DE_DE)
            {
                liquidateName = "Vermögenswert liquidieren";
                archiveName = "Archiv-Asset";
            }

            // The Parameters value is the JSON of a default-constructed
            // LiquidateAssetActionParams. SystemActionCode links the row to
            // SystemRuleActionCode.LiquidateAsset.
            var liquidateAssetAction = RuleActionDefinition(context, liquidateName,
                module: 3, actionCode: 119,
                actionParams: JsonConvert.SerializeObject(new LiquidateAssetActionParams()), 
                systemActionCode: SystemRuleActionCode.LiquidateAsset);
            
            var archiveAssetAction = RuleActionDefinition(context, archiveName,
                module: 3, actionCode: 120,
                actionParams: JsonConvert.SerializeObject(new ArchiveAssetActionParams()),
                systemActionCode: SystemRuleActionCode.ArchiveAsset);

            await context.RuleActionDefinitionRepository.AddAsync(liquidateAssetAction);
            await context.RuleActionDefinitionRepository.AddAsync(archiveAssetAction);

            await context.CommitAsync();
        }

        /// <summary>
        /// Each call gets a new Guid for Id and copies DralaDexId from the context, so the two
        /// definitions seeded here never share an Id.
        /// </summary>
        private static RuleActionDefinition RuleActionDefinition(DAOContext context, string name, int module, int actionCode, string actionParams, Guid? systemActionCode) => new RuleActionDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            ActionCode = actionCode,
            Name = name,
            Module = module,
            Parameters = actionParams,
            SystemActionCode = systemActionCode
        };
    }
}
