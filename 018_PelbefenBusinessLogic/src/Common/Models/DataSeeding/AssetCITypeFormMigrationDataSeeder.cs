/*
 * Turns each asset/CI type's attribute list into a form of its own. For every type, loaded with
 * its name translations, it adds a form definition, copies that type's form attributes onto the
 * form, and adds a condition that selects the form when an asset's type id matches. Captions
 * follow the context's user language. Ids are created in memory, so the attribute rows and the
 * condition can point at the form before anything is saved, and one commit at the end stores all
 * the rows.
 */
using System;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class AssetCITypeFormMigrationDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var assetCiTypeCaption = context.UserLanguage switch
        {
            LanguageCode.PL_PL => "Typ zasobu/elementu konfiguracji",
            LanguageCode.DE_DE => "Ressourcen-/Konfigurationselementtyp",
            LanguageCode.EN_US => "Asset/CI type"
        };

        var formName = context.UserLanguage switch
        {
            LanguageCode.PL_PL => "Formularz dla {0}",
            LanguageCode.DE_DE => "Formular für {0}",
            LanguageCode.EN_US => "Form for {0}"
        };

        // Name entries are loaded with the types so GetText can read each translated name further
        // down.
        var assetCITypes = (await context.AssetCITypesRepository.GetAllAsync(
            new DataQuery().AddWith("Name.Entries"))).Data;

        var assetCITypeAttributes = (await context.AssetCITypeFormAttributeRepository.GetAllAsync()).Data;

        foreach (var assetCiType in assetCITypes)
        {
            // The full attribute list is fetched once and filtered here for each type; a type with
            // no attributes still gets a form and a condition.
            var attributes = assetCITypeAttributes.Where(x => x.AssetCITypeId == assetCiType.Id).ToList();

            // With EN_US and a type named Printer the name becomes "Form for Printer"; a type with
            // no name gives "Form for unknown".
            var form = new FormDefinition
            {
                Id = Guid.NewGuid(),
                Name = string.Format(formName, assetCiType.Name?.GetText(context.UserLanguage) ?? "unknown"),
                Module = (int)Shared.Common.MHModule.AssetManagement,
                BusinessObject = (int)Shared.Common.BusinessObjectType.AssetCIType,
                Default = false,
                IsWorkflowForm = false,
                Agent = true,
                User = true,
                Type = (int)Pelbefen.Shared.FormDefinitionType.AssetCI
            };

            await context.FormDefinitionRepository.AddAsync(form);

            foreach (var attribute in attributes)
            {
                // AttributeRequired becomes 1 only for an explicit true; false and null both map
                // to 0.
                var formAttribute = new FormAttribute
                {
                    Id = Guid.NewGuid(),
                    FormId = form.Id,
                    AttributeId = attribute.AttributeId,
                    Label = attribute.Label,
                    LayoutOrderIndex = attribute.LayoutOrderIndex,
                    LayoutSectionNumber = attribute.LayoutSectionNumber,
                    AttributeRequired = attribute.AttributeRequired == true ? 1 : 0,
                    DefaultValue = attribute.DefaultValue
                };

                await context.FormAttributeRepository.AddAsync(formAttribute);
            }

            var condition = CreateFormDefinitionCondition(assetCiType.Name?.GetText(context.UserLanguage) ?? "unknown",
                assetCiType.Id, form.Id, ref assetCiTypeCaption);
            await context.FormDefinitionCondition.AddAsync(condition);
        }

        await context.CommitAsync();
    }

    private static FormDefinitionCondition CreateFormDefinitionCondition(
        string ciTypeName,
        Guid assetCiTypeId,
        Guid formDefinitionId,
        ref string assetCiTypeCaption)
    {
        // The caption and type name make the condition's display name, for example "Asset/CI type
        // (Printer)". The right operand is the single type id serialized as an array, so the IN
        // test matches only that type.
        return new FormDefinitionCondition
        {
            Id = Guid.NewGuid(),
            Name = assetCiTypeCaption + " (" + ciTypeName + ")",
            LeftOperandValue = "AssetCIType.Id",
            Operator = "IN",
            RightOperandValue = JsonConvert.SerializeObject(new Pelbefen.Domain.Entities.Forms.ArrayData<Guid>(assetCiTypeId)),
            ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.AssetCIType,
            FormDefinitionId = formDefinitionId
        };
    }
}
