/*
 * Builds the form for creating a document, either blank or copied from an existing one, and
 * returns it as a partial view. The Create action checks permissions and picks a form definition:
 * first the default for the requested document type, otherwise the first general document form. It
 * then loads that form's attributes, the dictionary definitions and the user's organization
 * person. It builds the view model and drops the attributes that the server's visibility rules
 * hide. Finally it fills the organizational structure and department from the user's records where
 * they are still empty, then translates the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.Core.Document;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.CostCenter.Queries;
using Pelbefen.Web.DTO.Core.Document;
using Pelbefen.Web.DTO.Core.Document.Queries;
using Pelbefen.Web.DTO.Core.DocumentFormDefinition;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormDefinition;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Web.DTO.Core.OrganizationPerson;
using Pelbefen.Web.DTO.Core.OrganizationPerson.Queries;
using Pelbefen.Web.DTO.Settings.Dictionary;
using Pelbefen.Web.DTO.Settings.UIViewDefinition;
using Pelbefen.Web.ApiClient.Helpers;
using Pelbefen.Web.DTO.Settings.UIViewDefinition.Queries;
using Newtonsoft.Json;
using Exception = System.Exception;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;
using AutoMapper;
using Newtonsoft.Json.Linq;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Settings;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class DocumentsController : FileUploadController
    {
        #region actions

        [HttpGet]
        public async Task<ActionResult> Create(Guid? documentCopyId, Guid? documenTypeId, Guid? issueId, Guid? assetId)
        {
            // only users allowed to write documents or personal data can create
            if (!User.HasPermission(PermissionCode.PossibilityToEditDocument)
                && !User.HasPermission(PermissionCode.FullAccessToDataSourceDefinitions)) return Forbid();

            // documentCopy stays null unless a copy id is given, and it is passed to the view
            // model only in that case.
            DocumentDto documentCopy = null;
            if (documentCopyId != null) documentCopy = await this.apiContext.Documents.WithCostCenters().WithFileAttachments().WithParentDocument().WithPersons().WithContacts().WithOrganizations().WithProcessingActivities().GetAsync(documentCopyId.Value);

            Guid? formDefinitionId = null;
            // get the default documents form
            if (documenTypeId.HasValue)
            {
                // Asks for the form definitions linked to this document type. The first one, if
                // any, becomes the form.
                var defaultFormDefinitionsApiResponse = await apiContext.FormDefinition.GetAllDocumentFormDefinition(new GetDocumentFormDefinitionListQuery() { DocumentTypeId = documenTypeId });
                var defaultFormDefinitions = defaultFormDefinitionsApiResponse.Content;
                formDefinitionId = defaultFormDefinitions.FirstOrDefault()?.FormDefinitionId;
            }
            // Also runs when the type has no linked form. formDefinitionId must be set after this
            // block, because its Value is read below and would throw if it were still null.
            if (!formDefinitionId.HasValue)
            {
                var defaultFormDefinitions = await apiContext.FormDefinition.GetAllByTypeAsync(FormDefinitionType.Document);
                formDefinitionId = defaultFormDefinitions.FirstOrDefault()?.Id;
            }
            // get all determined form attributes for the form
            var attributeDefinitions = await apiContext.FormAttributeClient.GetAllForForm(formDefinitionId.Value);

            var mapper = this.mapper;
            //get all dictionary definitions
            List<DictionaryDefinitionDto> dictionaryDefinitions = await apiContext.CachedDictionaryDefinitions.GetAllAsync();
            // These mapped definitions go to the view model constructor together with the
            // attributes.
            var dictionaryDefinitionVMs = mapper.Map<List<DictionaryDefinitionVM>>(dictionaryDefinitions);

            //get the org person of the user
            List<OrganizationPersonDto> organizationPersonsResponse = await apiContext.OrganizationPersons.GetAllForPersonAsync(User.GetId());
            // Only the first organization person is used. Its Department, or null, seeds the view
            // model.
            var organizationPersonResponse = organizationPersonsResponse != null ? organizationPersonsResponse.FirstOrDefault() : null;

            // map form data and attributes to frontend view model
            DocumentFormVM documentFormVM;
            // A copy takes its values from documentCopy. Only a blank form records the originating
            // issue and asset.
            if (documentCopyId != null) documentFormVM = new DocumentFormVM(attributeDefinitions, documentCopy, dictionaryDefinitionVMs, this.mapper, organizationPersonResponse?.Department);
            else documentFormVM = new DocumentFormVM(attributeDefinitions, dictionaryDefinitionVMs, this.mapper, organizationPersonResponse?.Department) { IssueId = issueId, AssetId = assetId };
            // An explicit document type overrides whatever the copy or the constructor set.
            if (documenTypeId != null) documentFormVM.DocumentTypeId = documenTypeId.Value;

            // set visible attributes based on the document´s attributes visibility rules (required for visible based on document form)
            var inputs = documentFormVM.Attributes.Select(x => this.mapper.Map<AttributeValueForManipulationDto>(x)).ToList();
            // The server evaluates the visibility rules against the current attribute values, so
            // values from a copy can change which attributes show.
            var visibleAttributes = (await apiContext.FormAttributeClient.WithAttributes().GetAllVisibleAttributeForDocument(formDefinitionId, inputs, documenTypeId)).Content;
            // Keeps only attributes whose Attribute.Id is in the visible list. For example, five
            // form attributes with three visible leave three. This runs before the defaults below,
            // so hidden attributes are never prefilled.
            documentFormVM.Attributes.RemoveAll(x => !visibleAttributes.Any(y => y.Attribute.Id == x.Attribute.Id));

            // get the documents organization structure attribute picked value and set it to the user's org person
            var organizationalStructureAttribute = documentFormVM.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentOrganizationalStructure);
            // Fills only an empty value, so a value from a copied document is kept. The IdValue
            // set is the Id of the first organization person record that has an organizational
            // structure, or null if there is none.
            if (organizationalStructureAttribute != null && !organizationalStructureAttribute.IdValue.HasValue)
            {
                var organizatinalStructures = await apiContext.OrganizationPersons.WithOrganizationalStructure().GetAllForPersonAsync(User.GetId());
                organizationalStructureAttribute.IdValue = organizatinalStructures?.FirstOrDefault(x => x.OrganizationalStructure != null)?.Id;
            }

            // get the documents department attribute picked value and set it to the user's org person department
            var departmentAttribute = documentFormVM.Attributes.FirstOrDefault(a => a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentDepartment);
            // Same rule for the department text: an empty or null value takes the Department of
            // the first organization person record that has one.
            if (departmentAttribute != null && string.IsNullOrEmpty(departmentAttribute.StringValue))
            {
                var organizatinalPersons = await apiContext.OrganizationPersons.GetAllForPersonAsync(User.GetId());
                departmentAttribute.StringValue = organizatinalPersons?.FirstOrDefault(x => x.Department != null)?.Department;
            }

            // set the default document form id
            documentFormVM.FormId = formDefinitionId;

            // localize the document form
            await documentFormVM.Translate(translationService);

            // Returned as a partial view, with FormId set so the form definition used can be
            // tracked.
            return PartialView(documentFormVM);
        }

        #endregion
    }
}
