/*
 * Creates a default CI relation form for every relation type returned by the repository, ties each
 * form to its relation type by a condition, and adds two date attributes to the form of the
 * has-access / is-used-by relation. For each relation type, SeedDataAsync adds a FormDefinition
 * and then a FormDefinitionCondition pointing at that form's id. For the special relation it also
 * adds two FormAttributes built by CreateFormAttribute. One CommitAsync after the loop saves
 * everything added inside it.
 */
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class CIRelationTypeFormDefinitionDataSeeder : IDataSeeder
{
    /// <summary>
    /// Seeds system data for a specified data access context.
    /// </summary>
    /// <param name="context">The data access context in which the system data will be seeded.</param>
    public async Task SeedDataAsync(DAOContext context)
    {
        // The trailing space separates the prefix from the quoted relation names; languages other
        // than EN_US, PL_PL and DE_DE get no prefix, so the name starts at the quote.
        string transl1 = context.UserLanguage switch
        {
            LanguageCode.EN_US => "Default CI relationship form ",
            LanguageCode.PL_PL => "Domyślny formularz relacji CI ",
            LanguageCode.DE_DE => "Standard CI-Beziehungsformular ",
            _ => ""
        };

        // Name.Entries and InverseName.Entries are loaded so both names can be translated.
        var ciRelationTypes = (await context.CIRelationTypesRepository.GetAllAsync(new DataQuery().AddWith("Name.Entries").AddWith("InverseName.Entries"))).Data;

        foreach (var ciRelationType in ciRelationTypes)
        {
            // Example name: for EN_US and a relation named "contains" with inverse "is located
            // on", the name is Default CI relationship form 'contains <-> is located on'. A null
            // Name or InverseName leaves that side empty.
            var form = new FormDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = $"{transl1}'{ciRelationType.Name?.GetText(context.UserLanguage)} <-> {ciRelationType.InverseName?.GetText(context.UserLanguage)}'",
                Module = (int)MHModule.CMDB,
                BusinessObject = (int)BusinessObjectType.CIRelation,
                Agent = true,
                User = true,
                Default = true,
                Type = (int)Pelbefen.Shared.FormDefinitionType.CIRelation
            };

            await context.FormDefinitionRepository.AddAsync(form);

            // The condition ties the form to this relation type: operator IN on CIRelationType.Id,
            // with RightOperandValue serialized as {"Value":["<relation id>"]} holding the single
            // current id.
            FormDefinitionCondition formDefinitionConditionsEF = new()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = ciRelationType.Name?.GetText(context.UserLanguage),
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.CIRelationType,
                Operator = "IN",
                LeftOperandValue = "CIRelationType.Id",
                RightOperandValue = JsonConvert.SerializeObject(new
                {
                    Value = new Guid[] { ciRelationType.Id }
                }),
                FormDefinitionId = form.Id
            };

            await context.FormDefinitionCondition.AddAsync(formDefinitionConditionsEF);

            // Only the has-access / is-used-by relation gets attributes: the granting date at
            // order index 0 and the expiration date at index 1, both in layout section 1. Both
            // lookups must return an attribute, because CreateFormAttribute reads attribute.Id and
            // attribute.Label directly.
            if (ciRelationType.SystemRelationCode == SystemCIRelationCode.CIRelation_HasAccess_IsUsedBy)
            {
                var accessGrantingDateAttribute = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.CIRelationAccessGrantingDate);
                var accessExpirationDateAttribute = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.CIRelationAccessExpirationDate);

                await context.FormAttributeRepository.AddAsync(CreateFormAttribute(form.Id, accessGrantingDateAttribute, 0, 1, context));
                await context.FormAttributeRepository.AddAsync(CreateFormAttribute(form.Id, accessExpirationDateAttribute, 1, 1, context));
            }
        }

        // A single commit after the loop saves the forms, conditions and form attributes for all
        // relation types together.
        await context.CommitAsync();
    }

    /// <summary>
    /// Label becomes a placeholder wrapping the attribute's label key, so a key X gives #{X};
    /// AttributeRequired is 1 only when Required is true, and 0 when it is false or null.
    /// </summary>
    private FormAttribute CreateFormAttribute(Guid formId, AttributeDefinition attribute, int layoutOrderIndex, int layoutSectionNumber, DAOContext context) => new()
    {
        Id = Guid.NewGuid(),
        DralaDexId = context.DralaDexId,
        FormId = formId,
        AttributeId = attribute.Id,
        LayoutOrderIndex = layoutOrderIndex,
        LayoutSectionNumber = layoutSectionNumber,
        Label = "#{" + attribute.Label.Key + "}",
        AttributeRequired = attribute.Required != null && attribute.Required == true ? 1 : 0
    };
}
