/*
 * Serves the console pages for form definitions: a Kendo grid data feed, cloning, a details page
 * and two live previews of how a form renders. Every action except Clone first checks the user's
 * permissions and returns Forbid when none of the accepted ones is held, then reads data through
 * the ApiContext clients. Details picks the attributes controller name the view uses from the
 * form's business object type. Preview and LoadAndPreview gather the form's tabs and attributes,
 * overlay fields from each matching attribute definition, build an IssueFormVM for the signed-in
 * user, attach image upload settings, translate it and render the same FormPreview partial.
 */
using Kendo.Mvc.Extensions;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Client;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.Core.FormDefinition;
using Pelbefen.Web.Console.Models.HelpDesk.Issue;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using Pelbefen.Web.DTO.Core.FormDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.Person.Queries;
using Pelbefen.Web.DTO.CMDB.Person.Queries;

namespace Pelbefen.Web.Console.Controllers;

/// <summary>
/// The primary constructor arguments go straight to BaseHorizonController; the methods below use
/// apiContext and mapper as captured parameters.
/// </summary>
public class FormDefinitionsController(ApiContext apiContext, Services.NotificationService notificationService, AutoMapper.IMapper mapper) : BaseHorizonController(apiContext, notificationService, mapper)
{
    private readonly Services.TranslationService translationService;

    [MarkedAsSecured]
    public async virtual Task<IActionResult> All([DataSourceRequest] DataSourceRequest request, int? module, int? businessObject)
    {
        // Holding any one of these permissions is enough to pass; Forbid is returned only when all
        // of them are missing.
        if (
            !User.HasPermission(PermissionCode.AccessToPreviewDocumentFormDefinitionList) &&
            !User.HasPermission(PermissionCode.FullAccessToForms) &&
            !User.HasPermission(PermissionCode.AccessToPreviewAttributeList) &&
            !User.HasPermission(PermissionCode.AccessToPreviewAttributeList) &&
            !User.HasPermission(PermissionCode.FullAccessToSettings))
        {
            return Forbid();
        }

        // The optional module and businessObject values are passed through as filters, together
        // with the current HTTP request.
        ApiResponse<List<Pelbefen.Web.DTO.Core.FormDefinition.FormDefinitionDto>> response = await apiContext.FormDefinition.GetAllAsync(request: Request, module, businessObject);

        // Kendo's ToDataSourceResult wraps the API response in the grid's result shape and
        // projects each DTO into a FormDefinitionVM.
        return Json(response.ToDataSourceResult(dto => new FormDefinitionVM(dto)));
    }

    [HttpPost]
    public virtual Task<IActionResult> Clone(BusinessObjectType objectType, Guid id)
    {
        // All cloning work happens in the base class's ClonePostAction. This action only packages
        // the id and object type into a clone form model and supplies the form definition client
        // and the clone view path.
        return ClonePostAction(new Models.CloneBusinessObjectFormVM() { ClonedObjectId = id, ClonedObjectType = objectType }, apiContext.FormDefinition, "~/Views/FormDefinitions/Clone.cshtml");
    }

