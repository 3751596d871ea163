/*
 * Recomputes which form attributes a document should show, given its type and the values entered
 * so far, and returns new form HTML only when that set has changed. The action checks permissions
 * and picks a form definition. It asks the API which attributes are visible for the posted values
 * and compares the result with the posted attributes by attribute id. On any difference it
 * rebuilds the model's attributes, fills empty organization and department values from the current
 * user's organization-person records, translates the model and renders the form partial.
 */
#region | Imports |

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using DNTCaptcha.Core;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Extensions;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Core.Document;
using Pelbefen.Web.Console.Models.Core.OrganizationPerson;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.Document;
using Pelbefen.Web.DTO.Core.DocumentFormDefinition;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Web.DTO.Core.OrganizationPerson;
using Pelbefen.Web.DTO.Settings.Dictionary;
using Pelbefen.Web.DTO.Settings.Dictionary.Queries;

#endregion

namespace Pelbefen.Web.Console.Controllers
{
    public partial class DocumentsController : FileUploadController
    {
        #region FormValuesGet

        /// <summary>
        /// Any one of the three document or report permissions is enough; the JSON reply's custom
        /// flag tells the caller whether to replace its form.
        /// </summary>
        [HttpPost]
        public async Task<IActionResult> GetFormValues(DocumentFormVM model)
        {
            //Check Permission
            if (!User.HasPermission(PermissionCode.PossibilityToEditDocument) &&
                !User.HasPermission(PermissionCode.PossibilityToAddReport) &&
                !User.HasPermission(PermissionCode.PossibilityToEditReport))
            {
                return Forbid();
            }

            //Get Document Form Defintion
            var docformDefinitions = await apiContext.FormDefinition
                .GetAllDocumentFormDefinition(new GetDocumentFormDefinitionListQuery
                {
                    DocumentTypeId = model.DocumentTypeId
                });

            //Determine Form Definition that matches by DocType (if none, use Default Form Defintion)
            Guid formDefinitionId;
            if (docformDefinitions.Content.Any())
            {
                // When several definitions match the document type, only the first one returned is
                // used.
                formDefinitionId = docformDefinitions.Content.FirstOrDefault().FormDefinitionId;
            }
            else
            {
                // With no type-specific definition, the first form definition of the Document type
                // is used as the default.
                var defaultFormDef = await apiContext.FormDefinition.GetAllByTypeAsync(FormDefinitionType.Document);
                formDefinitionId = defaultFormDef.FirstOrDefault().Id;
            }

            //Determine visible attributes
            List<FormAttributeDto> visibleAttributes;
            // Posted attribute view models are mapped to manipulation DTOs so the API can evaluate
            // visibility rules against the current values.
            List<AttributeValueForManipulationDto> attributes = model.Attributes.Select(a => mapper.Map<AttributeValueForManipulationDto>(a)).ToList();
            var visibleFormAttr = await apiContext.FormAttributeClient.WithAttributes().GetAllVisibleAttributeForDocument(formDefinitionId,
                attributes, model.DocumentTypeId);
            // The check below compares count and ids both ways; for example, posted {A, B} and
            // visible {A, C} have equal counts, but C is missing from the posted set, so the form
            // is rebuilt.
            visibleAttributes = visibleFormAttr.Content;

            //if there are any differences, update
            if (attributes.Count != visibleAttributes.Count ||
                visibleAttributes.Any(viz => !attributes.Any(a => a.AttributeId == viz.Attribute.Id)) ||
                attributes.Any(att => !visibleAttributes.Any(viz => att.AttributeId == viz.Attribute.Id)))
            {
                //Update model with new visibleAttributes
                List<DictionaryDefinitionVM> dictionaryDefinitions =
                    mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());
                // This replaces model.Attributes with the visible set, so the lookups below search
                // the rebuilt list.
                model.UpdateAttributes(visibleAttributes, dictionaryDefinitions, mapper);

                //Set Organization based on Authenticated user
                var organizationAttr =
                    model.Attributes.FirstOrDefault(x => x.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentOrganizationalStructure);
                // Only an empty organization value is filled, so a value already chosen is kept.
                if (organizationAttr != null && organizationAttr.IdValue == null)
                {
                    // Takes the Id of the user's first organization-person record that has an
                    // organizational structure; with no such record the value stays null.
                    var orgStruct = (await apiContext.OrganizationPersons
                        .WithOrganizationalStructure()
                        .GetAllForPersonAsync(User.GetId()))?.FirstOrDefault(x => x.OrganizationalStructure != null)?.Id;
                    organizationAttr.IdValue = orgStruct;
                }

                //Set Department based on Authenticated user
                var departmentAttr =
                    model.Attributes.FirstOrDefault(a => a.Attribute.SystemAttributeCode == SystemAttributeCode.DocumentDepartment);
                // An empty string counts as unset here, just like null.
                if (departmentAttr != null && String.IsNullOrEmpty(departmentAttr.StringValue))
                {
                    // Copies the department text from the user's first organization-person record
                    // that has one.
                    var department = (await apiContext.OrganizationPersons
                        .GetAllForPersonAsync(User.GetId()))?.FirstOrDefault(x => x.Department != null)?.Department;
                    departmentAttr.StringValue = department;
                }

                //Translate Model
                await model.Translate(translationService);

                //render and return partial
                var result = await this.RenderViewAsync("../Partial/Forms/FormView", model.Attributes, true);
                // The rendered HTML travels in the JSON with custom set to true so the caller can
                // swap in the new form.
                return Json(new { custom = true, html = result });
            }

            // Visible attributes match the posted ones, so the caller keeps its current form.
            return Json(new { custom = false });
        }

        #endregion
    }
}
