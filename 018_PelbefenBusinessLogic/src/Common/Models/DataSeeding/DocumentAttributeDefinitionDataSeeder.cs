/*
 * Seeds the document-management data for the context's DralaDexId in one pass. It creates two
 * dictionaries, one of contract types and one of contract kinds, plus four document statuses and
 * 23 system attribute definitions for BusinessObjectType.Document. Dictionary and status names
 * come from context.UserLanguage, resolved once at the top. Every attribute instead carries its
 * own labels in four languages, whatever that setting is. Both dictionaries get Guid ids in code,
 * so the two dictionary-valued attributes can point at them before anything is added. Entities go
 * through the context repositories in this order: dictionaries, then statuses, then attributes,
 * with a single CommitAsync at the end.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
  /// <summary>
  /// Seeds document attribute definitions and related data, with dictionary
  /// and status labels in the user language of the context.
  /// </summary>
  public class DocumentAttributeDefinitionDataSeeder : IDataSeeder
  {
    /// <summary>
    /// Seeds document attribute definitions, dictionaries and statuses
    /// based on the user language of the context.
    /// </summary>
    /// <inheritdoc/>
    public async Task SeedDataAsync(DAOContext context)
    {
      // The language is read once and every label switch below keys on it. A context whose
      // language is none of the four listed codes falls to the discard arm, so every dictionary
      // name, dictionary value and status name it gets is blank.
      var language = context.UserLanguage;

      // Define all localized labels upfront based on the user language
      var serviceAgreement = language switch
      {
        LanguageCode.EN_US => "Service Agreement",
        LanguageCode.PL_PL => "Umowa na usługi",
        LanguageCode.DE_DE => "Dienstleistungsvertrag",
        LanguageCode.ES_ES => "Acuerdo de servicios",
        _ => ""
      };

      // Contract-type labels such as this one are used only when contractDictionary.Values is
      // built below. Changing a wording here changes the stored value text, not its OrderIndex.
      var deliveryContract = language switch
      {
        LanguageCode.EN_US => "Delivery contract",
        LanguageCode.PL_PL => "Umowa na dostawę",
        LanguageCode.DE_DE => "Liefervertrag",
        LanguageCode.ES_ES => "Contrato de entrega",
        _ => ""
      };

      // The Polish, German and Spanish texts are stored exactly as written, with no lookup or
      // translation at run time. Any wording change therefore has to be made in this switch.
      var constructionWorkContract = language switch
      {
        LanguageCode.EN_US => "Construction work contract",
        LanguageCode.PL_PL => "Umowa na pracę budowlane",
        LanguageCode.DE_DE => "Bauwerksvertrag",
        LanguageCode.ES_ES => "Contrato de obras de construcción",
        _ => ""
      };

      var investmentAgreement = language switch
      {
        LanguageCode.EN_US => "Investment Agreement",
        LanguageCode.PL_PL => "Umowa inwestycyjna",
        LanguageCode.DE_DE => "Investitionsvereinbarung",
        LanguageCode.ES_ES => "Acuerdo de inversión",
        _ => ""
      };

      // Each of the six contract-type labels, serviceAgreement through other, becomes exactly one
      // dictionary value, in the order they are declared here.
      var subsidyAgreement = language switch
      {
        LanguageCode.EN_US => "Subsidy agreement",
        LanguageCode.PL_PL => "Umowa dotacji",
        LanguageCode.DE_DE => "Subventionsvereinbarung",
        LanguageCode.ES_ES => "Acuerdo de subvención",
        _ => ""
      };

      // other is the last contract type and receives OrderIndex 5 below.
      var other = language switch
      {
        LanguageCode.EN_US => "Other",
        LanguageCode.PL_PL => "Inne",
        LanguageCode.DE_DE => "Andere",
        LanguageCode.ES_ES => "Otro",
        _ => ""
      };

      // costly and incoming feed only the contract-kinds dictionary, at OrderIndex 0 and 1
      // respectively.
      var costly = language switch
      {
        LanguageCode.EN_US => "Costly",
        LanguageCode.PL_PL => "Kosztowa",
        LanguageCode.DE_DE => "Teuer",
        LanguageCode.ES_ES => "Costoso",
        _ => ""
      };

      var incoming = language switch
      {
        LanguageCode.EN_US => "Incoming",
        LanguageCode.PL_PL => "Przychodowa",
        LanguageCode.DE_DE => "Eingehend",
        LanguageCode.ES_ES => "Entrante",
        _ => ""
      };

      // The four status labels become DocumentStatus names at save time. The fixed
      // SystemStatusCode paired with each one, not this text, is the part that stays the same
      // across languages.
      var statusActive = language switch
      {
        LanguageCode.EN_US => "Active",
        LanguageCode.PL_PL => "Aktywny",
        LanguageCode.DE_DE => "Aktiv",
        LanguageCode.ES_ES => "Activo",
        _ => ""
      };

      // Status labels are not put into any dictionary; they are used only as DocumentStatus.Name
      // in the AddAsync calls near the end.
      var statusInactive = language switch
      {
        LanguageCode.EN_US => "Inactive",
        LanguageCode.PL_PL => "Nieaktywny",
        LanguageCode.DE_DE => "Inaktiv",
        LanguageCode.ES_ES => "Inactivo",
        _ => ""
      };

      var statusDraft = language switch
      {
        LanguageCode.EN_US => "Draft",
        LanguageCode.PL_PL => "Wersja robocza",
        LanguageCode.DE_DE => "Entwurf",
        LanguageCode.ES_ES => "Borrador",
        _ => ""
      };

      var statusArchived = language switch
      {
        LanguageCode.EN_US => "In archives",
        LanguageCode.PL_PL => "W archiwum",
        LanguageCode.DE_DE => "In Archiven",
        LanguageCode.ES_ES => "En archivos",
        _ => ""
      };

      // Names for the two DictionaryDefinition records built below, one per dictionary.
      var contractTypesName = language switch
      {
        LanguageCode.EN_US => "Contract types",
        LanguageCode.PL_PL => "Typy umów",
        LanguageCode.DE_DE => "Vertragsarten",
        LanguageCode.ES_ES => "Tipos de contrato",
        _ => ""
      };

      // For DE_DE this gives the same text as contractTypesName, so both dictionaries carry one
      // name in German. They remain separate records because each gets its own Guid.
      var contractKindsName = language switch
      {
        LanguageCode.EN_US => "Contract kinds",
        LanguageCode.PL_PL => "Rodzaje umów",
        LanguageCode.DE_DE => "Vertragsarten",
        LanguageCode.ES_ES => "Clases de contrato",
        _ => ""
      };

      // Build dictionaries
      var contractDictionary = new DictionaryDefinition
      {
        Id = Guid.NewGuid(),
        DralaDexId = context.DralaDexId,
        Name = contractTypesName
      };
      // Values are attached through the navigation list, with neither Id nor
      // DictionaryDefinitionId set on any item. OrderIndex follows declaration order, for example
      // serviceAgreement is 0 and other is 5.
      contractDictionary.Values = new List<DictionaryValue>
      {
        new() { Value = serviceAgreement,        OrderIndex = 0 },
        new() { Value = deliveryContract,        OrderIndex = 1 },
        new() { Value = constructionWorkContract, OrderIndex = 2 },
        new() { Value = investmentAgreement,     OrderIndex = 3 },
        new() { Value = subsidyAgreement,        OrderIndex = 4 },
        new() { Value = other,                   OrderIndex = 5 },
      };

      // A second, independent dictionary for contract kinds, built the same way with its own new
      // Guid and the same DralaDexId.
      var contractKindsDictionary = new DictionaryDefinition
      {
        Id = Guid.NewGuid(),
        DralaDexId = context.DralaDexId,
        Name = contractKindsName
      };
      // Only two values: costly at OrderIndex 0 and incoming at 1.
      contractKindsDictionary.Values = new List<DictionaryValue>
      {
        new() { Value = costly,   OrderIndex = 0 },
        new() { Value = incoming, OrderIndex = 1 },
      };

      // Build attribute definitions
      var kindOfContractAttributeDefinition = AttributeDefinition.CreateSystem(
          context.DralaDexId, MHModule.DocumentManagement, BusinessObjectType.Document,
          AttributeDataType.DictionaryValue, AttributeControlType.SingleSelect,
          SystemAttributeCode.DocumentContractType, "DocumentContractType",
          "Typ umowy", "Contract type", "Vertragstyp", "Tipo de contrato",
          false, true, true, false);
      // This link is valid because contractDictionary.Id was assigned in code above. The attribute
      // can therefore reference the dictionary before either record is added.
      kindOfContractAttributeDefinition.DictionaryDefinitionId = contractDictionary.Id;

      // Built with the same arguments as the contract-type attribute except for the system code,
      // name key and labels. It is linked to the other dictionary at the next step.
      var rodzajUmowyAttributeDefinition = AttributeDefinition.CreateSystem(
          context.DralaDexId, MHModule.DocumentManagement, BusinessObjectType.Document,
          AttributeDataType.DictionaryValue, AttributeControlType.SingleSelect,
          SystemAttributeCode.DocumentcontractKind, "DocumentContractKind",
          "Rodzaj umowy", "Contract kind", "Vertragsart", "Tipo de contrato",
          false, true, true, false);
      // Points at contractKindsDictionary, so this attribute's values come from the two-entry
      // kinds dictionary rather than the six contract types.
      rodzajUmowyAttributeDefinition.DictionaryDefinitionId = contractKindsDictionary.Id;

      // All 23 definitions share the module, the business-object type and the trailing flags
      // false, true, true, false. They differ in data type, control type, system code, name key
      // and four labels, always given as Polish, English, German, Spanish. The two
      // dictionary-backed definitions sit in the middle, and the save loop keeps this list order.
      // Contracting organization and its contact start as SingleSelect here; later seeders switch
      // them to MultiSelect.
      var attributes = new List<AttributeDefinition>()
      {
        AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.DocumentManagement, BusinessObjectType.Document, AttributeDataType.Reference, AttributeControlType.SingleSelect, SystemAttributeCode.DocumentOrganizationalStructure, "DocumentOrganizationalStructure", "Jednostka organizacyjna", "Organizational structure", "Organisatorische Struktur", "Estructura organizativa", false, true, true, false),
        AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.DocumentManagement, BusinessObjectType.Document, AttributeDataType.Reference, AttributeControlType.SingleSelect, SystemAttributeCode.DocumentStatus, "DocumentStatus", "Status", "Status", "Status", "Estado", false, true, true, false),
        AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.DocumentManagement, BusinessObjectType.Document, AttributeDataType.Reference, AttributeControlType.SingleSelect, SystemAttributeCode.DocumentParentDocument, "DocumentParentDocument", "Referencja do umowy głównej", "Parent document", "Übergeordnetes Dokument", "Documento padre", false, true, true, false),
        AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.DocumentManagement, BusinessObjectType.Document, AttributeDataType.DateTime, AttributeControlType.Date, SystemAttributeCode.DocumentValidFrom, "DocumentValidFrom", "Ważny od", "Valid from", "Gültig ab", "Válido desde", false, true, true, false),
        AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.DocumentManagement, BusinessObjectType.Document, AttributeDataType.DateTime, AttributeControlType.Date, SystemAttributeCode.DocumentValidTo, "DocumentValidTo", "Ważny do", "Valid to", "Gültig bis", "Válido hasta", false, true, true, false),
        AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.DocumentManagement, BusinessObjectType.Document, AttributeDataType.DateTime, AttributeControlType.Date, SystemAttributeCode.DocumentDateOfSignature, "DocumentDateOfSignature", "Data podpisu", "Date of signature", "Datum der Unterschrift", "Fecha de firma", false, true, true, false),
        AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.DocumentManagement, BusinessObjectType.Document, AttributeDataType.String, AttributeControlType.SingleLineText, SystemAttributeCode.DocumentPlaceOfSignature, "DocumentPlaceOfSignature", "Miejsce podpisania/zawarcia(umowy)", "Place of signature", "Ort der Unterschrift", "Lugar de firma", false, true, true, false),
        AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.DocumentManagement, BusinessObjectType.Document, AttributeDataType.Reference, AttributeControlType.SingleSelect, SystemAttributeCode.DocumentContractingOrganization, "DocumentContractingOrganization", "Zamawiający", "Contracting organization", "Vertragsorganisation", "Organización contratante", false, true, true, false),
        AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.DocumentManagement, BusinessObjectType.Document, AttributeDataType.Reference, AttributeControlType.SingleSelect, SystemAttributeCode.DocumentContractingOrganizationContact, "DocumentContractingOrganizationContact", "Kontakt do zamawiającego", "Contracting organization contact", "Kontakt zur Vertragsorganisation", "Contacto de la organización contratante", false, true, true, false),
        AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.DocumentManagement, BusinessObjectType.Document, AttributeDataType.Reference, AttributeControlType.MultiSelect, SystemAttributeCode.DocumentContractorOrganization, "DocumentContractorOrganization", "Wykonawca", "Contractor organization", "Auftragnehmerorganisation", "Organización contratista", false, true, true, false),
        AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.DocumentManagement, BusinessObjectType.Document, AttributeDataType.Reference, AttributeControlType.MultiSelect, SystemAttributeCode.DocumentContractorOrganizationContact, "DocumentContractorOrganizationContact", "Kontakt do wykonawcy", "Contractor organization contact", "Kontakt zur Vertragsorganisation", "Contacto de la organización contratista", false, true, true, false),
        AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.DocumentManagement, BusinessObjectType.Document, AttributeDataType.String, AttributeControlType.MultiLineText, SystemAttributeCode.DocumentSubject, "DocumentSubject", "Przedmiot umowy", "Subject", "Thema", "Asunto", false, true, true, false),
        AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.DocumentManagement, BusinessObjectType.Document, AttributeDataType.Decimal, AttributeControlType.MultiLineText, SystemAttributeCode.DocumentNetValue, "DocumentNetValue", "Wartość Netto", "Net value", "Nettowert", "Valor neto", false, true, true, false),
        AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.DocumentManagement, BusinessObjectType.Document, AttributeDataType.Decimal, AttributeControlType.MultiLineText, SystemAttributeCode.DocumentGrossValue, "DocumentGrossValue", "Wartość Brutto", "Gross value", "Bruttowert", "Valor bruto", false, true, true, false),
        AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.DocumentManagement, BusinessObjectType.Document, AttributeDataType.Reference, AttributeControlType.MultiSelect, SystemAttributeCode.DocumentPersons, "DocumentPersons", "Powiązane osoby", "Persons", "Personen", "Personas", false, true, true, false),
        kindOfContractAttributeDefinition,
        rodzajUmowyAttributeDefinition,
        AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.DocumentManagement, BusinessObjectType.Document, AttributeDataType.String, AttributeControlType.MultiLineText, SystemAttributeCode.DocumentContractInfoExpiry, "DocumentContractInfoExpiry", "Informacje o wygaśnięciu", "Expiry information", "Ablaufinformationen", "Información sobre expiración", false, true, true, false),
        AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.DocumentManagement, BusinessObjectType.Document, AttributeDataType.String, AttributeControlType.MultiLineText, SystemAttributeCode.DocumentContractInfoChange, "DocumentContractInfoChange", "Informacje o zmianie umowy", "Information about change of contract", "Informationen zur Vertragsänderung", "Información sobre cambio de contrato", false, true, true, false),
        AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.DocumentManagement, BusinessObjectType.Document, AttributeDataType.String, AttributeControlType.MultiLineText, SystemAttributeCode.DocumentContractInfoWithdrawal, "DocumentContractInfoWithdrawal", "Informacje o odstąpieniu", "Information on withdrawal", "Informationen zum Widerruf", "Información sobre desistimiento", false, true, true, false),
        AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.DocumentManagement, BusinessObjectType.Document, AttributeDataType.String, AttributeControlType.MultiLineText, SystemAttributeCode.DocumentContractInfoTermination, "DocumentContractInfoTermination", "Informacje o wypowiedzeniu", "Information of termination", "Informationen zur Kündigung", "Información sobre terminación", false, true, true, false),
        AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.DocumentManagement, BusinessObjectType.Document, AttributeDataType.String, AttributeControlType.MultiLineText, SystemAttributeCode.DocumentContractInfoCoFinancing, "DocumentContractInfoCoFinancing", "Informacje o źródłach i wysokości współfinansowania", "Information on sources and amount of co-financing", "Informationen zu Quellen und Höhe der Kofinanzierung", "Información sobre fuentes y monto de cofinanciación", false, true, true, false),
        AttributeDefinition.CreateSystem(context.DralaDexId, MHModule.DocumentManagement, BusinessObjectType.Document, AttributeDataType.String, AttributeControlType.MultiLineText, SystemAttributeCode.DocumentContractInfoTerminationWithConsent, "DocumentContractInfoTerminationWithConsent", "Informacje o rozwiązaniu za zgodą stron", "Information on termination with consent of parties", "Informationen zur Kündigung mit Zustimmung der Parteien", "Información sobre terminación con consentimiento de las partes", false, true, true, false)
      };

      // Save
      await context.DictionaryDefinitionRepository.AddAsync(contractDictionary);
      // Dictionaries are added before the attributes whose DictionaryDefinitionId refers to them.
      await context.DictionaryDefinitionRepository.AddAsync(contractKindsDictionary);

      // Each status gets a fresh Id on every run but a fixed SystemStatusCode literal. That code
      // is the only value here that is identical across runs and languages.
      await context.DocumentStatusRepository.AddAsync(new DocumentStatus { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, Name = statusActive, SystemStatusCode = new Guid("052536EA-7CE4-4B9C-A14C-F9DC2B5FE74E") });
      await context.DocumentStatusRepository.AddAsync(new DocumentStatus { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, Name = statusInactive, SystemStatusCode = new Guid("328340C2-A5FC-44D1-8D40-A71B610F05E3") });
      await context.DocumentStatusRepository.AddAsync(new DocumentStatus { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, Name = statusDraft, SystemStatusCode = new Guid("C8636E57-59F1-459A-A480-50A71E0A52D7") });
      await context.DocumentStatusRepository.AddAsync(new DocumentStatus { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, Name = statusArchived, SystemStatusCode = new Guid("5AC8B3A7-8827-4C3E-BE0F-61C7ADD74A45") });

      // Definitions are added one at a time in list order. Nothing here checks whether definitions
      // with these system codes already exist.
      foreach (var attributeDefinition in attributes)
      {
        await context.AttributeDefinitionDAORepository.AddAsync(attributeDefinition);
      }

      // One CommitAsync follows all the adds and covers dictionaries, statuses and attributes
      // together.
      await context.CommitAsync();
    }
  }
}
