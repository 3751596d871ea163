/*
 * Serves read-only form attribute data under api/core/FormAttributes. List and single lookups come
 * from the generic read base. The actions here add POST queries for the attributes visible for an
 * issue, document, organization or asset, and for the attributes used in asset bulk editing. Each
 * action forwards its bound query to MediatR and passes the handler's response to the inherited
 * GetResult helper.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using MediatR;
using AutoMapper;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute.Queries;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.Core
{
    [ApiController]
    [Route("api/core/FormAttributes")]
    [Authorize]
    public class FormAttributesController : NewReadController<GetFormAttributeListQuery, GetFormAttributeQuery>
    {
        public FormAttributesController(DAOContext context, IMediator mediator, IMapper mapper) : base(context, mediator, mapper)
        {
        }

        /// <summary>
        /// These query parameters carry no binding attribute, but under [ApiController] a
        /// complex-type parameter is inferred as [FromBody]. Each of these POST actions therefore
        /// reads its query from the JSON request body.
        /// </summary>
        [HttpPost]
        [Route("AllVisibleAttributeForIssue")]
        public virtual async Task<IActionResult> GetAllVisibleAttributeForIssue(
            GetFormVisibleAttributeForIssueListQuery command)
        {
            var response = await _mediator.Send(command);
            return GetResult(response);
        }

        [HttpPost]
        [Route("AllVisibleAttributeForDocument")]
        public virtual async Task<IActionResult> GetAllVisibleAttributeForDocument(
            GetFormVisibleAttributeForDocumentListQuery command)
        {
            var response = await _mediator.Send(command);
            return GetResult(response);
        }

        [HttpPost]
        [Route("AllVisibleAttributeForOrganization")]
        public virtual async Task<IActionResult> GetAllVisibleAttributeForOrganization(
            GetFormVisibleAttributeForOrganizationListQuery command)
        {
            var response = await _mediator.Send(command);
            return GetResult(response);
        }

        /// <summary>
        /// This method name has no Get prefix, unlike its siblings. The Route string, not the
        /// method name, fixes the URL, so renaming the method leaves the endpoint unchanged.
        /// </summary>
        [HttpPost]
        [Route("AllVisibleAttributeForAsset")]
        public virtual async Task<IActionResult> AllVisibleAttributeForAsset(
            GetFormVisibleAttributeForAssetListQuery command)
        {
            var response = await _mediator.Send(command);
            return GetResult(response);
        }

        [HttpPost]
        [Route("GetFormAttributesForAssetBulkEdit")]
        public virtual async Task<IActionResult> GetFormAttributesForAssetBulkEdit(
            GetFormAttributesForAssetBulkEditQuery command)
        {
            var response = await _mediator.Send(command);
            return GetResult(response);
        }
    }
}
