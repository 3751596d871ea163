/*
 * Fills the ChangeText parameter of the ClientQuickAccessWidget definition with a translation
 * placeholder and makes sure the matching system translation exists. The widget's Parameters JSON
 * is read into a dictionary and changed only when the ChangeText key is present with a null or
 * empty value. It is then written back with EditAsync and committed together with any new
 * translation. Any exception in the method is caught and discarded, so the seeder returns normally
 * even when a step fails.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Utilities.DataQueries;
using System.Text.Json;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class ClientQuickAccessWidgetNewChangeDescriptionTextDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        try
        {
            string CHANGE_TEXT = "ChangeText";

            var widgetDefinition = (await context.WidgetDefinitionRepository.GetAllWithWidgetTypesAsync(["ClientQuickAccessWidget"], new DataQuery())).Data.FirstOrDefault();

            if(widgetDefinition != null)
            {
                var parameters = JsonSerializer.Deserialize<Dictionary<string, object>>(widgetDefinition.Parameters);
                // When the key is absent, FirstOrDefault returns a default pair whose Key is null,
                // and the check below uses this to tell a missing key from an empty value. A
                // non-empty text is left as it is, so a rerun does not overwrite it.
                var firstParameterKeyValue = parameters.FirstOrDefault(x => x.Key == CHANGE_TEXT);
                var firstParameterValue = firstParameterKeyValue.Value?.ToString();
                if (firstParameterKeyValue.Key != null && string.IsNullOrEmpty(firstParameterValue))
                {                    
                    parameters[CHANGE_TEXT] = "#{ClientQuickAccessWidget_NewChange_Description_Text}";
                    widgetDefinition.Parameters = JsonSerializer.Serialize(parameters);
                    await context.WidgetDefinitionRepository.EditAsync(widgetDefinition);

                    // The translation is created only when the query for this key returns nothing,
                    // so repeated runs do not add a second copy. The commit is reached only inside
                    // this branch.
                    var translations = (await context.TranslationRepository.GetAllAsync(new DataQuery(), "ClientQuickAccessWidget_NewChange_Description_Text")).Data;
                    if (!translations.Any())
                    {
                        var translation = Translation.CreateSystem( "ClientQuickAccessWidget_NewChange_Description_Text",
                                                                        "Do you have a proposal or need for change in systems or processes? Add the appropriate request...",
                                                                        "Masz propozycję lub potrzebę zmiany w systemach lub procesach? Dodaj odpowiedni wniosek...",
                                                                        "Sie haben einen Vorschlag oder Änderungsbedarf für Systeme oder Prozesse? Fügen Sie die entsprechende Anfrage hinzu...",
                                                                        "¿Tiene una sugerencia o necesidad de cambio en los sistemas o procesos? Envíe la solicitud correspondiente.");
                        await context.TranslationRepository.AddAsync(translation);
                    }

                    await context.CommitAsync();
                }
            }            
        }
        catch(Exception)
        {
        }        
    }
}
