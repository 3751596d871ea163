/*
 * Creates eight system attribute definitions for organization-person records, adds them to the
 * attribute repository, then creates one default organization-person form and links all eight to
 * it. The links use form.Id and the attribute Ids before CommitAsync is called, so those ids must
 * exist once the objects are created. The order on the form differs from the order the definitions
 * are built in. One CommitAsync at the end follows every add.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Seeds the default system attributes for organization-person records and the default page
    /// form that uses all eight of them. Every record is stamped with the context's
    /// DralaDexId.
    /// </summary>
    public class AttributeAndFormDefinitionOrganizationPersonDataSeeder : IDataSeeder
    {
        /// <summary>
        /// There is no check for existing rows, so running this again for the same DralaDexId
        /// duplicates the attributes and the form.
        /// </summary>
        public async Task SeedDataAsync(DAOContext context)
        {
            // 1. ZDEFINIOWANIE ATRYBUTÓW
            AttributeDefinition attrJobTitle = AttributeDefinition
            .CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.OrganizationPerson, AttributeDataType.String, AttributeControlType.SingleLineText, Pelbefen.Shared.SystemAttributeCode.OrganizationPersonJobtitle,"OrganizationPersonJobtitle","Stanowisko", "JobTitle", "Berufsbezeichnung", "Título profesional", true, true, true, false);
            // Unlike the location-structure seeder, every attribute here passes true for its first
            // flag. The trailing flags are true, true, false, as they are there.
            AttributeDefinition attrDepartment = AttributeDefinition
            .CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.OrganizationPerson, AttributeDataType.String, AttributeControlType.SingleLineText, Pelbefen.Shared.SystemAttributeCode.OrganizationPersonDepartment, "OrganizationPersonDepartment", "Dział", "Department", "Abteilung", "Departamento", true, true, true, false);
            AttributeDefinition attrLocation = AttributeDefinition
            .CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.OrganizationPerson, AttributeDataType.String, AttributeControlType.SingleLineText, Pelbefen.Shared.SystemAttributeCode.OrganizationPersonLocation, "OrganizationPersonLocation", "Lokalizacja", "Location", "Lage", "Ubicación", true, true, true, false);
            AttributeDefinition attrCompany = AttributeDefinition
            .CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.OrganizationPerson, AttributeDataType.String, AttributeControlType.SingleLineText, Pelbefen.Shared.SystemAttributeCode.OrganizationPersonCompany, "OrganizationPersonCompany", "Firma", "Company", "Unternehmen", "Compañía", true, true, true, false);
            AttributeDefinition attrCostCenter = AttributeDefinition
            .CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.OrganizationPerson, AttributeDataType.String, AttributeControlType.SingleLineText, Pelbefen.Shared.SystemAttributeCode.OrganizationPersonCostCenter, "OrganizationPersonCostCenter", "MPK", "Cost center", "Kostenstelle", "Centro de costos", true, true, true, false);
            // Organizational structure, location structure and manager are Reference attributes
            // with SingleSelect controls. Job title, department, location, company and cost center
            // are String attributes with SingleLineText.
            AttributeDefinition attrOrganizationalStructurer = AttributeDefinition
            .CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.OrganizationPerson, AttributeDataType.Reference, AttributeControlType.SingleSelect, Pelbefen.Shared.SystemAttributeCode.OrganizationPersonOrganizationalStructure, "OrganizationPersonOrganizationalStructure", "Struktura organizacji", "Organizational structure", "Organisationsstruktur", "Estructura organizativa", true, true, true, false);
            AttributeDefinition attrLocationStructure = AttributeDefinition
            .CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.OrganizationPerson, AttributeDataType.Reference, AttributeControlType.SingleSelect, Pelbefen.Shared.SystemAttributeCode.OrganizationPersonLocationStructure, "OrganizationPersonLocationStructure", "Struktura lokalizacyjna", "Location structure", "Standortstruktur", "Estructura de ubicación", true, true, true, false);
            // The manager label is the same word in Polish, English and German, and only the
            // Spanish label differs.
            AttributeDefinition attrManager = AttributeDefinition
            .CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.OrganizationPerson, AttributeDataType.Reference, AttributeControlType.SingleSelect, Pelbefen.Shared.SystemAttributeCode.OrganizationPersonManager, "OrganizationPersonManager", "Manager", "Manager", "Manager", "Gerente", true, true, true, false);

            // The definitions are added in the order they were created, which is not the order
            // they take on the form.
            await context.AttributeDefinitionDAORepository.AddAsync(attrJobTitle);
            await context.AttributeDefinitionDAORepository.AddAsync(attrDepartment);
            await context.AttributeDefinitionDAORepository.AddAsync(attrLocation);
            await context.AttributeDefinitionDAORepository.AddAsync(attrCompany);
            await context.AttributeDefinitionDAORepository.AddAsync(attrCostCenter);
            await context.AttributeDefinitionDAORepository.AddAsync(attrOrganizationalStructurer);
            await context.AttributeDefinitionDAORepository.AddAsync(attrLocationStructure);
            await context.AttributeDefinitionDAORepository.AddAsync(attrManager);

            // 2. DEFINICJA FORMULARZA
            FormDefinition form = FormDefinition.Create(
                context.DralaDexId,
                name: context.UserLanguage switch
                {
                    LanguageCode.EN_US => "Default organization person inventory form",
                    LanguageCode.PL_PL => "Domyślny formularz powiązania organizacji z osobą",
                    LanguageCode.DE_DE => "Standardformular Organisations-Personen-Verknüpfung",
                    LanguageCode.ES_ES => "Formulario de inventario de personal de la organización predeterminada",
                    _ => ""
                },
                module: MHModule.CMDB,
                businessObjectType: BusinessObjectType.OrganizationPerson,
                type: FormDefinitionType.OrganizationPerson,
                _default: true, isWorkflowForm: false, agent: true, user: true
            );
            // The form name comes from the UserLanguage switch, with an empty name for any
            // language outside the four cases. The form is added before the links that point to
            // its Id.
            await context.FormDefinitionRepository.AddAsync(form);

            // 3. POWIĄZANIE ATRYBUTÓW Z FORMULARZEM
            await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
                dralaDexId: context.DralaDexId,
                label: attrOrganizationalStructurer.Label.Key,
                formId: form.Id,
                attributeId: attrOrganizationalStructurer.Id,
                layoutOrderIndex: 0,
                layoutSectionNumber: 1,
                reguired: false));


            // Layout order indexes count up from 0 to 7 in section 1. The order is organizational
            // structure 0, job title 1, manager 2, location structure 3, department 4, location 5,
            // company 6, cost center 7. Changing an index moves that field on the form, and it is
            // not tied to the order of the definitions.
            await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
                dralaDexId: context.DralaDexId,
                label: attrJobTitle.Label.Key,
                formId: form.Id,
                attributeId: attrJobTitle.Id,
                layoutOrderIndex: 1,
                layoutSectionNumber: 1,
                reguired: false));

            // Every link in this form passes reguired: false, even though each definition was
            // created with its first flag true. A field's required setting on the form therefore
            // comes only from this argument.
            await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
                dralaDexId: context.DralaDexId,
                label: attrManager.Label.Key,
                formId: form.Id,
                attributeId: attrManager.Id,
                layoutOrderIndex: 2,
                layoutSectionNumber: 1,
                reguired: false));

            // The location structure link carries the Reference attribute, so the form shows it as
            // a single select next to the manager field above it.
            await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
                dralaDexId: context.DralaDexId,
                label: attrLocationStructure.Label.Key,
                formId: form.Id,
                attributeId: attrLocationStructure.Id,
                layoutOrderIndex: 3,
                layoutSectionNumber: 1,
                reguired: false));

            // Department, location, company and cost center take the last four places, in that
            // order.
            await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
                dralaDexId: context.DralaDexId,
                label: attrDepartment.Label.Key,
                formId: form.Id,
                attributeId: attrDepartment.Id,
                layoutOrderIndex: 4,
                layoutSectionNumber: 1,
                reguired: false));

            // The label comes from the attribute's Label.Key, as it does for every link here, so a
            // form label changes only if the attribute's label key changes.
            await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
                dralaDexId: context.DralaDexId,
                label: attrLocation.Label.Key,
                formId: form.Id,
                attributeId: attrLocation.Id,
                layoutOrderIndex: 5,
                layoutSectionNumber: 1,
                reguired: false));

            // Company sits at index 6, after location and before cost center.
            await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
                dralaDexId: context.DralaDexId,
                label: attrCompany.Label.Key,
                formId: form.Id,
                attributeId: attrCompany.Id,
                layoutOrderIndex: 6,
                layoutSectionNumber: 1,
                reguired: false));

            // Cost center at index 7 is the last of the eight links. It is the only one of the
            // eight definitions that is not placed earlier on the form.
            await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
                dralaDexId: context.DralaDexId,
                label: attrCostCenter.Label.Key,
                formId: form.Id,
                attributeId: attrCostCenter.Id,
                layoutOrderIndex: 7,
                layoutSectionNumber: 1,
                reguired: false));

            // A single commit covers all eight attributes, the form and the eight links, so every
            // add above must come before it.
            await context.CommitAsync();
        }


    }
}
