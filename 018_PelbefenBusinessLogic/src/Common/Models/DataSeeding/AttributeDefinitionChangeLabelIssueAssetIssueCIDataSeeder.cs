/*
 * Changes the Polish labels of two HelpDesk issue attributes, for assets and for configuration
 * items, from singular to plural wording. Each attribute is loaded by its system code; a missing
 * attribute is skipped. Only the exact old text is replaced, so a label a user has already
 * changed, or one already in the plural, stays as it is.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class AttributeDefinitionChangeLabelIssueAssetIssueCIDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var assetAttributeDefinition = await context.AttributeDefinitionDAORepository.GetSystemAttributeBySystemCode(SystemAttributeCode.IssueAssets);

            if (assetAttributeDefinition != null)
            {
                // Takes the first PL_PL entry only; if there is none, nothing is rewritten.
                var lang = assetAttributeDefinition.Label.Entries.FirstOrDefault(x => x.LanguageCode == LanguageCode.PL_PL);

                // Exact, case-sensitive match: "Zasób" becomes "Zasoby", and any other text stays.
                if (lang != null && lang.Text == "Zasób")
                    lang.Text = "Zasoby";

                // Called whenever the attribute exists, even if the text did not change.
                await context.AttributeDefinitionDAORepository.EditAsync(assetAttributeDefinition);
            }

            var ciAttributeDefinition = await context.AttributeDefinitionDAORepository.GetSystemAttributeBySystemCode(SystemAttributeCode.IssueConfigurationItems);

            if (ciAttributeDefinition != null)
            {
                var lang = ciAttributeDefinition.Label.Entries.FirstOrDefault(x => x.LanguageCode == LanguageCode.PL_PL);

                if (lang != null && lang.Text == "Element konfiguracji")
                    lang.Text = "Elementy konfiguracji";

                await context.AttributeDefinitionDAORepository.EditAsync(ciAttributeDefinition);
            }

            // Commits even when neither attribute was found.
            await context.CommitAsync();
        }
    }
}
