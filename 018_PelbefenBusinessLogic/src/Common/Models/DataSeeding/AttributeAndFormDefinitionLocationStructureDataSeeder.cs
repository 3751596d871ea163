/*
 * Creates eight system attribute definitions for location-structure records, adds them to the
 * attribute repository, then creates one default location-structure form and links four of those
 * attributes to it. The form-attribute links read form.Id and each attribute's Id before
 * CommitAsync runs, so those ids must already be set when the objects are created. The city,
 * street, zip code and phone-number attributes are seeded but get no link, so they exist as
 * definitions without a place on this form. All adds finish before the single commit at the end.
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
    /// Seeds the default system attributes for location-structure records and the default page form
    /// that shows some of them. Every record is stamped with the context's DralaDexId, so a
    /// run covers only that one id.
    /// </summary>
    public class AttributeAndFormDefinitionLocationStructureDataSeeder : IDataSeeder
    {
        /// <summary>
        /// Nothing here checks for rows that already exist, so calling this twice for the same
        /// DralaDexId adds a second set of attributes and a second default form.
        /// </summary>
        public async Task SeedDataAsync(DAOContext context)
        {
            // Each CreateSystem call passes the DralaDexId, module, object type, data type and
            // control type, then a code string and four labels in Polish, English, German and
            // Spanish, then four flags. Name is the only attribute here whose first flag is true;
            // the other seven pass false there, and the last three flags are true, true, false for
            // all eight.
            AttributeDefinition attrName = AttributeDefinition
            .CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.LocationStructure, AttributeDataType.String, AttributeControlType.SingleLineText, SystemAttributeCode.LocationStructureName, "LocationStructureName", "Nazwa", "Name", "Namen", "Nombre",true, true, true, false);

            AttributeDefinition attrDescription = AttributeDefinition
            .CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.LocationStructure, AttributeDataType.String, AttributeControlType.SingleLineText, SystemAttributeCode.LocationStructureDescription, "LocationStructureDescription", "Opis", "Description", "Beschreibung", "Descripción", false, true, true, false);

            // Managed by and managed by user group are Reference attributes shown as SingleSelect
            // controls. The other six use String with SingleLineText.
            AttributeDefinition attrManagedBy = AttributeDefinition
            .CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.LocationStructure, AttributeDataType.Reference, AttributeControlType.SingleSelect, SystemAttributeCode.LocationStructureManagedBy, "LocationStructureManagedBy", "Zarządzana przez", "Managed by", "Verwaltet von", "Gestionado por", false, true, true, false);

            AttributeDefinition attrManagedByUserGroup = AttributeDefinition
            .CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.LocationStructure, AttributeDataType.Reference, AttributeControlType.SingleSelect, SystemAttributeCode.LocationStructureManagedByUserGroup, "LocationStructureManagedByUserGroup", "Zarządzana przez grupę użytkowników", "Managed by user group", "Verwaltet nach Benutzergruppe", "Gestionado por el grupo de usuarios", false, true, true, false);

            AttributeDefinition attrAddressCity = AttributeDefinition
            .CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.LocationStructure, AttributeDataType.String, AttributeControlType.SingleLineText, SystemAttributeCode.LocationStructureAddressCity, "LocationStructureAddressCity", "Miasto", "City", "Stadt", "Ciudad", false, true, true, false);

            AttributeDefinition attrAddressStreet = AttributeDefinition
            .CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.LocationStructure, AttributeDataType.String, AttributeControlType.SingleLineText, SystemAttributeCode.LocationStructureAddressStreet, "LocationStructureAddressStreet", "Ulica", "Street", "Street", "Calle", false, true, true, false);

            AttributeDefinition attrAddressZipCode = AttributeDefinition
            .CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.LocationStructure, AttributeDataType.String, AttributeControlType.SingleLineText, SystemAttributeCode.LocationStructureAddressZipCode, "LocationStructureAddressZipCode", "Kod pocztowy", "Zip Code", "PLZ", "Código postal", false, true, true, false);

            AttributeDefinition attrAddressPhoneNumbers = AttributeDefinition
            .CreateSystem(context.DralaDexId, MHModule.CMDB, BusinessObjectType.LocationStructure, AttributeDataType.String, AttributeControlType.SingleLineText, SystemAttributeCode.LocationStructureAddressPhoneNumbers, "LocationStructureAddressPhoneNumbers", "Numery telefonów", "Phone numbers", "Telefonnummern", "Números de teléfono", false, true, true, false);

            // The definitions are added in the order they were built. Nothing else in the method
            // saves them before the single CommitAsync call at the end.
            await context.AttributeDefinitionDAORepository.AddAsync(attrName);
            await context.AttributeDefinitionDAORepository.AddAsync(attrDescription);
            await context.AttributeDefinitionDAORepository.AddAsync(attrManagedBy);
            await context.AttributeDefinitionDAORepository.AddAsync(attrManagedByUserGroup);
            await context.AttributeDefinitionDAORepository.AddAsync(attrAddressCity);
            await context.AttributeDefinitionDAORepository.AddAsync(attrAddressStreet);
            await context.AttributeDefinitionDAORepository.AddAsync(attrAddressZipCode);
            await context.AttributeDefinitionDAORepository.AddAsync(attrAddressPhoneNumbers);


            // 1. DEFINICJA FORMULARZA
            FormDefinition form = FormDefinition.Create(
                context.DralaDexId,
                name: context.UserLanguage switch
                {
                    LanguageCode.EN_US => "Default location structure form",
                    LanguageCode.PL_PL => "Domyślny formularz struktury lokalizacyjnej",
                    LanguageCode.DE_DE => "Standardformular für die Standortstruktur",
                    LanguageCode.ES_ES => "Formato de estructura de localización predeterminada",
                    _ => ""
                },
                module: MHModule.CMDB,
                businessObjectType: BusinessObjectType.LocationStructure,
                type: FormDefinitionType.LocationStructure,
                _default: true, isWorkflowForm: false, agent: true, user: true
            );
            // The form's name is picked from context.UserLanguage, and any language other than the
            // four listed gets an empty name. The form is added before the links that carry its
            // Id.
            await context.FormDefinitionRepository.AddAsync(form);

            // 2. POWIĄZANIE ATRYBUTÓW Z FORMULARZEM
            await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
                dralaDexId: context.DralaDexId,
                label: attrName.Label.Key,
                formId: form.Id,
                attributeId: attrName.Id,
                layoutOrderIndex: 0,
                layoutSectionNumber: 1,
                reguired: true));

            // Layout order indexes run 0, 1, 2, 3, all in section 1, so the form shows name,
            // description, managed by, then managed by user group. Only the name link passes
            // reguired: true, which matches name being the only definition with its first flag
            // set.
            await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
                dralaDexId: context.DralaDexId,
                label: attrDescription.Label.Key,
                formId: form.Id,
                attributeId: attrDescription.Id,
                layoutOrderIndex: 1,
                layoutSectionNumber: 1,
                reguired: false));

            // Each link takes its label from the attribute's Label.Key, so the form label follows
            // the attribute's own label entry rather than a separate string.
            await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
                dralaDexId: context.DralaDexId,
                label: attrManagedBy.Label.Key,
                formId: form.Id,
                attributeId: attrManagedBy.Id,
                layoutOrderIndex: 2,
                layoutSectionNumber: 1,
                reguired: false));

            // This is the last link. None of the four address attributes is placed on the form.
            await context.FormAttributeRepository.AddAsync(FormAttribute.Create(
                dralaDexId: context.DralaDexId,
                label: attrManagedByUserGroup.Label.Key,
                formId: form.Id,
                attributeId: attrManagedByUserGroup.Id,
                layoutOrderIndex: 3,
                layoutSectionNumber: 1,
                reguired: false));

            // A single CommitAsync covers every attribute, the form and the four links queued
            // above, so it must stay after all the adds.
            await context.CommitAsync();
        }

    }
}
