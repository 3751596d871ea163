/*
 * Serves the dialog that links an attribute definition to a CI relation type, and the endpoint
 * that removes such a link, all through ApiContext calls. The GET Create builds a partial view
 * that lists every CI relation attribute for the given parent type. The POST Create fetches that
 * list again, then validates and sends a create command. Every failure returns JSON with success
 * false and the re-rendered form markup, so the client can put it back into the dialog; a
 * successful post returns only success true.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Localization;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models.CMDB.AttributeDefinition;
using Pelbefen.Web.Console.Models.CMDB.CIRelationType;
using Pelbefen.Web.Console.Models.Settings.DirectoryDefinition;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using Pelbefen.Web.DTO.CMDB.CIRelationType;
using Pelbefen.Web.DTO.CMDB.CIRelationType.Queries;
using Pelbefen.Web.DTO.CMDB.CIRelationTypeAttribute.Commands;
using Pelbefen.Web.DTO.Settings.Dictionary.Queries;
using System.Net;

namespace Pelbefen.Web.Console.Controllers
{
    public class CIRelationTypeAttributesController : BaseHorizonController
    {
        private ApiContext _apiContext;
        public CIRelationTypeAttributesController(IStringLocalizer<CIRelationsController> localizer, ApiContext apiContext, NotificationService notificationService, IMapper mapper) : base(apiContext, notificationService, mapper)
        {
            _apiContext = apiContext;
        }

        /// <summary>
        /// parentId becomes CIRelationTypeId on the model, so the rendered form carries it and
        /// posts it back with the chosen attribute.
        /// </summary>
        public async Task<IActionResult> Create(Guid parentId)
        {

            var definitionAttributes = await _apiContext.CIRelationAttributes.GetAllAsync();
            var model = new CIRelationTypeAttributeFormVM()
            {
                CIRelationTypeId = parentId,
                Attributes = mapper.Map<List<AttributeDefinitionVM>>(definitionAttributes)
            };
            return PartialView(model);
        }
        [HttpPost]
        public async Task<IActionResult> Create(CIRelationTypeAttributeFormVM model)
        {

            // Attributes is refilled on every post because both error paths below render the
            // Create view from this same model.
            var definitionAttributes = await _apiContext.CIRelationAttributes.GetAllAsync();
            model.Attributes = mapper.Map<List<AttributeDefinitionVM>>(definitionAttributes);

            if (!ModelState.IsValid)
            {
                var viewRendered = await this.RenderViewAsync("Create", model, true);
                return Json(new { success = false, viewMarkup = viewRendered });
            }

            try
            {
                // Both .Value reads depend on the model having passed the ModelState check above.
                var cmd = new CreateCIRelationTypeAttributeCommand()
                {
                    CIRelationTypeId = model.CIRelationTypeId.Value,
                    AttributeId = model.AttributeId.Value,
                };

                await _apiContext.CIRelationTypeAttributes.CreateAsync(cmd);
            }
            catch (Exception ex)
            {
                // The empty key records the exception message as a form-wide error rather than one
                // tied to a field.
                this.ModelState.AddModelError("", ex.Message);
                var viewRendered = await this.RenderViewAsync("Create", model, true);
                return Json(new { success = false, viewMarkup = viewRendered });
            }

            return Json(new { success = true });
        }
        public async Task<IActionResult> Remove(Guid ciTypeId, Guid attributeId)
        {
            var apiResult = await _apiContext.CIRelationTypeAttributes.RemoveAttribute(ciTypeId, attributeId);

            // Only NoContent counts as success here; any other status, even 200 OK, becomes a 400
            // BadRequest.
            if (apiResult != HttpStatusCode.NoContent)
            {
                return BadRequest();
            }

            return NoContent();
        }
    }
}