    [MarkedAsSecured]
    public async virtual Task<IActionResult> Details(Guid id, Guid? parentFormAttributeId = null)
    {
        if (!User.HasPermission(PermissionCode.AccessToPreviewDocumentFormDefinitionList) && !User.HasPermission(PermissionCode.FullAccessToForms))
        {
            return Forbid();
        }

        // The form, its tabs and its top-level attributes are loaded in three sequential awaited
        // calls. Nested attributes are not part of this model.
        var _form = await apiContext.FormDefinition.GetAsync(id);
        var attributeTabs = await apiContext.FormAttributeTabClient.GetAllForForm(id);

        FormDetailsVM form = new()
        {
            Form = mapper.Map<FormDefinitionVM>(_form),
            Tabs = mapper.Map<List<FormAttributeTabVM>>(attributeTabs),
            Attributes = mapper.Map<List<FormAttributeVM>>(await apiContext.FormAttributeClient.GetTopLevelAttributesAsync(id))
        };

        // Document is handled by its own if rather than by the else-if chain. No branch in the
        // chain matches Document, so the name set here stays.
        if (_form.BusinessObject == (int)BusinessObjectType.Document)
        {
            form.AttributesControllerName = "DocumentAttributes";
        }
        if (_form.BusinessObject == (int)BusinessObjectType.CostCenter)
        {
            form.AttributesControllerName = "CostCenterAttributes";
        }
        else if (_form.BusinessObject == (int)BusinessObjectType.Organization)
        {
            form.AttributesControllerName = "OrganizationAttributes";
        }
        else if (_form.BusinessObject == (int)BusinessObjectType.Contact)
        {
            form.AttributesControllerName = "ContactAttributes";
        }
        else if (_form.BusinessObject == (int)BusinessObjectType.Person)
        {
            form.AttributesControllerName = "PersonAttributes";
        }
        else if (_form.BusinessObject == (int)BusinessObjectType.CIRelation)
        {
            form.AttributesControllerName = "CIRelationAttributes";
        }
        else if (_form.BusinessObject == (int)BusinessObjectType.Workflow)
        {
            // Workflow forms return early with a different details view and never get an
            // AttributesControllerName.
            return View("~/Views/NewUserFormDefinitions/Details.cshtml", form);
        }
        else if (_form.BusinessObject == (int)BusinessObjectType.LocationStructure)
        {
            form.AttributesControllerName = "LocationStructureAttributes";
        }
        else if (_form.BusinessObject == (int)BusinessObjectType.Product)
        {
            form.AttributesControllerName = "ProductAttributes";
        }
        else if (_form.BusinessObject == (int)BusinessObjectType.LicenseInventory)
        {
            form.AttributesControllerName = "LicenseInventoryAttributes";
        }
        else if (_form.BusinessObject == (int)BusinessObjectType.OrganizationPerson)
        {
            form.AttributesControllerName = "OrganizationPersonAttributes";
        }



        // Business object types that match no branch still reach this view, but without an
        // AttributesControllerName set by this method.
        return View("~/Views/FormDefinitions/Details.cshtml", form);
    }

