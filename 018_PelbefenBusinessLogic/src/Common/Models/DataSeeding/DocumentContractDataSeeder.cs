/*
 * Seeds the default "Contract" document setup for one tenant context: a document type, a form
 * definition linked to it, a documents-grid view limited to that type, and a form attribute with a
 * label translation for each predefined contract attribute. SeedDataAsync builds every entity
 * through local factory functions, which give each one a fresh Guid and the context's DralaDexId.
 * Because ids are assigned in memory, the entities can reference each other before anything is
 * added. Attribute definitions are looked up by system code, placed on the form by section and
 * order index, and skipped when an optional lookup returns null. A single CommitAsync call follows
 * all of the additions.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.DataAccess.Entities.Models.UserSettings;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Entities.UserConfiguration;

using Pelbefen.Shared;
using Pelbefen.Shared.DataFilters;

using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Holds no state of its own; all of the seeding happens in SeedDataAsync, using the repositories
/// exposed by the context that is passed in.
/// </summary>
public class DocumentContractDataSeeder : IDataSeeder
{
	/// <summary>
	/// The steps run in a fixed order: build the type, form and link entities; read the attribute
	/// definitions; add the type, form, link and view; add each form attribute together with its
	/// translation; then commit once.
	/// </summary>
	public async Task SeedDataAsync(DAOContext context)
	{
        // Anonymous holder for the localized type name and form description, both chosen from
        // context.UserLanguage. Only EN_US, PL_PL and DE_DE have text; any other language code
        // gets empty strings for both values.
        var menus = new { 
            name = context.UserLanguage switch
            {
			    LanguageCode.EN_US => "Contract",
                LanguageCode.PL_PL => "Umowa",
                LanguageCode.DE_DE => "Vertrag",
                _ => ""
            }, 
            description = context.UserLanguage switch
            {
			    LanguageCode.EN_US => "Default document form of 'Contract' type",
                LanguageCode.PL_PL => "Domyślny formularz dokumentu typu 'Umowa'",
                LanguageCode.DE_DE => "Standarddokumentformular des Typs 'Vertrag'",
                _ => ""
            }
        };

        // The localized name becomes the DocumentType name and also feeds the view name built
        // later. For example, EN_US gives "Contract", so the view becomes "Contract template". The
        // mask "%Auto%" and the icon string are stored exactly as written.
        var contractDocumentType = CreateDocumentType(menus.name, "%Auto%", DocumentTypeCode.Contract, "fad fa-file-word");
        // The form definition is named with the localized description text, not with the short
        // type name.
        var contractDocumentForm = CreateFormDefinition(menus.description);
        
        // This link can be created before anything is added to a repository, because both Ids were
        // already set by the factories with Guid.NewGuid.
        var contractDocumentTypeForm = CreateDocumentTypeForm(contractDocumentType.Id, contractDocumentForm.Id);
        // Each lookup is a no-tracking read by system code. Only contract type, contract kind,
        // gross value, attachments and the six contract-info attributes are null-checked below.
        // The rest are expected to exist before this seeder runs, because their Id and Name are
        // read directly when the form attributes are built.
        var departmentAttribute = await context.AttributeDefinitionDAORepository.GetBySystemCodeAsNoTrackingAsync(SystemAttributeCode.DocumentDepartment);
        var statusAttribute = await context.AttributeDefinitionDAORepository.GetBySystemCodeAsNoTrackingAsync(SystemAttributeCode.DocumentStatus);
        var contractTypeAttribute = await context.AttributeDefinitionDAORepository.GetBySystemCodeAsNoTrackingAsync(SystemAttributeCode.DocumentContractType);
        var contractKindAttribute = await context.AttributeDefinitionDAORepository.GetBySystemCodeAsNoTrackingAsync(SystemAttributeCode.DocumentcontractKind);
        var numberAttribute = await context.AttributeDefinitionDAORepository.GetBySystemCodeAsNoTrackingAsync(SystemAttributeCode.DocumentNumber);
        var documentParentAttribute = await context.AttributeDefinitionDAORepository.GetBySystemCodeAsNoTrackingAsync(SystemAttributeCode.DocumentParentDocument);
        var placeOfSignatureAttribute = await context.AttributeDefinitionDAORepository.GetBySystemCodeAsNoTrackingAsync(SystemAttributeCode.DocumentPlaceOfSignature);
        var subjectAttribute = await context.AttributeDefinitionDAORepository.GetBySystemCodeAsNoTrackingAsync(SystemAttributeCode.DocumentSubject);
        var dateOfWritingAttribute = await context.AttributeDefinitionDAORepository.GetBySystemCodeAsNoTrackingAsync(SystemAttributeCode.DocumentDateOfWriting);
        var validFromAttribute = await context.AttributeDefinitionDAORepository.GetBySystemCodeAsNoTrackingAsync(SystemAttributeCode.DocumentValidFrom);
        var validToAttribute = await context.AttributeDefinitionDAORepository.GetBySystemCodeAsNoTrackingAsync(SystemAttributeCode.DocumentValidTo);
        var contractingOrganizationAttribute = await context.AttributeDefinitionDAORepository.GetBySystemCodeAsNoTrackingAsync(SystemAttributeCode.DocumentContractingOrganization);
        var contractingOrganizationContactAttribute = await context.AttributeDefinitionDAORepository.GetBySystemCodeAsNoTrackingAsync(SystemAttributeCode.DocumentContractingOrganizationContact);
        var contractorOrganizationAttribute = await context.AttributeDefinitionDAORepository.GetBySystemCodeAsNoTrackingAsync(SystemAttributeCode.DocumentContractorOrganization);
        var contractorOrganizationContactAttribute = await context.AttributeDefinitionDAORepository.GetBySystemCodeAsNoTrackingAsync(SystemAttributeCode.DocumentContractorOrganizationContact);
        var netValueAttribute = await context.AttributeDefinitionDAORepository.GetBySystemCodeAsNoTrackingAsync(SystemAttributeCode.DocumentNetValue);
        var grossValueAttribute = await context.AttributeDefinitionDAORepository.GetBySystemCodeAsNoTrackingAsync(SystemAttributeCode.DocumentGrossValue);
        // The variable keeps its spelling as declared; it is referred to by that name in the
        // attachments block further down.
        var attachmentsAttribubte = await context.AttributeDefinitionDAORepository.GetBySystemCodeAsNoTrackingAsync(SystemAttributeCode.DocumentAttachments);
        var contractInfoExpiryAttribute = await context.AttributeDefinitionDAORepository.GetBySystemCodeAsNoTrackingAsync(SystemAttributeCode.DocumentContractInfoExpiry);
        var contractInfoChangeAttribute = await context.AttributeDefinitionDAORepository.GetBySystemCodeAsNoTrackingAsync(SystemAttributeCode.DocumentContractInfoChange);
        var contractInfoWithdrawalAttribute = await context.AttributeDefinitionDAORepository.GetBySystemCodeAsNoTrackingAsync(SystemAttributeCode.DocumentContractInfoWithdrawal);
        var contractInfoTerminationAttribute = await context.AttributeDefinitionDAORepository.GetBySystemCodeAsNoTrackingAsync(SystemAttributeCode.DocumentContractInfoTermination);
        var contractInfoCoFinancing = await context.AttributeDefinitionDAORepository.GetBySystemCodeAsNoTrackingAsync(SystemAttributeCode.DocumentContractInfoCoFinancing);
        var contractInfoTerminationWithConsent = await context.AttributeDefinitionDAORepository.GetBySystemCodeAsNoTrackingAsync(SystemAttributeCode.DocumentContractInfoTerminationWithConsent);

        // The type, the form, the type–form link and then the view are added in this order, ahead
        // of any form attribute that points at the form's Id.
        await context.DocumentTypeRepository.AddAsync(contractDocumentType);
        await context.FormDefinitionRepository.AddAsync(contractDocumentForm);
        await context.DocumentFormDefinitionRepository.AddAsync(contractDocumentTypeForm);
        // The view is built from the document type, so its DefaultCode and its data filter both
        // carry this type's Id.
        var docUIView = CreateUIViewDefinitionForDocumentType(contractDocumentType);

		await context.UIViewDefinition.AddAsync(docUIView);

        // Department is the first field of section 1 and is required. Its default value is a JSON
        // object with a single SpecialValue property, holding the string form of
        // SpecialAttributeValue.Autogen. It is the only field seeded with a default value.
        await context.FormAttributeRepository.AddAsync(CreatePredefinedFormAttribute(contractDocumentForm.Id, departmentAttribute,
            layoutOrderIndex: 0,
            layoutSectionNumber: 1,
            required: 1,
            defaulValue: JsonConvert.SerializeObject(new { SpecialValue = SpecialAttributeValue.Autogen.ToStringValue() })
        ));
		// Translations are passed in English, Polish, German and Spanish order. Each one is keyed
		// by the attribute's Name, so it pairs with the label placeholder set in
		// CreatePredefinedFormAttribute.
		await context.TranslationRepository.AddAsync(CreatePredefinedFormAttributeTranslation(departmentAttribute, "Department", "Dział", "Abteilung", "Departamento"));
		
        await context.FormAttributeRepository.AddAsync(CreatePredefinedFormAttribute(contractDocumentForm.Id, statusAttribute,
            layoutOrderIndex: 1,
            layoutSectionNumber: 1,
            required: 1
        ));
        await context.TranslationRepository.AddAsync(CreatePredefinedFormAttributeTranslation(statusAttribute, "Status", "Status", "Status", "Estado"));

        // This attribute is optional. When its definition is missing, neither the form attribute
        // nor its translation is created, and order index 2 of section 1 stays unused.
        if(contractTypeAttribute is not null)
        {
			await context.FormAttributeRepository.AddAsync(CreatePredefinedFormAttribute(contractDocumentForm.Id, contractTypeAttribute,
				layoutOrderIndex: 2,
				layoutSectionNumber: 1,
				required: 1
			));
            await context.TranslationRepository.AddAsync(CreatePredefinedFormAttributeTranslation(contractTypeAttribute, "Contract type", "Typ umowy", "Vertragstyp", "Tipo de contrato"));
		}

		// This block follows the same pattern for contract kind: it is skipped when the lookup
		// returns null, which leaves index 3 of section 1 empty.
		if (contractKindAttribute is not null)
		{

			await context.FormAttributeRepository.AddAsync(CreatePredefinedFormAttribute(contractDocumentForm.Id, contractKindAttribute,
				layoutOrderIndex: 3,
				layoutSectionNumber: 1,
				required: 1
			));
			await context.TranslationRepository.AddAsync(CreatePredefinedFormAttributeTranslation(contractKindAttribute, "Contract kind", "Rodzaj umowy", "Vertragsart", "Tipo de contrato"));
		}

		await context.FormAttributeRepository.AddAsync(CreatePredefinedFormAttribute(contractDocumentForm.Id, numberAttribute,
            layoutOrderIndex: 4,
            layoutSectionNumber: 1,
            required: 1
        ));
        await context.TranslationRepository.AddAsync(CreatePredefinedFormAttributeTranslation(numberAttribute, "Number", "Numer", "Nummer", "Número"));
        
		// The parent-document field is the only field in section 1 with required set to 0.
		await context.FormAttributeRepository.AddAsync(CreatePredefinedFormAttribute(contractDocumentForm.Id, documentParentAttribute,
            layoutOrderIndex: 5,
            layoutSectionNumber: 1,
            required: 0
        ));
        await context.TranslationRepository.AddAsync(CreatePredefinedFormAttributeTranslation(documentParentAttribute, "Main contract", "Umowa główna", "Hauptvertrag", "Contrato principal"));
		
        await context.FormAttributeRepository.AddAsync(CreatePredefinedFormAttribute(contractDocumentForm.Id, placeOfSignatureAttribute,
            layoutOrderIndex: 6,
            layoutSectionNumber: 1,
            required: 1
        ));
        await context.TranslationRepository.AddAsync(CreatePredefinedFormAttributeTranslation(placeOfSignatureAttribute, "Place of conclusion", "Miejsce zawarcia", "Ort des Abschlusses", "Lugar de conclusión"));

        await context.FormAttributeRepository.AddAsync(CreatePredefinedFormAttribute(contractDocumentForm.Id, subjectAttribute,
            layoutOrderIndex: 7,
            layoutSectionNumber: 1,
            required: 1
        ));
        await context.TranslationRepository.AddAsync(CreatePredefinedFormAttributeTranslation(subjectAttribute, "Contract subject", "Przedmiot umowy", "Vertragsgegenstand", "Sujeto a contrato"));
		
		// Section 2 starts again at order index 0. Order indexes count within a section, not
		// across the whole form.
		await context.FormAttributeRepository.AddAsync(CreatePredefinedFormAttribute(contractDocumentForm.Id, dateOfWritingAttribute,
            layoutOrderIndex: 0,
            layoutSectionNumber: 2,
            required: 1
        ));
        await context.TranslationRepository.AddAsync(CreatePredefinedFormAttributeTranslation(dateOfWritingAttribute, "Contract date", "Data umowy", "Vertragsdatum", "Fecha del contrato"));

		await context.FormAttributeRepository.AddAsync(CreatePredefinedFormAttribute(contractDocumentForm.Id, validFromAttribute,
            layoutOrderIndex: 1,
            layoutSectionNumber: 2,
            required: 1
        ));
        await context.TranslationRepository.AddAsync(CreatePredefinedFormAttributeTranslation(validFromAttribute, "Valid from", "Ważna od", "Gültig ab", "Válido desde"));

        await context.FormAttributeRepository.AddAsync(CreatePredefinedFormAttribute(contractDocumentForm.Id, validToAttribute,
            layoutOrderIndex: 2,
            layoutSectionNumber: 2,
            required: 1
        ));
        await context.TranslationRepository.AddAsync(CreatePredefinedFormAttributeTranslation(validToAttribute, "Valid to", "Ważna do", "Gültig bis", "Válido para"));
		
        await context.FormAttributeRepository.AddAsync(CreatePredefinedFormAttribute(contractDocumentForm.Id, contractingOrganizationAttribute,
            layoutOrderIndex: 3,
            layoutSectionNumber: 2,
            required: 1
        ));
        await context.TranslationRepository.AddAsync(CreatePredefinedFormAttributeTranslation(contractingOrganizationAttribute, "Purchaser", "Zamawiający", "Käufer", "Comprador"));
		
        await context.FormAttributeRepository.AddAsync(CreatePredefinedFormAttribute(contractDocumentForm.Id, contractingOrganizationContactAttribute,
            layoutOrderIndex: 4,
            layoutSectionNumber: 2,
            required: 1
        ));
        await context.TranslationRepository.AddAsync(CreatePredefinedFormAttributeTranslation(contractingOrganizationContactAttribute, "Purchaser representative", "Przedstawiciel zamawiającego", "Käufervertreter", "Representante del comprador"));

        await context.FormAttributeRepository.AddAsync(CreatePredefinedFormAttribute(contractDocumentForm.Id, contractorOrganizationAttribute,
            layoutOrderIndex: 5,
            layoutSectionNumber: 2,
            required: 1
        ));
        await context.TranslationRepository.AddAsync(CreatePredefinedFormAttributeTranslation(contractorOrganizationAttribute, "Contractor", "Wykonawca", "Auftragnehmer", "Contratista"));

		await context.FormAttributeRepository.AddAsync(CreatePredefinedFormAttribute(contractDocumentForm.Id, contractorOrganizationContactAttribute,
			layoutOrderIndex: 6,
			layoutSectionNumber: 2,
			required: 1
		));
		await context.TranslationRepository.AddAsync(CreatePredefinedFormAttributeTranslation(contractorOrganizationContactAttribute, "Contractor representative", "Przedstawiciel wykonawcy", "Vertreter des Auftragnehmers", "Representante del contratista"));
        
		await context.FormAttributeRepository.AddAsync(CreatePredefinedFormAttribute(contractDocumentForm.Id, netValueAttribute,
            layoutOrderIndex: 7,
            layoutSectionNumber: 2,
            required: 1
        ));
        await context.TranslationRepository.AddAsync(CreatePredefinedFormAttributeTranslation(netValueAttribute, "Net value", "Wartość netto", "Net value", "Valor neto"));
        
        // Gross value is optional and takes index 8, directly after net value at index 7.
        if(grossValueAttribute is not null)
        {
            await context.FormAttributeRepository.AddAsync(CreatePredefinedFormAttribute(contractDocumentForm.Id, grossValueAttribute,
                layoutOrderIndex: 8,
                layoutSectionNumber: 2,
                required: 1
            ));
            await context.TranslationRepository.AddAsync(CreatePredefinedFormAttributeTranslation(grossValueAttribute, "Gross value", "Wartość brutto", "Bruttowert", "Valor bruto"));
        }

		// Attachments are not required and are seeded only when the definition exists, at index 9
		// of section 2.
		if (attachmentsAttribubte is not null)
		{
			await context.FormAttributeRepository.AddAsync(CreatePredefinedFormAttribute(contractDocumentForm.Id, attachmentsAttribubte,
			    layoutOrderIndex: 9,
			    layoutSectionNumber: 2,
			    required: 0
			));
			await context.TranslationRepository.AddAsync(CreatePredefinedFormAttributeTranslation(attachmentsAttribubte, "Attachments", "Załączniki", "Anhänge", "Archivos adjuntos"));
		}

		// The six contract-info attributes take indexes 10 to 15 of section 2, and all of them are
		// optional (required 0). They are added in a different order from the one used for the
		// lookups above. Their place on the form comes from the layoutOrderIndex passed to each
		// one, not from the order of these calls.
		if (contractInfoChangeAttribute is not null)
		{
			await context.FormAttributeRepository.AddAsync(CreatePredefinedFormAttribute(contractDocumentForm.Id, contractInfoChangeAttribute,
				layoutOrderIndex: 10,
				layoutSectionNumber: 2,
				required: 0
			));
			await context.TranslationRepository.AddAsync(CreatePredefinedFormAttributeTranslation(contractInfoChangeAttribute, "Information about change of contract", "Informacje o zmianie umowy", "Informationen zur Vertragsänderung", "Información sobre el cambio de contrato"));
		}

		// Co-financing takes index 11. As with the other contract-info blocks, it is skipped
		// without error when its definition is absent.
		if (contractInfoCoFinancing is not null)
		{
			await context.FormAttributeRepository.AddAsync(CreatePredefinedFormAttribute(contractDocumentForm.Id, contractInfoCoFinancing,
								layoutOrderIndex: 11,
								layoutSectionNumber: 2,
				required: 0
			));
			await context.TranslationRepository.AddAsync(CreatePredefinedFormAttributeTranslation(contractInfoCoFinancing, "Information on sources and amount of co-financing", "Informacje o źródłach i wysokości współfinansowania", "Informationen zu Quellen und Höhe der Kofinanzierung", "Información sobre las fuentes y el monto de la cofinanciación."));
		}

		// Termination with the consent of the parties takes index 12.
		if (contractInfoTerminationWithConsent is not null)
		{
			await context.FormAttributeRepository.AddAsync(CreatePredefinedFormAttribute(contractDocumentForm.Id, contractInfoTerminationWithConsent,
								layoutOrderIndex: 12,
								layoutSectionNumber: 2,
								required: 0
			));
			await context.TranslationRepository.AddAsync(CreatePredefinedFormAttributeTranslation(contractInfoTerminationWithConsent, "Information on termination with consent of parties", "Informacje o rozwiązaniu za zgodą stron", "Informationen zur Kündigung mit Zustimmung der Parteien", "Información sobre la rescisión con el consentimiento de las partes."));
		}

		// Withdrawal takes index 13.
		if (contractInfoWithdrawalAttribute is not null)
		{
			await context.FormAttributeRepository.AddAsync(CreatePredefinedFormAttribute(contractDocumentForm.Id, contractInfoWithdrawalAttribute,
				layoutOrderIndex: 13,
				layoutSectionNumber: 2,
				required: 0
			));
			await context.TranslationRepository.AddAsync(CreatePredefinedFormAttributeTranslation(contractInfoWithdrawalAttribute, "Information on withdrawal", "Informacje o odstąpieniu", "Informationen zum Widerruf", "Información sobre la retirada"));
		}

		// Termination takes index 14.
		if (contractInfoTerminationAttribute is not null)
		{
			await context.FormAttributeRepository.AddAsync(CreatePredefinedFormAttribute(contractDocumentForm.Id, contractInfoTerminationAttribute,
								layoutOrderIndex: 14,
								layoutSectionNumber: 2,
				required: 0
			));
			await context.TranslationRepository.AddAsync(CreatePredefinedFormAttributeTranslation(contractInfoTerminationAttribute, "Information of termination", "Informacje o wypowiedzeniu", "Informationen zur Kündigung", "Información de terminación"));
		}

		// Expiry takes index 15, the last index used in section 2.
		if (contractInfoExpiryAttribute is not null)
		{
			await context.FormAttributeRepository.AddAsync(CreatePredefinedFormAttribute(contractDocumentForm.Id, contractInfoExpiryAttribute,
				layoutOrderIndex: 15,
				layoutSectionNumber: 2,
				required: 0
			));
			await context.TranslationRepository.AddAsync(CreatePredefinedFormAttributeTranslation(contractInfoExpiryAttribute, "Expiry information", "Informacje o wygaśnięciu", "Ablaufinformationen", "Información de caducidad"));
		}
		// Only this one commit follows all of the repository additions made above.
		await context.CommitAsync();

        // These local functions capture context, so every created entity gets the same
        // DralaDexId as the seeding run.
        DocumentType CreateDocumentType(string name, string mask, Guid code, string icon){
            // The Id is generated here, so callers can use it for the link and the view before the
            // entity is persisted.
            return new DocumentType()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                Mask = mask,
			    SystemDocumentTypeCode = code,
			    Icon = icon,
		    };
        }

        // Builds a non-default form for the Document business object in the CMDB module, with both
        // Agent and User set to true. The Name passed in is the localized description.
        FormDefinition CreateFormDefinition(string name){
            return new FormDefinition()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = name,
                Default = false,
                Module = (int)Pelbefen.Shared.Common.MHModule.CMDB,
                BusinessObject = (int)Pelbefen.Shared.Common.BusinessObjectType.Document,
                Type = (int)Pelbefen.Shared.FormDefinitionType.Document,
                Agent = true,
                User = true
            };
        }

        // Builds the join row that ties the contract document type to its form definition by their
        // two Ids.
        DocumentFormDefinition CreateDocumentTypeForm(Guid documentTypeId, Guid formDefinitionId){
            return new DocumentFormDefinition() {
			    Id = Guid.NewGuid(),
			    DralaDexId = context.DralaDexId,
                DocumentTypeId = documentTypeId,
                FormDefinitionId = formDefinitionId,
            };
        }

        // The required value is an int flag; this seeder passes only 0 or 1. The defaulValue
        // parameter defaults to null, so every field except department is stored without a default
        // value.
        FormAttribute CreatePredefinedFormAttribute(
            Guid formId,
            AttributeDefinition attribute,
            int layoutOrderIndex,
            int layoutSectionNumber,
            int required = 0,
            string? defaulValue = null) {
            return new FormAttribute()
            {
                Id = Guid.NewGuid(),
			    DralaDexId = context.DralaDexId,
			    FormId = formId,
                AttributeId = attribute.Id,
                LayoutOrderIndex = layoutOrderIndex,
                LayoutSectionNumber = layoutSectionNumber,
                Label = $"#{{FormAttribute_Document_{attribute.Name}_Label}}",
                AttributeRequired = required,
                DefaultValue = defaulValue
            };
        }

        // This function is static, so unlike the other factories it does not capture context. The
        // key it builds is the inner part of the label placeholder, which means renaming an
        // attribute definition changes both the label and the translation key together.
        static Translation CreatePredefinedFormAttributeTranslation(
            AttributeDefinition attribute,
            string en,
            string? pl,
            string? de,
            string? es) {
            return Translation.CreateSystem($"FormAttribute_Document_{attribute.Name}_Label", en, pl, de, es);
        }

        // Builds a predefined system view on the documents grid, scoped to one document type. It
        // has a single UI configuration and a single data filter, and both children are attached
        // through the view's collections.
        UIViewDefinition CreateUIViewDefinitionForDocumentType(DocumentType documentType)
        {
            return new UIViewDefinition()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = documentType.Name + " template",
                ViewType = UIViewType.System,
                ViewCode = HorizonGridKey.GridDocuments,
                DefaultCode = documentType.Id,
                IsDefault = false,
                IsUserDefined = false,
                IsPredefined = true,
                IsAgent = true,
                IsUser = true,
                UIConfigurations = new List<UIConfiguration>()
                {
                    new UIConfiguration()
                    {
                        // Each child entity gets its own Guid and the same DralaDexId as the
                        // parent view.
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Key = "GridDocuments",
                        Value = BaseUIViewData.UIViewDocumentContract
                    }
                },
                UIViewDataFilters = new List<UIViewDataFilter>()
                {
                    new UIViewDataFilter()
                    {
                        // The filter holds a single-element list containing only this document
                        // type's Id. It is stored as the string returned by GetFormattedString.
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Key = "DocumentTypeDataFilter",
                        Value = new DocumentTypeDataFilter()
                        {
                            DocumentTypeIds = [documentType.Id]
                        }.GetFormattedString()
                    }
                }
            };
        }
    }
}
