/*
 * Exposes asset operations over HTTP under api/cmdb/assets to authenticated callers. Standard
 * list, read, create, update and delete come from the generic NewCRUDController base, which is
 * given the asset query and command types; the other actions are added here. Most actions let
 * model binding build a query or command from the query string, the body or the route, and pass it
 * to MediatR with _mediator.Send. They then turn the handler's result into a response, mostly
 * through the base helpers GetResult, CreateResult, UpdateResult or DeleteResult. The actions keep
 * no state of their own; they share only the mediator and what the base constructor receives.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;
using Pelbefen.Web.DTO.CMDB.Asset.Queries;
using Pelbefen.Web.DTO.CMDB.AssetRelation.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Controllers.CMDB
{
    /// <summary>
    /// The route prefix applies to every action below, so a template such as "withbasetype"
    /// resolves to api/cmdb/assets/withbasetype. [Authorize] puts every action behind
    /// authentication. Under [ApiController], a request whose bound values fail model validation
    /// gets a 400 before the action runs.
    /// </summary>
    [Route("api/cmdb/assets")]
    [ApiController]
    [Authorize]
    public class AssetsController :
        NewCRUDController<
            GetAssetListQuery,
            GetAssetQuery,
            CreateAssetCommand,
            UpdateAssetCommand,
            DeleteAssetCommand>
    {
        /// <summary>
        /// All three dependencies go straight to the base class; the actions below only use
        /// _mediator, which the base exposes.
        /// </summary>
        public AssetsController(
            DAOContext context,
            IMediator mediator,
            IMapper mapper)
            : base(context, mediator, mapper)
        {
        }

        /// <summary>
        /// Adds nothing to the base list action: the GetAssetListQuery bound from the query string
        /// is passed on unchanged, so list behaviour is whatever NewCRUDController.GetAll does.
        /// </summary>
        public override Task<IActionResult> GetAll([FromQuery] GetAssetListQuery command)
        {
            return base.GetAll(command);
        }

        /// <summary>
        /// Query-string parameters bind onto GetAssetWithBaseTypeQuery, and the handler's result is
        /// passed to GetResult, which builds the response whatever the handler returned.
        /// </summary>
        [HttpGet("withbasetype")]
        public virtual async Task<IActionResult> GetWithBaseType([FromQuery] GetAssetWithBaseTypeQuery query)
        {
            var result = await _mediator.Send(query);
            return GetResult(result);
        }

        /// <summary>
        /// Same pattern as GetAll: the route id and the body go to the base Update as they are.
        /// This override adds no check that the id matches anything in the body.
        /// </summary>
        public override Task<IActionResult> Update(Guid id, [FromBody] UpdateAssetCommand dto)
        {
            return base.Update(id, dto);
        }

        /// <summary>
        /// Clients reach this through the GetReportData route; the method name GetIssueReportData
        /// does not appear in the URL.
        /// </summary>
        [HttpGet("GetReportData")]
        public virtual async Task<IActionResult> GetIssueReportData([FromQuery] GetAssetReportDataQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        /// <summary>
        /// This action and the next share the C# name Create but take different command types. The
        /// overload is chosen by parameter type, and each is reached only through its own route
        /// template, so the shared name causes no clash.
        /// </summary>
        [HttpPost("AssignDocuments")]
        public virtual async Task<IActionResult> Create([FromBody] AssignDocumentsToAssetCommand command)
        {
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        [HttpPost("AssignOrganizations")]
        public virtual async Task<IActionResult> Create([FromBody] AssignOrganizationsToAssetCommand command)
        {
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        /// <summary>
        /// The assignment actions from here through AssignAssets all post a body command and answer
        /// through CreateResult. A client therefore gets the same result handling for each kind of
        /// link to an asset.
        /// </summary>
        [HttpPost("AssignPerson")]
        public virtual async Task<IActionResult> AssignPerson([FromBody] AssignPersonToAssetCommand command)
        {
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        [HttpPost("AssignOrganizationalStructure")]
        public virtual async Task<IActionResult> AssignOrganizationalStructure([FromBody] AssignOrganizationalStructureToAssetCommand command)
        {
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        [HttpPost("AssignLocationStructure")]
        public virtual async Task<IActionResult> AssignLocationStructure([FromBody] AssignLocationStructureToAssetCommand command)
        {
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        [HttpPost("AssignFileAttachments")]
        public virtual async Task<IActionResult> AssignFileAttachments([FromBody] AssignFileAttachmentsToAssetCommand command)
        {
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        [HttpPost("AssignAssets")]
        public virtual async Task<IActionResult> AssignAssets([FromBody] AssignAssetsToAssetCommand command)
        {
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        /// <summary>
        /// Return, archive, liquidate and restore are separate commands, each sent as posted. The
        /// controller does not look at the asset's current state before sending any of them.
        /// </summary>
        [HttpPost("ReturnAsset")]
        public virtual async Task<IActionResult> ReturnAsset([FromBody] ReturnAssetCommand command)
        {
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        [HttpPost("ArchiveAsset")]
        public virtual async Task<IActionResult> ArchiveAsset([FromBody] ArchiveAssetCommand command)
        {
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        [HttpPost("LiquidateAsset")]
        public virtual async Task<IActionResult> LiquidateAsset([FromBody] LiquidateAssetCommand command)
        {
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        [HttpPost("RestoreAsset")]
        public virtual async Task<IActionResult> RestoreAsset([FromBody] RestoreAssetCommand command)
        {
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        /// <summary>
        /// Both confirmation actions take a body command and reply through CreateResult, like the
        /// assignment actions.
        /// </summary>
        [HttpPost("ConfirmReceiptAssets")]
        public virtual async Task<IActionResult> ConfirmReceiptAssets([FromBody] ConfirmReceiptAssetsCommand command)
        {
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        [HttpPost("ConfirmReturnAssets")]
        public virtual async Task<IActionResult> ConfirmReturnAssets([FromBody] ConfirmReturnAssetsCommand command)
        {
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        /// <summary>
        /// Although this is a POST, its result goes through UpdateResult rather than CreateResult,
        /// so the response follows the base class's update handling.
        /// </summary>
        [HttpPost("IssueWarehouseGoods")]
        public virtual async Task<IActionResult> IssueWarehouseGoods([FromBody] IssueWarehouseGoodsCommand command)
        {
            var result = await _mediator.Send(command);
            return UpdateResult(result);
        }

        /// <summary>
        /// The delete actions build their command from route segments instead of a body. Each
        /// segment is typed Guid, so a segment that does not parse as a Guid fails binding and,
        /// under [ApiController], gets a 400 before any command is built.
        /// </summary>
        [HttpDelete("RemoveDocumentAssignment/{assetId}/{documentId}")]
        public virtual async Task<IActionResult> RemoveDocumentAssignment(Guid assetId, Guid documentId)
        {
            var command = new RemoveAssignmentDocumentToAssetCommand
            {
                AssetId = assetId,
                DocumentId = documentId
            };

            var result = await _mediator.Send(command);
            return DeleteResult(result);
        }

        /// <summary>
        /// The third segment is copied into AssetRelationContext, so the handler receives it along
        /// with the asset and organization ids.
        /// </summary>
        [HttpDelete("RemoveOrganizationAssignment/{assetId}/{organizationId}/{relationContext}")]
        public virtual async Task<IActionResult> RemoveOrganizationAssignment(Guid assetId, Guid organizationId, Guid relationContext)
        {
            var command = new RemoveAssignmentOrganizationToAssetCommand
            {
                AssetId = assetId,
                OrganizationId = organizationId,
                AssetRelationContext = relationContext
            };

            var result = await _mediator.Send(command);
            return DeleteResult(result);
        }

        /// <summary>
        /// The route segment is named fileResourceId but is stored in the command's
        /// FileAttachmentId property.
        /// </summary>
        [HttpDelete("RemoveFileAttachmentAssignment/{assetId}/{fileResourceId}")]
        public virtual async Task<IActionResult> RemoveFileAttachmentAssignment(Guid assetId, Guid fileResourceId)
        {
            var command = new RemoveAssignmentFileAttachmentToAssetCommand
            {
                AssetId = assetId,
                FileAttachmentId = fileResourceId
            };

            var result = await _mediator.Send(command);
            return DeleteResult(result);
        }

        /// <summary>
        /// Segment order matters. For example, RemoveAssetAssignment/A/B sends ParentAssetId A and
        /// AssetId B, and swapping the two sends a different command.
        /// </summary>
        [HttpDelete("RemoveAssetAssignment/{parentAssetId}/{assetId}")]
        public virtual async Task<IActionResult> RemoveAssetAssignment(Guid parentAssetId, Guid assetId)
        {
            var command = new RemoveAssetAssignmentCommand
            {
                ParentAssetId = parentAssetId,
                AssetId = assetId
            };

            var result = await _mediator.Send(command);
            return DeleteResult(result);
        }

        /// <summary>
        /// Changing an asset's type is posted like the assignments and answered through
        /// CreateResult.
        /// </summary>
        [HttpPost("ChangeAssetType")]
        public virtual async Task<IActionResult> ChangeAssetType([FromBody] ChangeAssetTypeCommand command)
        {
            var result = await _mediator.Send(command);
            return CreateResult(result);
        }

        /// <summary>
        /// The list and grid reads from here to GetAssetProtocolList differ only in the query type
        /// bound from the query string. Each wraps its handler's result with GetResult.
        /// </summary>
        [HttpGet("GetNodeListData")]
        public virtual async Task<IActionResult> GetNodeListData([FromQuery] GetAssetNodeForListDataQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetListData")]
        public virtual async Task<IActionResult> GetListData([FromQuery] GetAssetForListDataQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetAllForGrid")]
        public virtual async Task<IActionResult> GetAllForGrid([FromQuery] GetAssetGridInlineListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetAllForTreeGrid")]
        public virtual async Task<IActionResult> GetAllForTreeGrid([FromQuery] GetAssetTreeGridListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetAssetMobileList")]
        public virtual async Task<IActionResult> GetAssetMobileList([FromQuery] GetAssetMobileListQuery query)
        {
            var result = await _mediator.Send(query);
            return GetResult(result);
        }

        [HttpGet("GetRemoteConnectionList")]
        public virtual async Task<IActionResult> GetRemoteConnectionList([FromQuery] GetAssetRemoteConnectionsListQuery query)
        {
            var result = await _mediator.Send(query);
            return GetResult(result);
        }

        [HttpGet("GetAssetProtocolList")]
        public virtual async Task<IActionResult> GetAssetProtocolList([FromQuery] GetAssetProtocolListQuery q)
        {
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        /// <summary>
        /// The URL uses the route's word order, GetRelatedChildAssetIds, while the method is named
        /// GetChildRelatedAssetIds.
        /// </summary>
        [HttpGet("GetRelatedChildAssetIds")]
        public virtual async Task<IActionResult> GetChildRelatedAssetIds([FromQuery] GetRelatedChildAssetIdsListQuery q)
        {
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        [HttpGet("GetAssetIdsByInventoryNumbers")]
        public virtual async Task<IActionResult> GetAssetIdsByInventoryNumbers([FromQuery] GetAssetIdsByInventoryNumbersListQuery q)
        {
            var result = await _mediator.Send(q);
            return GetResult(result);
        }

        /// <summary>
        /// This action and the next two return ActionResult of a dictionary and hand back the
        /// mediator result as it is, skipping GetResult. ASP.NET Core converts the returned value
        /// implicitly into a result whose body is that value.
        /// </summary>
        [HttpGet("GetAssetIdsGroupedByUsedById")]
        public virtual async Task<ActionResult<Dictionary<Guid, List<Guid>>>> GetAssetIdsGroupedByUsedById([FromQuery] GetAssetIdsGroupedByUsedByIdQuery q)
        {
            var result = await _mediator.Send(q);
            return result;
        }

        [HttpGet("GetListAssetsRelatedByProtocolsToConfirmReceipt")]
        public virtual async Task<ActionResult<Dictionary<Guid, String>>> GetListAssetsRelatedByProtocolsToConfirmReceipt([FromQuery] GetListAssetsRelatedByProtocolsToConfirmReceiptQuery q)
        {
            var result = await _mediator.Send(q);
            return result;
        }

        [HttpGet("GetListAssetsRelatedByProtocolsToConfirmReturn")]
        public virtual async Task<ActionResult<Dictionary<Guid, String>>> GetListAssetsRelatedByProtocolsToConfirmReturn([FromQuery] GetListAssetsRelatedByProtocolsToConfirmReturnQuery q)
        {
            var result = await _mediator.Send(q);
            return result;
        }

        /// <summary>
        /// Unlike the GetResult actions, this action and GetAssetNameById always reply with status
        /// 200 and the raw result, whatever it holds. Neither is virtual, so a derived controller
        /// cannot override them. The method name matches its parameter's type name, which C#
        /// allows.
        /// </summary>
        [HttpGet("IsAssetAssignedToLicense")]
        public async Task<IActionResult> IsAssetAssignedToLicenseQuery([FromQuery] IsAssetAssignedToLicenseQuery q)
        {
            var result = await _mediator.Send(q);
            return StatusCode(200, result);
        }

        [HttpGet("GetAssetNameById")]
        public async Task<IActionResult> GetAssetNameById([FromQuery] GetAssetNameByIdQuery q)
        {
            var result = await _mediator.Send(q);
            return StatusCode(200, result);
        }

        /// <summary>
        /// Also not virtual, but unlike the two actions above it answers through GetResult like the
        /// other reads.
        /// </summary>
        [HttpGet("GetPathToRoot")]
        public async Task<IActionResult> GetPathToRoot([FromQuery] GetAssetPathToRootListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        /// <summary>
        /// The report query types live in Web.DTO.Reports.ReportData.Queries, which is not among
        /// the using directives. Each is therefore written with its namespace, which resolves under
        /// the enclosing Pelbefen namespace.
        /// </summary>
        [HttpGet("GetReportAssetDuplicate")]
        public virtual async Task<IActionResult> GetReportAssetDuplicate([FromQuery] Web.DTO.Reports.ReportData.Queries.GetReportAssetDuplicateDataQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetMTTFReportData")]
        public virtual async Task<IActionResult> GetMTTFReportData([FromQuery] Web.DTO.Reports.ReportData.Queries.GetReportMTTFDataQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetMTBFReportData")]
        public virtual async Task<IActionResult> GetMTBFReportData([FromQuery] Web.DTO.Reports.ReportData.Queries.GetReportMTBFDataQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetMTTRReportData")]
        public virtual async Task<IActionResult> GetMTTRReportData([FromQuery] Web.DTO.Reports.ReportData.Queries.GetReportMTTRDataQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        [HttpGet("GetCiCurrencyAttributeChangeData")]
        public virtual async Task<IActionResult> GetCiCurrencyAttributeChangeData([FromQuery] Web.DTO.Reports.ReportData.Queries.GetCiCurrencyAttributeChangeReportDataListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }

        /// <summary>
        /// Like the report reads, this last action binds its query from the query string and
        /// answers through GetResult.
        /// </summary>
        [HttpGet("GetUniqueCpuModels")]
        public virtual async Task<IActionResult> GetUniqueCpuModels([FromQuery] GetUniqueCpuModelListQuery command)
        {
            var result = await _mediator.Send(command);
            return GetResult(result);
        }
    }
}
