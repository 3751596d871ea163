/*
 * Adds event definition code 25 in module 0, whose name is localized from the context's user
 * language. It also adds the IssueObserverGroup system attribute, with a reference data type and
 * labels in four languages. Both records are committed together. A local function builds the
 * event, and a private helper builds the attribute.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;

public class UpdateCategoryEventDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        LanguageCode userLanguageCode = context.UserLanguage;
        LanguageCode english = LanguageCode.EN_US;
        LanguageCode polish = LanguageCode.PL_PL;
        LanguageCode german = LanguageCode.DE_DE;
        LanguageCode spanish = LanguageCode.ES_ES;

        // The name stays an empty string when the user language is none of the four languages
        // checked.
        string description = "";
        if (userLanguageCode == english)
        {
            description = "Updating the category";
        }
        else if (userLanguageCode == polish)
        {
            description = "Aktualizacja kategorii";
        }
        else if (userLanguageCode == german)
        {
            description = "Aktualisierung der Kategorie einer Ausgabe";
        }
        else if (userLanguageCode == spanish)
        {
            description = "Actualización de categoría";
        }

        // The localized text is passed as the event's Name, while its Description is always an
        // empty string.
        await context.EventDefinitionRepository.AddAsync(eventDefinition(25, 0, description));

        // The helper takes its labels in the order PL, EN, DE, ES. It reorders them for
        // Translation.CreateSystem, which receives EN, PL, DE, ES.
        var observerGroupAttribute = createAttributeDefinition("IssueObserverGroup", "Grupa obserwatorów", "Observers group", "Beobachtergruppe observe", "Observers group", AttributeDataType.Reference, SystemAttributeCode.IssueObserverGroup, AttributeControlType.SingleSelect, context);
        await context.AttributeDefinitionDAORepository.AddAsync(observerGroupAttribute);

        await context.CommitAsync();


        // local functions
        EventDefinition eventDefinition(int eventCode, int module, string name)
        {
            // Each event gets a new Guid and the captured context's DralaDexId.
            return new EventDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Module = module,
                Code = eventCode,
                Name = name,
                Description = ""
            };
        }
    }

    /// <summary>
    /// Builds a system attribute that is not required and not user-defined, with Module and
    /// BusinessObject set to 0. AvailableForForm is true unless the caller passes false. The label
    /// key is built from the name: "IssueObserverGroup" gives
    /// "AttributeDefinition_IssueObserverGroup_Label".
    /// </summary>
    private AttributeDefinition createAttributeDefinition(string name, string labelPL, string labelEN, string labelDE, string labelES, AttributeDataType dataType, Guid code, AttributeControlType controlType, DAOContext context, bool availableForForm = true)
    {
        AttributeDefinition ad = new AttributeDefinition
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            DataType = dataType,
            Name = name,
            Label = Translation.CreateSystem($"AttributeDefinition_{name}_Label", labelEN, labelPL, labelDE, labelES),
            Required = false,
            UserDefined = false,
            Module = 0,
            BusinessObject = 0,
            SystemAttributeCode = code,
            ControlType = controlType,
            AvailableForForm = availableForForm
        };
        return ad;
    }
}