    [MarkedAsSecured]
    public async virtual Task<IActionResult> Preview(Guid parentId, Guid? parentAttributeId, List<Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeVM> attributes, int? attributeAlignmentType, string returnUri, [FromServices] Services.TranslationService translationService, bool? tabsAvailable = false)
    {
        if (
              !User.HasPermission(PermissionCode.AccessToPreviewDocumentFormDefinitionList) &&
              !User.HasPermission(PermissionCode.FullAccessToForms)
        )
        {
            return Forbid();
        }

        // Set parents for controls
        attributes.ForEach(x =>
        {
            // Only applies when parentAttributeId is supplied. Otherwise each posted attribute
            // keeps whatever ParentId it arrived with.
            if (parentAttributeId.HasValue)
            {
                x.ParentId = parentAttributeId;
            }
        });
        // The tabs and the stored form attributes both come from the saved form identified by
        // parentId. The posted list adds to the stored attributes and does not replace them.
        List<FormAttributeTabDto> allTabs = await apiContext.FormAttributeTabClient.GetAllForForm(parentId);

        var attrs = await apiContext.FormAttributeClient.WithAttributes().GetAllForForm(parentId);

        var attributeDefinitions = await apiContext.AttributeDefinitions.GetAllAsync();

        // Keeps posted attributes whose attribute id is set and is not already on the stored form.
        // For example, stored {A, B} and posted {A, C, null id} gives only C. A posted A is
        // dropped, so the stored version of A is the one shown.
        var newAttributes = attributes.Where(x => x.Attribute.Id != null && !attrs.Select(atr => atr.Attribute.Id).Contains((Guid)x.Attribute.Id)).ToList();
        var newAttrs = newAttributes.ConvertAll(attribute =>
        {
            var attr = mapper.Map<FormAttributeDto>(attribute);
            // If no definition matches, the mapped DTO is kept exactly as mapping produced it,
            // with no fields refreshed.
            var attribToUpdate = attributeDefinitions.FirstOrDefault(x => x.Id == attr.Attribute.Id);
            if (attribToUpdate != null)
            {
                attr.Attribute.ControlType = attribToUpdate.ControlType;
                attr.Attribute.DictionaryDefinitionId = attribToUpdate.DictionaryDefinitionId;
                // Both required flags take the definition's value, so a new attribute's required
                // state comes from its definition and not from what was posted.
                attr.AttributeRequired = attribToUpdate.Required;
                attr.Attribute.Required = attr.AttributeRequired;
                attr.Attribute.DataType = attribToUpdate.DataType;
                attr.Attribute.SystemAttributeCode = attribToUpdate.SystemAttributeCode;
                attr.Attribute.ControlOptions = attribToUpdate.ControlOptions;
                // The nested Attribute carries the definition's ControlOptions, while the form
                // attribute itself keeps the options posted by the editor.
                attr.ControlOptions = attribute.ControlOptions;
            }

            return attr;
        });

        attrs.AddRange(newAttrs);

        List<DictionaryDefinitionVM> dictionaries = mapper.Map<List<DictionaryDefinitionVM>>(await apiContext.CachedDictionaryDefinitions.GetAllAsync());

        // The current user's person record, loaded with attribute values and organization
        // membership, is given to IssueFormVM together with the user id. The null-forgiving
        // operator assumes the lookup returns a record.
        var person = (await apiContext.Persons
            .WithAttributeValues()
            .WithOrganizationPerson()
            .GetAsync(User.GetId()))!;

        var form = new IssueFormVM(attrs, dictionaries, person, mapper: mapper, loggedUserId: User.GetId());
        // In Preview the alignment comes from the request parameter. LoadAndPreview reads it from
        // the stored form instead.
        form.AttributeAlignmentType = attributeAlignmentType;
        foreach (var attr in form.Attributes)
        {
            if (attr.Attribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.PersonPhoto)
            {
                // Person photos use the "Persons" container at large size and product images the
                // "Products" container at medium size; GetDralaDexId is asserted non-null, so
                // a user without one fails here.
                attr.ImageUpload = new ImageUploadVM("Persons", User.GetDralaDexId()!.Value, ImageContainerSize.Large);
            }

            if (attr.Attribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.ProductImage)
            {
                attr.ImageUpload = new ImageUploadVM("Products", User.GetDralaDexId()!.Value, ImageContainerSize.Medium);
            }
        }

        // Translation runs after all attributes and image settings are in place, so it sees the
        // final attribute list.
        await form.Translate(translationService);

        // A null alignment falls back to 0 and a null tabsAvailable falls back to false. For
        // example, attributeAlignmentType = null and tabsAvailable = null render with 0 and false.
        return PartialView("~/Views/FormDefinitions/FormPreview.cshtml", new FormPreviewVM()
        {
            Attributes = form.Attributes,
            Tabs = mapper.Map<List<Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeTabVM>>(allTabs),
            AttributeAlignmentType = attributeAlignmentType.HasValue ? attributeAlignmentType.Value : 0,
            TabsAvailable = tabsAvailable.HasValue ? tabsAvailable.Value : false
        });
    }

