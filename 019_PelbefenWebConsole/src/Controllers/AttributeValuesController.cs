/*
 * Serves text hints for an attribute's values to client-side autocomplete. The attribute id and
 * the typed filter from the request become a hint-list query, which is sent through the shared API
 * context. Only the text hints from the reply are returned as JSON, and any signed-in user may
 * call it.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.Console.Helpers;
using Pelbefen.Web.Console.Models;
using Pelbefen.Web.Console.Services;
using Pelbefen.Web.DTO.Core.AttributeValues.Queries;

using System.Threading.Tasks;

using Newtonsoft.Json;

using NCalc;
using AutoMapper;

namespace Pelbefen.Web.Console.Controllers
{
    [Authorize]
    public class AttributeValuesController : BaseHorizonController
    {
        public AttributeValuesController(ApiContext apiContext, NotificationService notifficationService, IMapper mapper)
            : base(apiContext, notifficationService, mapper)
        {
        }

        #region AjaxPopulate

        public async Task<IActionResult> AttributeHints(Guid attributeId, string strFilter)
        {
            // The query always asks for string-typed hints, whatever the attribute's own data type
            // is.
            var query = new GetAttributeValueHintListQuery
            {
                AttributeId = attributeId,
                DataType = AttributeDataType.String,
                StringValue = strFilter
            };
            var response = await apiContext.AttributeValues.GetAttributeHints(query);
            return Json(response.Content.TextHints);
        }

        #endregion
    }
}
