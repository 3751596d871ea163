/*
 * Builds the attribute list for a document's attributes widget. It loads the document, picks a
 * form definition, loads that form's attributes and the cached dictionary definitions, and builds
 * a DocumentFormVM from them with the user's department. The model is then translated and its
 * attributes are sorted by layout.
 */
using AutoMapper;
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.Core.Document;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.DTO.Core.Document;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Web.DTO.Settings.Dictionary;

namespace Pelbefen.Web.Console.Controllers
{
    public partial class DocumentsController : FileUploadController
    {
        public async Task<DocumentWidgetAttributeVM> GetDocumentWidgetAttributes(Guid elementId)
        {
            var attributesResponse = await apiContext.Documents.GetDocumentAttributeWidget(elementId);
            var attributes = attributesResponse.Content;
            // The chained With calls set which related data is loaded with the document before
            // GetAsync runs.
            var document = await apiContext.Documents.WithCostCenters().WithFileAttachments().WithParentDocument().WithPersons().WithContacts().WithOrganizations().WithContractingOrganization().WithContractingOrganizationContact().WithContractorOrganization().WithCostCenters().WithSLADefinition().WithType().WithAssets().WithOrganizationalStructure().WithStatus().WithProcessingActivities().GetAsync(elementId);
            var definitions = await apiContext.FormDefinition.GetAllDocumentFormDefinition(new GetDocumentFormDefinitionListQuery() { DocumentTypeId = document.DocumentTypeId });
            Guid? formId;
            // A form definition bound to the document's type wins; otherwise the first form of
            // type Document is used.
            if (definitions.Content.Any())
            {
                formId = definitions.Content.FirstOrDefault().FormDefinitionId;
            }
            else
            {
                var formDefinitions = await apiContext.FormDefinition.GetAllByTypeAsync(FormDefinitionType.Document);
                formId = formDefinitions.FirstOrDefault().Id;
            }

            // Only the user's first organization membership counts; if none is found, the
            // department passed on is null.
            var person = (await apiContext.OrganizationPersons.GetAllForPersonAsync(User.GetId()))?.FirstOrDefault();
            var formAttributes = await apiContext.FormAttributeClient.GetAllForForm(formId.Value);
            var dictionaryDefinitions = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
            var model = new DocumentFormVM(formAttributes, document, dictionaryDefinitions, this.mapper, person?.Department);
            model.IsEdit = true;
            await model.Translate(translationService);
            // Sorting is by section first, so an attribute at section 1, index 5 comes before one
            // at section 2, index 0.
            return new DocumentWidgetAttributeVM()
            {
                Attributes = model.Attributes.OrderBy(x => x.LayoutSectionNumber).ThenBy(x => x.LayoutOrderIndex).ToList(),
                DocumentNumber = document.Number,
                Id = document.Id,
                IsActive = true
            };
        }
    }
}
