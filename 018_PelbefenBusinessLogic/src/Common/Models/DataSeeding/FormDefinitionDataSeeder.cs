/*
 * Seeds a tenant's default form setup in one pass. It picks localized names for the forms and
 * their conditions from the context's user language, then loads what the forms refer to: issue
 * types, a communication channel, roles, CI type Ids, attribute definitions and issue categories.
 * With these it builds eleven form definitions, their issue-type and issue-category conditions,
 * their ordered attributes and two role-based attribute conditions. Local factory functions give
 * every entity its Guid and DralaDexId before it reaches a repository, so later records can point
 * at earlier ones by Id, and nothing is committed until the single CommitAsync call after all
 * records are added.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Implements IDataSeeder with one entry point; all helpers are local functions inside
/// SeedDataAsync so they can read the same context for DralaDexId.
/// </summary>
public class FormDefinitionDataSeeder : IDataSeeder
{
    /// <summary>
    /// Runs strictly top to bottom: lookups first, then forms, then conditions and attributes that
    /// need the form Ids, then one commit. Every lookup result is dereferenced without a check, so
    /// the referenced types, channel, categories and attribute definitions must already exist in
    /// the store.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        // The anonymous object only wraps context.UserLanguage; the language branches below read
        // it through this wrapper.
        var questionDefinitions = new
        {
            context.UserLanguage,
        };

        // Local aliases for the three supported languages, compared against the user language to
        // choose a name set.
        LanguageCode pl = LanguageCode.PL_PL;
        LanguageCode en_US = LanguageCode.EN_US;
        LanguageCode de_DE = LanguageCode.DE_DE;

        // Every name starts as an empty string and is overwritten by exactly one branch below; a
        // language other than English, Polish or German leaves all of them empty, and the forms
        // and conditions are still created with those names.
        string FormDefinitionNameIssue = "";
        string FormDefinitionNameRequest = "";
        string FormDefinitionNamePermissionsGranting = "";
        string FormDefinitionNamePermissionsUpdating = "";
        string FormDefinitionNamePermissionsRevoking= "";
        string FormDefinitionNameTask = "";
        string FormDefinitionNameDocument = "";
        string FormDefinitionNameCostCenter = "";
        string FormDefinitionNameOrganization = "";
        string FormDefinitionNameContact = "";
        string FormDefinitionCloseTicket = "";
        string FormDefinitionConditionNameIssueTypeIssue = "";
        string FormDefinitionConditionNameIssueTypeRequest = "";
        string FormDefinitionConditionNameIssueTypeTask = "";
        string FormDefinitionConditionNameIssueTypeUpdate = "";
        string FormDefinitionConditionNameIssueCategoryGranting = "";
        string FormDefinitionConditionNameIssueCategoryUpdating = "";
        string FormDefinitionConditionNameIssueCategoryRevoking = "";
        string FormDefinitionConditionNameUserHasRoleGranting = "";
        string FormDefinitionConditionNameUserHasRoleUpdating = "";

        // Each branch assigns the same twenty variables, so adding a language means adding a
        // branch that sets all of them.
        if (questionDefinitions.UserLanguage == en_US)
        {
            FormDefinitionNameIssue = "Default incident form";
            FormDefinitionNameRequest = "Default request/service form";
            FormDefinitionNamePermissionsGranting = $"Form for requesting 'Granting permissions/access'";
            FormDefinitionNamePermissionsUpdating = $"Form for requesting 'Updating permissions/access'";
            FormDefinitionNamePermissionsRevoking = $"Form for requesting 'Revocation of permissions/access'";
            FormDefinitionNameTask = "Default task form";
            FormDefinitionNameDocument = "Default document form";
            FormDefinitionNameCostCenter = "Default cost center form";
            FormDefinitionNameOrganization = "Default organization form";
            FormDefinitionNameContact = "Default contact form";
            FormDefinitionCloseTicket = "Default form for closing a ticket";
            FormDefinitionConditionNameIssueTypeIssue = "Report type 'Incident'";
            FormDefinitionConditionNameIssueTypeRequest = "Request Type 'Service'";
            FormDefinitionConditionNameIssueTypeTask = "Request Type 'Task'";
            FormDefinitionConditionNameIssueTypeUpdate = "Request Type 'Service'";
            FormDefinitionConditionNameIssueCategoryGranting = "Request category 'Granting permissions/access'";
            FormDefinitionConditionNameIssueCategoryUpdating = "Report category 'Permission/Access update'";
            FormDefinitionConditionNameIssueCategoryRevoking = "Report category 'Permission/Access revoked'";
            FormDefinitionConditionNameUserHasRoleGranting = "Administrator / Supervisor of service requests";
            FormDefinitionConditionNameUserHasRoleUpdating = "Administrator / Supervisor of service requests";
        }
        else if (questionDefinitions.UserLanguage == pl)
        {
            FormDefinitionNameIssue = "Domyślny formularz incydentu";
            FormDefinitionNameRequest = "Domyślny formularz wniosku/usługi";
            FormDefinitionNamePermissionsGranting = "Formularz wniosku o 'Nadanie uprawnień/dostępu'";
            FormDefinitionNamePermissionsUpdating = "Formularz wniosku o 'Aktualizację uprawnień/dostępu'";
            FormDefinitionNamePermissionsRevoking = "Formularz wniosku o 'Odebranie uprawnień/dostępu'";
            FormDefinitionNameTask = "Domyślny formularz zadania";
            FormDefinitionNameDocument = "Domyślny formularz dokumentu";
            FormDefinitionNameCostCenter = "Domyślny formularz centrum kosztów";
            FormDefinitionNameOrganization = "Domyślny formularz organizacji";
            FormDefinitionNameContact = "Domyślny formularz kontaktu";
            FormDefinitionCloseTicket = "Domyślny formularz zamknięcia zgłoszenia";
            FormDefinitionConditionNameIssueTypeIssue = "Typ zgłoszenia 'Incydent'";
            FormDefinitionConditionNameIssueTypeRequest = "Typ zgłoszenia 'Usługa'";
            FormDefinitionConditionNameIssueTypeTask = "Typ zgłoszenia 'Zadanie'";
            FormDefinitionConditionNameIssueTypeUpdate = "Typ zgłoszenia 'Usługa'";
            FormDefinitionConditionNameIssueCategoryGranting = "Kategoria zgłoszenia 'Nadanie uprawnień/dostępu'";
            FormDefinitionConditionNameIssueCategoryUpdating = "Kategoria zgłoszenia 'Aktualizacja uprawnień/dostępu'";
            FormDefinitionConditionNameIssueCategoryRevoking = "Kategoria zgłoszenia 'Odebranie uprawnień/dostępu'";
            FormDefinitionConditionNameUserHasRoleGranting = "Administrator / Opiekun zgłoszeń serwisowych";
            FormDefinitionConditionNameUserHasRoleUpdating = "Administrator / Opiekun zgłoszeń serwisowych";

        }
        else if (questionDefinitions.UserLanguage == de_DE)
        {
            FormDefinitionNameIssue = "Standardvorfallsformular";
            FormDefinitionNameRequest = "Standardantrags-/Dienstleistungsformular";
            FormDefinitionNamePermissionsGranting = $"Formular zur Anforderung 'Vergabe der Berechtigungen/Zugangs'";
            FormDefinitionNamePermissionsUpdating = $"Formular zur Anforderung 'Aktualisierung der Berechtigungen/Zugangs'";
            FormDefinitionNamePermissionsRevoking = $"Formular zur Anforderung 'Entzug der Berechtigungen/Zugangs'";
            FormDefinitionNameTask = "Standardaufgabenformular";
            FormDefinitionNameDocument = "Standarddokumentformular";
            FormDefinitionNameCostCenter = "Standardformular für das Kostenzentrum";
            FormDefinitionNameOrganization = "Standardorganisationsformular";
            FormDefinitionNameContact = "Standardkontaktformular";
            FormDefinitionCloseTicket = "Standardformular zum Schließen einer Ausgabe";
            FormDefinitionConditionNameIssueTypeIssue = "Berichtstyp ‚Vorfall‘";
            FormDefinitionConditionNameIssueTypeRequest = "Anfragetyp ‚Dienst‘";
            FormDefinitionConditionNameIssueTypeTask = "Anfragetyp ‚Aufgabe‘";
            FormDefinitionConditionNameIssueTypeUpdate = "Anfragetyp ‚Dienst‘";
            FormDefinitionConditionNameIssueCategoryGranting = "Anfragekategorie ‚Berechtigungen / Zugriff gewähren‘";
            FormDefinitionConditionNameIssueCategoryUpdating = "Kategorie ‚Berechtigungs -/ Zugriffsaktualisierung‘ melden";
            FormDefinitionConditionNameIssueCategoryRevoking = "Kategorie ‚Berechtigung / Zugriff widerrufen‘ melden";
            FormDefinitionConditionNameUserHasRoleGranting = $"Administrator / Supervisor für Serviceanfragen";
            FormDefinitionConditionNameUserHasRoleUpdating = $"Administrator / Supervisor für Serviceanfragen";

        }

        // One fetch of all issue types; the three FirstOrDefault calls below pick by
        // SystemTypeCode and return null when a code is absent, which would fail later at the .Id
        // access.
        var issueTypes = await context.IssueTypeRepository.GetAllAsync();

        var issueType = issueTypes.Data
            .FirstOrDefault(x => x.SystemTypeCode == IssueTypeCode.Incident);
        var requestType = issueTypes.Data
            .FirstOrDefault(x => x.SystemTypeCode == IssueTypeCode.Request);
        var taskType = issueTypes.Data
            .FirstOrDefault(x => x.SystemTypeCode == IssueTypeCode.Task);


        // Takes the first channel whose system code is CommunicationChannelCode.System; its Id
        // becomes the data filter on the incident form's channel attribute.
        var webChannel = (await context.CommunicationChanelRepository.GetBySystemCodeAsync(CommunicationChannelCode.System)).Data
            .FirstOrDefault();

        // validRoles keeps every role except those whose SystemCode is User_Role; its Ids form the
        // right operand of both role conditions on the incident form.
        var roles = await context.Roles.GetAllAsync();
        var validRoles = roles.Data.Where(x => x.SystemCode != SystemTypeCode.User_Role);

		// These two CI type Ids are interpolated into ciTypeFilter, which restricts the CI
		// attribute on the three permission forms.
		var assetCITypeIdITSystem = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.ITSystem);
		var assetCITypeIdDataSet = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.DataSet);

		// The three numbers go to Module, BusinessObject and Type unchanged; the ticket forms pass
		// 0, 0, 0, while the close-ticket form differs only by Type 1.
		FormDefinition formDefinitionIssueDefault = AddFormDefinition(FormDefinitionNameIssue, 0, 0, 0);
        FormDefinition formDefinitionRequestDefault = AddFormDefinition(FormDefinitionNameRequest, 0, 0, 0);
        // The three permission forms are the only ones created with Default false; every other
        // call keeps the default of true, including the cost center form that passes true
        // explicitly.
        FormDefinition formDefinitionPermissionGrantingDefault = AddFormDefinition(FormDefinitionNamePermissionsGranting, 0, 0, 0,false);
        FormDefinition formDefinitionPermissionUpdatingDefault = AddFormDefinition(FormDefinitionNamePermissionsUpdating, 0, 0, 0, false);
        FormDefinition formDefinitionPermissionRevokingDefault = AddFormDefinition(FormDefinitionNamePermissionsRevoking, 0, 0, 0, false);
        FormDefinition formDefinitionTaskDefault = AddFormDefinition(FormDefinitionNameTask, 0, 0, 0);
        FormDefinition formDefinitionDocumentDefault = AddFormDefinition(FormDefinitionNameDocument, 5, 2, 3);
        FormDefinition formDefinitionCostCenterDefault = AddFormDefinition(FormDefinitionNameCostCenter, 2, 3, 4, true);
        FormDefinition formDefinitionOrganizationDefault = AddFormDefinition(FormDefinitionNameOrganization, 2, 101, 5);
        FormDefinition formDefinitionContactDefault = AddFormDefinition(FormDefinitionNameContact, 2, 12, 6);
        FormDefinition formDefinitionCloseDefault = AddFormDefinition(FormDefinitionCloseTicket, 0, 0, 1);

		// The Ids used below were assigned in AddFormDefinition, so conditions and attributes can
		// reference these forms even though nothing is persisted until CommitAsync.
		await context.FormDefinitionRepository.AddAsync(formDefinitionIssueDefault);
        await context.FormDefinitionRepository.AddAsync(formDefinitionRequestDefault);
        await context.FormDefinitionRepository.AddAsync(formDefinitionPermissionGrantingDefault);
        await context.FormDefinitionRepository.AddAsync(formDefinitionPermissionUpdatingDefault);
        await context.FormDefinitionRepository.AddAsync(formDefinitionPermissionRevokingDefault);
        await context.FormDefinitionRepository.AddAsync(formDefinitionTaskDefault);
        await context.FormDefinitionRepository.AddAsync(formDefinitionDocumentDefault);
        await context.FormDefinitionRepository.AddAsync(formDefinitionCostCenterDefault);
        await context.FormDefinitionRepository.AddAsync(formDefinitionOrganizationDefault);
        await context.FormDefinitionRepository.AddAsync(formDefinitionContactDefault);
        await context.FormDefinitionRepository.AddAsync(formDefinitionCloseDefault);

		// Each attribute definition is fetched once and reused; the subject, description,
		// attachment and reporter definitions appear on several forms, each time as a separate
		// FormAttribute row.
		var issueCategorySubAttributeDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueCategory);
        var issueReporterSubAttributeDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueReporter);
        var issueCommunicationChannelSubAttributeDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueCommunicationChannel);
        var issueImpactSubAttributeDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueImpact);
        var issueUrgencySubAttributeDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueUrgency);
        var issueSubjectSubAttributeDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueSubject);
        var issueDescriptionSubAttributeDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueDescription);
        var issueAttachmentSubAttributeDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueAttachments);
        var issueCISubAttributeDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.IssueConfigurationItems);

        // The category Ids are read with .Value when the conditions are built, so each of the
        // three categories must resolve to a value.
        var issueCategoryIdGrantingPermissions = await context.IssueCategoryRepository.GetCategoryIdByCode(SystemCategoryCode.GrantingAccessPermissions);
        var issueCategoryIdUpdatingPermissions = await context.IssueCategoryRepository.GetCategoryIdByCode(SystemCategoryCode.UpdatingAccessPermissions);
        var issueCategoryIdRevokingPermissions = await context.IssueCategoryRepository.GetCategoryIdByCode(SystemCategoryCode.RevokingAccessPermissions);

        // Each form gets a condition binding it to one issue type. The Request type ends up on
        // four forms: the default request form here and the three permission forms further down.
        var formDefCondIssueIssueType = FormDefinitionConditionItemAdd(FormDefinitionConditionNameIssueTypeIssue, issueType.Id, formDefinitionIssueDefault.Id);
        var formDefCondRequestIssueType = FormDefinitionConditionItemAdd(FormDefinitionConditionNameIssueTypeRequest, requestType.Id, formDefinitionRequestDefault.Id);
        await context.FormDefinitionCondition.AddAsync(formDefCondIssueIssueType);
        await context.FormDefinitionCondition.AddAsync(formDefCondRequestIssueType);

        var formDefCondTask = FormDefinitionConditionItemAdd(FormDefinitionConditionNameIssueTypeTask, taskType.Id, formDefinitionTaskDefault.Id);
        await context.FormDefinitionCondition.AddAsync(formDefCondTask);

        // The three permission forms share the Request type condition; the category conditions
        // that follow are what distinguish them from each other and from the default request form.
        var formDefCondGrantingPermissionsIssueType = FormDefinitionConditionItemAdd(FormDefinitionConditionNameIssueTypeUpdate, requestType.Id, formDefinitionPermissionGrantingDefault.Id);
        var formDefCondUpdatePermissionsIssueType = FormDefinitionConditionItemAdd(FormDefinitionConditionNameIssueTypeUpdate, requestType.Id, formDefinitionPermissionUpdatingDefault.Id);
        var formDefCondRevokePermissionsIssueType = FormDefinitionConditionItemAdd(FormDefinitionConditionNameIssueTypeUpdate, requestType.Id, formDefinitionPermissionRevokingDefault.Id);
        await context.FormDefinitionCondition.AddAsync(formDefCondGrantingPermissionsIssueType);
        await context.FormDefinitionCondition.AddAsync(formDefCondUpdatePermissionsIssueType);
        await context.FormDefinitionCondition.AddAsync(formDefCondRevokePermissionsIssueType);

        // Category conditions pair one-to-one with the permission forms: granting category to the
        // granting form, updating to updating, revoking to revoking.
        var formDefCondGrantingPermissionIssueType = FormDefinitionCategoryConditionItemAdd(FormDefinitionConditionNameIssueCategoryGranting, issueCategoryIdGrantingPermissions.Value, formDefinitionPermissionGrantingDefault.Id);
        var formDefCondUpdatePermissionIssueType = FormDefinitionCategoryConditionItemAdd(FormDefinitionConditionNameIssueCategoryUpdating, issueCategoryIdUpdatingPermissions.Value, formDefinitionPermissionUpdatingDefault.Id);
        var formDefCondRevokePermissionIssueType = FormDefinitionCategoryConditionItemAdd(FormDefinitionConditionNameIssueCategoryRevoking, issueCategoryIdRevokingPermissions.Value, formDefinitionPermissionRevokingDefault.Id);
        await context.FormDefinitionCondition.AddAsync(formDefCondGrantingPermissionIssueType);
        await context.FormDefinitionCondition.AddAsync(formDefCondUpdatePermissionIssueType);
        await context.FormDefinitionCondition.AddAsync(formDefCondRevokePermissionIssueType);

        //	ISSUE INCIDENT FORM	//

        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionIssueDefault.Id, issueCategorySubAttributeDef, 0, 1));
        // The first argument after the definition is LayoutOrderIndex and the second
        // LayoutSectionNumber; the incident form places all eight attributes in section 1 at
        // indexes 0 to 7.
        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionIssueDefault.Id, issueReporterSubAttributeDef, 1, 1));

        // The attribute is kept in a variable because its Id is needed for the role condition. new
        // { webChannel.Id } serializes to a JSON object with one Id property, for example
        // {"Id":"<channel guid>"}.
        var communicationChannelAttribute = AddFormAttribute(formDefinitionIssueDefault.Id, issueCommunicationChannelSubAttributeDef, 2, 1, dataFilter:
            JsonConvert.SerializeObject(new { webChannel.Id }));
        await context.FormAttributeRepository.AddAsync(communicationChannelAttribute);
        // Ties a role condition to the channel attribute whose right operand lists the Id of every
        // role except User_Role; the condition name comes from the granting role text.
        await context.FormAttributeConditionRepository.AddAsync(FormAttributeConditionItemAdd(FormDefinitionConditionNameUserHasRoleGranting, validRoles.Select(x => x.Id).ToArray(), communicationChannelAttribute.Id));

        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionIssueDefault.Id, issueImpactSubAttributeDef, 3, 1));

        // Like the channel attribute, urgency is held in a variable so the next line can attach
        // the same role list to it, this time under the updating role name.
        var urgencyAttribute = AddFormAttribute(formDefinitionIssueDefault.Id, issueUrgencySubAttributeDef, 4, 1);
        await context.FormAttributeRepository.AddAsync(urgencyAttribute);
        await context.FormAttributeConditionRepository.AddAsync(FormAttributeConditionItemAdd(FormDefinitionConditionNameUserHasRoleUpdating, validRoles.Select(x => x.Id).ToArray(), urgencyAttribute.Id));

        // Subject, description and attachments complete the incident form at indexes 5, 6 and 7
        // with no filter or required override.
        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionIssueDefault.Id, issueSubjectSubAttributeDef, 5, 1));
        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionIssueDefault.Id, issueDescriptionSubAttributeDef, 6, 1));
        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionIssueDefault.Id, issueAttachmentSubAttributeDef, 7, 1));


        //	ISSUE REQUEST FORM	//

        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionRequestDefault.Id, issueSubjectSubAttributeDef, 0, 1));

        // The template uses "{0}" and "{1}" with Replace rather than string.Format, because the
        // JSON braces would be read as format items. With ITSystem Id A and DataSet Id B it yields
        // an "or" of two "eq" filters on HorizonFilter.CITypeId, one with Id A and one with Id B.
        var ciTypeFilter = "{\"logic\":\"or\",\"filters\":[{\"field\":\"HorizonFilter.CITypeId\",\"value\":[{\"Id\":\"{0}\"}],\"operator\":\"eq\"},{\"field\":\"HorizonFilter.CITypeId\",\"value\":[{\"Id\":\"{1}\"}],\"operator\":\"eq\"}]}"
            .Replace("{0}", $"{assetCITypeIdITSystem}")
            .Replace("{1}", $"{assetCITypeIdDataSet}");


        // GRANTING PERMISSIONS FORM

        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionPermissionGrantingDefault.Id, issueReporterSubAttributeDef, 0, 1, true));
        // Reporter and CI are forced required by passing true; the CI attribute also gets
        // ciTypeFilter as its data filter. Description and attachments use the definitions' own
        // Required flags.
        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionPermissionGrantingDefault.Id, issueCISubAttributeDef, 1, 1, true, ciTypeFilter));
        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionPermissionGrantingDefault.Id, issueDescriptionSubAttributeDef, 2, 1));
		await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionPermissionGrantingDefault.Id, issueAttachmentSubAttributeDef, 3, 1));


		// UPDATING PERMISSIONS FORM

        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionPermissionUpdatingDefault.Id, issueReporterSubAttributeDef, 0, 1, true));
        // The updating form repeats the granting form's layout exactly: reporter and CI required
        // at indexes 0 and 1, CI filtered by ciTypeFilter, then description and attachments.
        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionPermissionUpdatingDefault.Id, issueCISubAttributeDef, 1, 1, true, ciTypeFilter));
		await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionPermissionUpdatingDefault.Id, issueDescriptionSubAttributeDef, 2, 1));
        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionPermissionUpdatingDefault.Id, issueAttachmentSubAttributeDef, 3, 1));


        //	REVOKING PERMISSIONS FORM	//

		await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionPermissionRevokingDefault.Id, issueReporterSubAttributeDef, 0, 1, true));
		// The revoking form uses the same four attributes, order, required overrides and CI filter
		// as the other two permission forms.
		await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionPermissionRevokingDefault.Id, issueCISubAttributeDef, 1, 1, true, ciTypeFilter));
		await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionPermissionRevokingDefault.Id, issueDescriptionSubAttributeDef, 2, 1));
		await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionPermissionRevokingDefault.Id, issueAttachmentSubAttributeDef, 3, 1));


        //	ISSUE TASK FORM	//

        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionTaskDefault.Id, issueSubjectSubAttributeDef, 0, 1));
        // The task form holds only subject and description, in section 1 at indexes 0 and 1.
        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionTaskDefault.Id, issueDescriptionSubAttributeDef, 1, 1));


        // DOCUMENT FORM

        var documentNameSubAttributeDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.DocumentName);

        // The document form gets a single name attribute; its definition is looked up only here,
        // after all ticket forms are built.
        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionDocumentDefault.Id, documentNameSubAttributeDef, 0, 1));

        // COST CENTER FORM

        var costCenterNameSubAttributeDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.CostCenterName);
        // Cost center name, number and sub-number take indexes 0, 1 and 2 on the cost center form.
        var costCenterNumberSubAttributeDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.CostCenterNumber);
        var costCenterSubNumberSubAttributeDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.CostCenterSubNumber);

        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionCostCenterDefault.Id, costCenterNameSubAttributeDef, 0, 1));
        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionCostCenterDefault.Id, costCenterNumberSubAttributeDef, 1, 1));
        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionCostCenterDefault.Id, costCenterSubNumberSubAttributeDef, 2, 1));

        // ORGANIZATION FORM

        var organizationNameSubAttributeDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.OrganizationName);
        // The fetch order does not set the layout: zip code is fetched last but placed at index 4,
        // before description at index 5.
        var organizationNipSubAttributeDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.OrganizationNIP);
        var organizationAddressCitySubAttributeDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.OrganizationAddressCity);
        var organizationAddressStreetSubAttributeDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.OrganizationAddressStreet);
        var organizationDescriptionSubAttributeDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.OrganizationDescription);
        var organizationAddressZipCodeSubAttributeDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.OrganizationAddressZipCode);


        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionOrganizationDefault.Id, organizationNameSubAttributeDef, 0, 1));
        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionOrganizationDefault.Id, organizationNipSubAttributeDef, 1, 1));
        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionOrganizationDefault.Id, organizationAddressCitySubAttributeDef, 2, 1));
        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionOrganizationDefault.Id, organizationAddressStreetSubAttributeDef, 3, 1));
        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionOrganizationDefault.Id, organizationAddressZipCodeSubAttributeDef, 4, 1));
        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionOrganizationDefault.Id, organizationDescriptionSubAttributeDef, 5, 1));

        // CONTACT FORM

        var contactNameSubAttributeDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.ContactName);
        // The eight contact definitions are placed in the order name, email, mobile phone,
        // stationary phone, city, street, zip code, description, at indexes 0 to 7.
        var contactEmailAddressSubAttributeDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.ContactEmailAddress);
        var contactMobilePhoneSubAttributeDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.ContactMobilePhone);
        var contactStationaryPhoneSubAttributeDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.ContactStationaryPhone);
        var contactAddressCitySubAttributeDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.ContactAddressCity);
        var contactAddressStreetSubAttributeDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.ContactAddressStreet);
        var contactAddressZipCodeSubAttributeDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.ContactAddressZipCode);
        var contactDescriptionSubAttributeDef = await context.AttributeDefinitionDAORepository.GetBySystemCode(SystemAttributeCode.ContactDescription);

        // All contact attributes sit in section 1 with no required override, so each takes its
        // Required flag from its definition.
        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionContactDefault.Id, contactNameSubAttributeDef, 0, 1));
        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionContactDefault.Id, contactEmailAddressSubAttributeDef, 1, 1));
        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionContactDefault.Id, contactMobilePhoneSubAttributeDef, 2, 1));
        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionContactDefault.Id, contactStationaryPhoneSubAttributeDef, 3, 1));
        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionContactDefault.Id, contactAddressCitySubAttributeDef, 4, 1));
        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionContactDefault.Id, contactAddressStreetSubAttributeDef, 5, 1));
        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionContactDefault.Id, contactAddressZipCodeSubAttributeDef, 6, 1));
        await context.FormAttributeRepository.AddAsync(AddFormAttribute(formDefinitionContactDefault.Id, contactDescriptionSubAttributeDef, 7, 1));
        

		// A single commit after every AddAsync call; an exception anywhere earlier leaves nothing
		// committed by this method.
		await context.CommitAsync();

        // Every seeded form is scoped to the context's DralaDexId and is available to both
        // agents and users. Only the three permission forms pass _default as false.
        FormDefinition AddFormDefinition(string name, int module, int businessObject, int type, bool _default = true)
        {
			// The Guid is created here rather than by the store, which is what lets callers read
			// .Id right after this returns. Agent and User are set true for every form.
			return new FormDefinition()
			{
                Id = Guid.NewGuid(),
				DralaDexId = context.DralaDexId,
				Name = name,
                Default = _default,
				Module = module,
				BusinessObject = businessObject,
                Type = type,
				Agent = true,
                User = true,
            };

		}

		// Builds one attribute placement on a form. attribute must not be null, since both its Id
		// and its Label.Key are read.
		FormAttribute AddFormAttribute(Guid formId, AttributeDefinition attribute, int layoutOrderIndex, int layoutSectionNumber, bool? required = null, string? dataFilter = null, string? defaultValue = null)
        {
			return new FormAttribute()
			{
				Id = Guid.NewGuid(),
				DralaDexId = context.DralaDexId,
				FormId = formId,
				AttributeId = attribute.Id,
				LayoutOrderIndex = layoutOrderIndex,
				LayoutSectionNumber = layoutSectionNumber,
				Label = "#{" + attribute.Label.Key + "}",
				AttributeRequired = (required.HasValue ? required.Value == true ? 1 : 0 : attribute.Required == true ? 1 : 0),
				DataFilter = dataFilter,
                DefaultValue = defaultValue,
                
			};

		}

        // Builds a form condition with left operand IssueType.Id, operator IN, and as right
        // operand the Newtonsoft serialization of IssueTypeConditionParams holding a one-element
        // IssueTypeIds list. ConditionType is always 13 for these.
        FormDefinitionCondition FormDefinitionConditionItemAdd(string name, Guid typeId, Guid formId)
		{
			return new FormDefinitionCondition()
			{
				Id = Guid.NewGuid(),
				DralaDexId = context.DralaDexId,
				Name = name,
				LeftOperandValue = "IssueType.Id",
				Operator = "IN",
				RightOperandValue = JsonConvert.SerializeObject(new IssueTypeConditionParams { IssueTypeIds = new List<Guid> { typeId } }),
				ConditionType = 13,
				FormDefinitionId = formId,
			};
		}
        // Same shape as the issue-type builder, but the left operand is IssueCategory.Id, the
        // right operand serializes IssueCategoryConditionParams with one category Id, and
        // ConditionType is 0.
        FormDefinitionCondition FormDefinitionCategoryConditionItemAdd(string name, Guid categoryId, Guid formId)
		{
			return new FormDefinitionCondition()
			{
				Id = Guid.NewGuid(),
				DralaDexId = context.DralaDexId,
				Name = name,
				LeftOperandValue = "IssueCategory.Id",
				Operator = "IN",
				RightOperandValue = JsonConvert.SerializeObject(new IssueCategoryConditionParams { IssueCategoryIds = new List<Guid> { categoryId } }),
				ConditionType = 0,
				FormDefinitionId = formId,
			};
		}

		// Builds an attribute-level condition rather than a form-level one; it is linked through
		// FormAttributeId, uses left operand LoggedUser.Roles.Any.Id with IN, and sets
		// ConditionType to 30.
		FormAttributeCondition FormAttributeConditionItemAdd(string name, Guid[] roleIds, Guid formAttributeId)
		{
			return new FormAttributeCondition()
			{
				Id = Guid.NewGuid(),
				DralaDexId = context.DralaDexId,
				Name = name,
				LeftOperandValue = "LoggedUser.Roles.Any.Id",
				Operator = "IN",
				RightOperandValue = JsonConvert.SerializeObject(new UserHasRoleConditionParams { RoleIds = new (roleIds) }),
				ConditionType = 30,
				FormAttributeId = formAttributeId,
			};
		}
	}
}
