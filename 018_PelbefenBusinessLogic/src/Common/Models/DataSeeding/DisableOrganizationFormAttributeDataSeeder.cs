/*
 * Adds a system bit attribute that marks an organization as disabled, and places it on the
 * organization form of the structures module. The form is looked up first. When none exists,
 * nothing is added or committed, so the attribute and its form placement are created together or
 * not at all. The attribute definition and its form attribute are added before one commit. The
 * local CreateFormAttribute helper builds the form entry, linking it to the attribute by id.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class DisableOrganizationFormAttributeDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var formOrganization = await FindFormDefinitionAsync(context, MHModule.Structures, BusinessObjectType.Organization, (int)Pelbefen.Shared.FormDefinitionType.Organization);

        if (formOrganization != null)
        {
            // The trailing booleans are passed positionally to CreateSystem; the strings before
            // them are the code name and its translations.
            var organizationDisabledAttribute = AttributeDefinition.CreateSystem(
                context.DralaDexId,
                MHModule.Structures,
                BusinessObjectType.Organization, //Organizacja
                AttributeDataType.Bit, //Typ danych
                AttributeControlType.CheckBoxGroup, //Kontrolka edycji
                SystemAttributeCode.OrganizationDisabled,
                "OrganizationDisabled",
                "Nieaktywna",
                "Disabled",
                "Deaktiviert",
                "Desactivada",
                false, true, true, false);

            await context.AttributeDefinitionDAORepository.AddAsync(organizationDisabledAttribute);
            // Places the checkbox at layout order 6 in section 1. With the optional arguments
            // omitted, the required flag follows the attribute's own Required value, and no filter
            // or default value is set.
            await context.FormAttributeRepository.AddAsync(CreateFormAttribute(formOrganization.Id,
                organizationDisabledAttribute,
                6, 1));

            await context.CommitAsync();
        }

        FormAttribute CreateFormAttribute(
            Guid formId,
            AttributeDefinition attribute,
            int layoutOrderIndex,
            int layoutSectionNumber,
            bool? required = null,
            string? dataFilter = null,
            string? defaultValue = null)
        {
            // The label is a placeholder built from the attribute's label key, so a key K becomes
            // "#{K}". An explicit required argument overrides the attribute's Required value. A
            // Required that is null or false gives AttributeRequired 0, and true gives 1.
            return new FormAttribute
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                FormId = formId,
                AttributeId = attribute.Id,
                LayoutOrderIndex = layoutOrderIndex,
                LayoutSectionNumber = layoutSectionNumber,
                Label = "#{" + attribute.Label.Key + "}",
                AttributeRequired = (required.HasValue ? required.Value == true : attribute.Required == true) ? 1 : 0,
                DataFilter = dataFilter,
                DefaultValue = defaultValue
            };
        }
    }

    /// <summary>
    /// Returns the first form matching the module, business object and form type, or null when the
    /// query returns none.
    /// </summary>
    private async Task<FormDefinition?> FindFormDefinitionAsync(DAOContext context, MHModule module, BusinessObjectType businessObject, int type)
    {
        return (await context.FormDefinitionRepository.GetAllByFormModuleBusinessObjectAndType((int)module,
            (int)businessObject,
            type,
            new())).Data.FirstOrDefault();
    }
}
