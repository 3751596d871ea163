/*
 * Exposes the generic attribute-definition actions for knowledge base posts. The behaviour lives
 * in AttributeDefinitionsController, and this subclass supplies the post-attribute API client and
 * fixes the business object type to KnowledgeBasePost.
 */
using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Localization;
using Pelbefen.Shared.Common;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using System;
using System.Threading.Tasks;

namespace Pelbefen.Web.Console.Controllers
{
    /// <summary>
    /// Handles knowledge base post attributes.
    /// </summary>
    public class KnowledgeBasePostAttributesController : AttributeDefinitionsController<GetAttributeDefinitionListQuery>
    {
        /// <summary>
        /// BusinessObjectType.KnowledgeBasePost passed to the base constructor selects which object
        /// type the inherited actions work on.
        /// </summary>
        public KnowledgeBasePostAttributesController(
           IStringLocalizer<SharedResource> localizer,
           KnowledgeBasePostAttributeClient attributeClient,
           TranslationService translationService,
           ApiContext apiContext,
           NotificationService notifficationService,
           IMemoryCache memoryCache,
           IMapper mapper)
           : base(localizer, attributeClient, translationService, apiContext, notifficationService, memoryCache, mapper, BusinessObjectType.KnowledgeBasePost)
        {
        }

        [Helpers.MarkedAsNotSecured("This action is not secured.", Helpers.SecurityRisk.Low)]
        public override async Task<IActionResult> All([DataSourceRequest] DataSourceRequest request, int? dataType)
        {
            return await base.All(request, dataType);
        }
    }
}