    [MarkedAsSecured]
    public async Task<IActionResult> LoadAndPreview(Guid? id, Guid? assetCITypeId, [FromServices] Services.TranslationService translationService, bool? tabsAvailable = false)
    {
        if (
            !User.HasPermission(PermissionCode.AccessToPreviewDocumentFormDefinitionList) &&
            !User.HasPermission(PermissionCode.FullAccessToForms))
        {
            return Forbid();
        }

        // An explicit id takes precedence. assetCITypeId is consulted only when id is null, and a
        // request with neither is refused.
        var form = default(FormDefinitionDto);
        if (id != null)
        {
#pragma warning disable
            form = await apiContext.FormDefinition.GetAsync((Guid)id);
        }
        else if (assetCITypeId != null)

        {
            // Get asset to CI type - form definition assigned as default for user created 
            var formDefinition = await apiContext.FormDefinition.GetAssetCIFormDefinition(new() { AssetCITypeId = (Guid)assetCITypeId });
            // Uses the first form in the lookup's content. Its Id is copied into id so the tab and
            // attribute queries below run against that form.
            form = formDefinition?.Content?.FirstOrDefault();
            if (form is not null)
                id = form.Id;
            else
                return Forbid();
        }
        else
        {
            return Forbid();
        }


        // id is non-null at this point on both paths that continue, which is why the cast is used.
        List<FormAttributeTabDto> allTabs = await apiContext.FormAttributeTabClient.GetAllForForm((Guid)id);
        var attrs = await apiContext.FormAttributeClient.WithAttributes().GetAllForForm((Guid)id);
        var attributeDefinitions = await apiContext.AttributeDefinitions.GetAllAsync();


        // Refreshes the DTOs in place before the view model is built. ControlType and
        // DictionaryDefinitionId come from the definition, but Required mirrors the form
        // attribute's own AttributeRequired flag.
        foreach (var attr in attrs)
        {
            var attribToUpdate = attributeDefinitions.FirstOrDefault(x => x.Id == attr.Attribute.Id);
            if (attribToUpdate != null)
            {
                attr.Attribute.ControlType = attribToUpdate.ControlType;
                attr.Attribute.DictionaryDefinitionId = attribToUpdate?.DictionaryDefinitionId;
                attr.Attribute.Required = attr.AttributeRequired;
            }
        }
        // The dictionary definitions come from the cached client and are mapped to view models for
        // IssueFormVM.
        var dictionaryDefinitions = await apiContext.CachedDictionaryDefinitions.GetAllAsync();

        List<DictionaryDefinitionVM> dictionaries = mapper.Map<List<DictionaryDefinitionVM>>(dictionaryDefinitions);

        var person = (await apiContext.Persons
            .WithAttributeValues()
            .WithOrganizationPerson()
            .GetAsync(User.GetId()))!;

        var issueForm = new IssueFormVM(attrs, dictionaries, person, mapper: mapper, loggedUserId: User.GetId());

        // Reads the alignment from the loaded form. This expects form to be non-null, which the id
        // branch does not check.
        issueForm.AttributeAlignmentType = form.AttributeAlignmentType;
        // The second overlay works on the view model's attributes. Here Required is overwritten
        // with the definition's value, so in the rendered preview the definition wins over the
        // form attribute's flag set above.
        foreach (var attr in issueForm.Attributes)
        {
            var attribToUpdate = attributeDefinitions.FirstOrDefault(x => x.Id == attr.Attribute.Id);
            if (attribToUpdate is not null)
            {
                attr.Attribute.DataTypeId = attribToUpdate.DataType;
                attr.Attribute.Required = attribToUpdate.Required;
                attr.Attribute.SystemAttributeCode = attribToUpdate.SystemAttributeCode;
                attr.Attribute.ControlTypeId = (int)attribToUpdate.ControlType;
                attr.DataType = attribToUpdate.DataType;
                attr.Attribute.ControlOptions = attribToUpdate.ControlOptions;
                // Runs after ControlOptions is replaced, so it works on the definition's options
                // rather than the stored ones.
                attr.Attribute.DeserializeControlOptions();
                attr.Attribute.ToolTip = attribToUpdate.ToolTip;

                // Image upload settings are attached only to attributes that matched a definition,
                // since the system attribute code is copied just above.
                if (attr.Attribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.PersonPhoto)
                {
                    attr.ImageUpload = new ImageUploadVM("Persons", User.GetDralaDexId()!.Value, ImageContainerSize.Large);
                }

                if (attr.Attribute.SystemAttributeCode == Pelbefen.Shared.SystemAttributeCode.ProductImage)
                {
                    attr.ImageUpload = new ImageUploadVM("Products", User.GetDralaDexId()!.Value, ImageContainerSize.Medium);
                }
            }
        }

        await issueForm.Translate(translationService);

        // This builds the same partial and model shape as Preview. Here the alignment fallback of
        // 0 applies to the stored form's value.
        return PartialView("~/Views/FormDefinitions/FormPreview.cshtml", new FormPreviewVM()
        {
            Attributes = issueForm.Attributes,
            Tabs = mapper.Map<List<Pelbefen.Web.Console.Models.CMDB.AttributeDefinition.FormAttributeTabVM>>(allTabs),
            AttributeAlignmentType = issueForm.AttributeAlignmentType.HasValue ? issueForm.AttributeAlignmentType.Value : 0,
            TabsAvailable = tabsAvailable.HasValue ? tabsAvailable.Value : false
        });
    }
}
