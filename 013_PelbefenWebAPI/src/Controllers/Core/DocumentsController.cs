/*
 * Routes document operations at api/core/documents. NewCRUDController handles plain document CRUD,
 * and this class adds linking to other records, report data and several list shapes. Each added
 * action only binds or builds a MediatR request, sends it and wraps the reply with a base helper:
 * CreateResult for assign and add, DeleteResult for remove, GetResult for reads. Assign actions
 * take a JSON body, remove actions take two Guids from the route, and reads take query-string
 * parameters.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.API.Controllers.Common;
using Pelbefen.Web.DTO.Core.Document.Commands;
using Pelbefen.Web.DTO.Core.Document.Queries;
using Pelbefen.Web.DTO.Core.DocumentRelation.Commands;
using Pelbefen.Web.DTO.Reports.ReportData.Queries;
using Pelbefen.Web.DTO.Reports.ReportData.Queries.Documents;

namespace Pelbefen.Web.API.Controllers.Core;

[Route("api/core/documents")]
[Authorize]
[ApiController]
public class DocumentsController(DAOContext context, IMediator mediator, IMapper mapper)
    : NewCRUDController<GetDocumentListQuery, GetDocumentQuery, CreateDocumentCommand, UpdateDocumentCommand,
        RemoveDocumentCommand>(context, mediator, mapper)
{
    [HttpPost("AssignDocuments")]
    public virtual async Task<IActionResult> Create([FromBody] AssignDocumentsToDocumentCommand command)
    {
        // The six POST actions all share the name Create and differ only by parameter type.
        // ASP.NET Core tells them apart by their distinct route templates, so the URL, not the
        // method name, is what clients depend on.
        var result = await _mediator.Send(command);
        return CreateResult(result);
    }

    [HttpPost("AssignOrganizations")]
    public virtual async Task<IActionResult> Create([FromBody] AssignOrganizationsToDocumentCommand command)
    {
        var result = await _mediator.Send(command);
        return CreateResult(result);
    }

    [HttpPost("AssignPersons")]
    public virtual async Task<IActionResult> Create([FromBody] AssignPersonsToDocumentCommand command)
    {
        var result = await _mediator.Send(command);
        return CreateResult(result);
    }

    [HttpPost("AssignFileAttachments")]
    public virtual async Task<IActionResult> Create([FromBody] AssignAttachmentsToDocumentCommand command)
    {
        var result = await _mediator.Send(command);
        return CreateResult(result);
    }
    
    [HttpPost("AssignCostCenters")]
    public virtual async Task<IActionResult> Create([FromBody] AssignCostCentersToDocumentCommand command)
    {
        var result = await _mediator.Send(command);
        return CreateResult(result);
    }

    [HttpPost("AddManyOperats")]
    public virtual async Task<IActionResult> Create([FromBody] AddManyOperatsCommand command)
    {
        // Like the assign actions, this reply goes through CreateResult, so callers get the same
        // response shaping for adding many operats as for linking records.
        var result = await _mediator.Send(command);
        return CreateResult(result);
    }

    [HttpDelete("RemoveDocumentAssignment/{parentDocumentId}/{documentId}")]
    public virtual async Task<IActionResult> RemoveDocumentAssignment(Guid parentDocumentId, Guid documentId)
    {
        // Here the parent id comes first in the URL, while the other remove routes put documentId
        // first. Route values bind by name, so DELETE .../RemoveDocumentAssignment/A/B sets
        // ParentDocumentId to A and DocumentId to B.
        var command = new RemoveAssignmentDocumentToDocumentCommand()
        {
            DocumentId = documentId, ParentDocumentId = parentDocumentId
        };
        var result = await _mediator.Send(command);
        return DeleteResult(result);
    }

    [HttpDelete("RemoveOrganizationAssignment/{documentId}/{organizationId}")]
    public virtual async Task<IActionResult> RemoveOrganizationAssignment(Guid documentId, Guid organizationId)
    {
        // Each remove action copies its two route Guids into a new command. A segment that does
        // not parse as a Guid becomes a model-state error, which ApiController answers with 400
        // before this body runs.
        var command = new RemoveAssignmentOrganizationToDocumentCommand()
        {
            DocumentId = documentId, OrganizationId = organizationId
        };
        var result = await _mediator.Send(command);
        return DeleteResult(result);
    }

    [HttpDelete("RemovePersonAssignment/{documentId}/{personId}")]
    public virtual async Task<IActionResult> RemovePersonAssignment(Guid documentId, Guid personId)
    {
        var command = new RemoveAssignmentPersonToDocumentCommand()
        {
            DocumentId = documentId, PersonId = personId
        };
        // Guid is a value type, so a missing segment is not bound as null: the route template
        // simply fails to match.
        var result = await _mediator.Send(command);
        return DeleteResult(result);
    }

    [HttpDelete("RemoveFileAttachmentAssignment/{documentId}/{fileAttachmentId}")]
    public virtual async Task<IActionResult> RemoveFileAttachmentAssignment(Guid documentId,
        Guid fileAttachmentId)
    {
        var command = new RemoveAssignmentAttachmentToDocumentCommand()
        {
            DocumentId = documentId, FileAttachmentId = fileAttachmentId
        };
        var result = await _mediator.Send(command);
        return DeleteResult(result);
    }

    [HttpDelete("RemoveCostCenterAssignment/{documentId}/{costCenterId}")]
    public virtual async Task<IActionResult> RemoveCostCenterAssignment(Guid documentId,
        Guid costCenterId)
    {
        var command = new RemoveAssignmentCostCenterToDocumentCommand()
        {
            DocumentId = documentId, CostCenterId = costCenterId
        };
        var result = await _mediator.Send(command);
        return DeleteResult(result);
    }

    [HttpGet("GetReportData")]
    public virtual async Task<IActionResult> GetIssueReportData([FromQuery] GetDocumentReportDataListQuery command)
    {
        // Reached at GetReportData even though the method is named GetIssueReportData. The report
        // list query's filters are read from the query string.
        var result = await _mediator.Send(command);
        return GetResult(result);
    }

    [HttpGet("GetDocumentLanveNoSummaryData")]
    public virtual async Task<IActionResult> GetDocumentLanveNoSummaryData(
        [FromQuery] GetDocumentLanveNoSummaryReportDataListQuery q)
    {
        // The summary report query is sent as bound; any filtering or grouping happens in its
        // handler.
        var result = await _mediator.Send(q);
        return GetResult(result);
    }

    [HttpGet("GetAllForList")]
    public virtual async Task<IActionResult> GetAllForList(
        [FromQuery] GetDocumentListInlineListQuery command)
    {
        // GetAllForList and GetAllForGrid send different inline list query types. This lets the
        // list and grid result shapes be changed independently of each other.
        var result = await _mediator.Send(command);
        return GetResult(result);
    }

    [HttpGet("GetAllForGrid")]
    public virtual async Task<IActionResult> GetAllForGrid(
        [FromQuery] GetDocumentGridInlineListQuery command)
    {
        var result = await _mediator.Send(command);
        return GetResult(result);
    }

    [HttpGet("GetAllForProtocol")]
    public virtual async Task<IActionResult> GetAllForProtocol(
        [FromQuery] GetDocumentProtocolListQuery command)
    {
        // The protocol list query has its own handler, separate from the list and grid queries
        // above.
        var result = await _mediator.Send(command);
        return GetResult(result);
    }
    
    [HttpGet("GetDocumentAttributeWidget")]
    public virtual async Task<IActionResult> GetIssueAttributeWidget([FromQuery] GetDocumentAttributeWidgetQuery command)
    {
        // Reached at GetDocumentAttributeWidget even though the method is named
        // GetIssueAttributeWidget.
        var result = await _mediator.Send(command);
        return GetResult(result);
    }
    
    [HttpGet("GetDocumentMiniBlockDataList")]
    public virtual async Task<IActionResult> GetDocumentMiniBlockDataList(
       [FromQuery] GetDocumentMiniBlockDataListQuery q)
    {
        // Like every read here, the reply passes through GetResult, so how a result maps to an
        // HTTP status is decided in the base class, not in each action.
        var result = await _mediator.Send(q);
        return GetResult(result);
    }
}
