/*
 * Reads documents for lists, grids, protocols and mini blocks, and answers small lookup and
 * existence checks against the documents table. The list queries start from the entity repository,
 * drop removed documents, narrow by document type and access levels when given, and hand the query
 * on to a shared paging/result helper. GetAllAsync and GetAllForListAsync also build a
 * DataFilterBuilder: attribute handlers are added first, then the filter and sort providers, and
 * only then is BuildAndApply called with the grid request. The helper methods at the bottom supply
 * those providers, and the mini-block readers share one projection.
 */
using System.Linq.Expressions;
using AutoMapper;
using Kendo.Mvc;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.Document;
using Pelbefen.Web.DTO.Core.Document.Queries;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.DataFilters;
using Pelbefen.Domain.Specifications.ConfigurationItems;
using Pelbefen.Web.DTO.CMDB.Protocol;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class DocumentDAORepository : CRUDDAORepository<Domain.Entities.Core.Documents.Document, DocumentEF>
{
    #region Public Methods

    public async Task<DataAccessResult<Domain.Entities.Core.Documents.Document>> GetAllAsync(DataQuery dataQuery,
        Guid? documentTypeId = null,
        List<DocumentDataAccessLevel>? accessLevels = null)
    {
        // Attribute definitions of the document management module, passed to the filter builder so
        // grid filters and sorts on document attributes have a handler.
        var aList = await _context.AttributeDefinition.Where(x =>
            x.Module == (int)MHModule.DocumentManagement).ToListAsync();

        var q = GetEntityRepository().AsQueryable();

        // With-includes and custom data filters go on before the removed and type conditions; all
        // are Where/Include steps, so their order does not change the rows returned.
        q = ApplyWith(q, dataQuery);
        q = ApplyCustomFilters(q, dataQuery.GetDataFilters());

        q = q.Where(x => !x.RemovedDate.HasValue);

        if (documentTypeId.HasValue)
        {
            q = q.Where(x => x.DocumentTypeId == documentTypeId);
        }

        // A null list means no access restriction; an empty list is still turned into a
        // specification and applied.
        if (accessLevels != null)
        {
            var accessExpr =
                new DocumentAccessibleSpecification(accessLevels!)
                    .ToExpression();
            q = q.Where(accessExpr);
        }


        // The handlers must be registered before the providers below and before BuildAndApply,
        // which reads the DataSourceRequest of the query.
        var filterBuilder = new DataFilterBuilder<DocumentEF>()
            .AddHorizonAttribiutesFilterHandlers()
            .AddAttributesFilterAndSortHandlers(aList)
            ;

        ApplyDataSourceRequestFilter(filterBuilder);
        ApplyDataSourceRequestSort(filterBuilder);
        ApplyHorizonFilter(filterBuilder);
        filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);

        // The narrowed query and the same data query go to the base implementation, which builds
        // the result from them.
        return await base.GetAllAsync(q, dataQuery);
    }

    public async Task<DataAccessResult<Domain.Entities.Core.Documents.Document>> GetAllAsNoTrackingAsync(
        DataQuery dataQuery)
    {
        var query = GetEntityRepository();

        // Only Id, Name and Number are projected, without change tracking, for light pick lists.
        var list = await query
            .Where(x => !x.RemovedDate.HasValue)
            .AsNoTracking()
            .Select(x => new Domain.Entities.Core.Documents.Document
            {
                Id = x.Id,
                Name = x.Name,
                Number = x.Number
            })
            .ToListAsync();

        var _result = new DataAccessResult<Domain.Entities.Core.Documents.Document>(list);
        _result.SetTotalCount(await query.CountAsync());

        return _result;
    }

    public async Task<DataAccessResult<DocumentListInlineDto>> GetAllForListAsync(DataQuery dataQuery,
        Guid? documetTypeId)
    {
        // Unlike GetAllAsync, the attribute handlers here come from every attribute that is used
        // on a form, whatever its module.
        var aList = await _context.FormAttribute.Select((c) => c.Attribute).ToListAsync();

        var query = GetEntityRepository().AsQueryable();

        query = ApplyWith(query, dataQuery);
        query = ApplyCustomFilters(query, dataQuery.GetDataFilters());
        query = query.Where(x => !x.RemovedDate.HasValue);

        var filterBuilder = new DataFilterBuilder<DocumentEF>()
            .AddHorizonAttribiutesFilterHandlers()
            .AddAttributesFilterAndSortHandlers(aList);

        ApplyDataSourceRequestFilter(filterBuilder);
        ApplyDataSourceRequestSort(filterBuilder);
        ApplyHorizonFilter(filterBuilder);
        filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);

        if (documetTypeId.HasValue)
        {
            query = query.Where(x => x.DocumentTypeId == documetTypeId);
        }

        // The page rows come from the data query applied in full.
        var q = query.ApplyDataQuery(dataQuery);

        var list = await q.Select(x => new DocumentListInlineDto
        {
            Id = x.Id,
            Number = x.Number,
            DocumentTypeName = x.DocumentType.Name,
            Name = x.Name
        }).ToListAsync();

        var _result = new DataAccessResult<DocumentListInlineDto>(list);

        // The total is counted on query with only the request's sorts, filters and includes, not
        // on q, so whatever else ApplyDataQuery adds does not shrink the count.
        _result.SetTotalCount(await query.ApplySorts(dataQuery.DataSourceRequest?.Sorts)
            .ApplyFilter(dataQuery.DataSourceRequest?.Filters).ApplyIncludes(dataQuery.With).CountAsync());

        return _result;
    }

    /// <summary>
    /// Protocol rows of the given documents that are not removed; their attribute values are
    /// filled by the protocol builder.
    /// </summary>
    public async Task<List<DocumentProtocolDto>> GetForProtocolAsync(List<Guid> documentIds)
    {
        // An empty id list matches no rows and yields an empty list.
        return await _context.Document.AsNoTracking()
            .Where(x => x.RemovedDate == null && documentIds.Contains(x.Id))
            .Select(x => new DocumentProtocolDto
            {
                Id = x.Id,
                Number = x.Number,
                Name = x.Name,
                Description = x.Description,
                DateOfWriting = x.DateOfWriting,
                ReceivedDate = x.ReceivedDate,
                PostedDate = x.PostedDate,
                DocumentTypeName = x.DocumentType.Name,
                SenderName = x.SenderId != null ? x.Sender.FirstName + " " + x.Sender.LastName : null,
                RecipientName = x.RecipientId != null ? x.Recipient.FirstName + " " + x.Recipient.LastName : null,
                SenderOrganizationName = x.SenderOrganizationId != null ? x.SenderOrganization.Name : null,
                RecipientOrganizationName = x.RecipientOrganizationId != null ? x.RecipientOrganization.Name : null,
                ValidFrom = x.ValidFrom,
                ValidTo = x.ValidTo,
                ValidTo2 = x.ValidTo2,
                ValidTo3 = x.ValidTo3,
                ValidTo4 = x.ValidTo4,
            })
            .ToListAsync();
    }

    /// <summary>
    /// Returns null both when no document has the id and when its phone number is null; removed
    /// documents are not excluded.
    /// </summary>
    public async Task<string?> GetDocumentPhoneNumber(Guid documentId)
    {
        var q = GetEntityRepository();

        return await q.Where(x => x.Id == documentId).Select(x => x.PhoneNumber).FirstOrDefaultAsync();
    }

    public async Task<string?> GetDocumentDepartment(Guid documentId)
    {
        var q = GetEntityRepository();

        return await q.Where(x => x.Id == documentId).Select(x => x.Department).FirstOrDefaultAsync();
    }

    /// <summary>
    /// FirstAsync throws when no document has the id; when Number is null a second query reads the
    /// Name.
    /// </summary>
    public async Task<string> GetDocumentNumberOrName(Guid documentId)
    {
        var r = _context.Document;

        var number = await r.Where(x => x.Id == documentId).Select(x => x.Number).FirstAsync();

        return number ?? await r.Where(x => x.Id == documentId).Select(x => x.Name).FirstAsync();
    }

    public Task<bool> ExistsDocument(Guid id)
    {
        return _context.Document.AnyAsync(x => !x.RemovedDate.HasValue && x.Id == id);
    }

    /// <summary>
    /// The document's own id is excluded, so passing the id of the document being saved keeps its
    /// current name from counting as a duplicate; only live documents are compared.
    /// </summary>
    public Task<bool> ExistsDocumentName(Guid id, string name)
    {
        return _context.Document.AnyAsync(x => !x.RemovedDate.HasValue && x.Id != id && x.Name == name);
    }

    /// <summary>
    /// Same rule as the name check, applied to the description.
    /// </summary>
    public Task<bool> ExistsDocumentDescription(Guid id, string descrioption)
    {
        return _context.Document.AnyAsync(x => !x.RemovedDate.HasValue && x.Id != id && x.Description == descrioption);
    }

    /// <summary>
    /// True when another live document already holds this exact string value for the attribute
    /// definition; values on the given document itself are ignored.
    /// </summary>
    public async Task<bool> ExistsAttribute(Guid documentId, Guid attributeId, string value)
    {
        return await _context.DocumentAttributeValues.AnyAsync(x =>
            x.ParentId != documentId && !x.Parent.RemovedDate.HasValue && x.DefinitionId == attributeId &&
            x.StringValue == value);
    }

    /// <summary>
    /// Runs the given query and returns only the ids, in the query's order.
    /// </summary>
    public async Task<List<Guid>> GetAllIdsAsync(IQueryable<DocumentEF> q)
    {
        return await q.Select(x => x.Id).ToListAsync();
    }

    #endregion


    public async Task<Guid?> GetDocumentTypeIdByDocumentId(Guid id)
    {
        // FirstOrDefaultAsync gives the default value when no document matches, and that default
        // is mapped to null.
        var documentTypeId = await _context.Document.Where(x => x.Id == id).Select(x => x.DocumentTypeId).FirstOrDefaultAsync();

        return documentTypeId != default ? documentTypeId : null;
    }

    public async Task<Guid?> GetDocumentStatusIdByDocumentId(Guid id)
    {
        // Both a missing document and a stored empty Guid come back as null.
        var documentStatusId = await _context.Document.Where(x => x.Id == id).Select(x => x.DocumentStatusId).FirstOrDefaultAsync();

        return documentStatusId != Guid.Empty ? documentStatusId : null;
    }

    #region Helper Methods

    /// <summary>
    /// Registers a provider that turns each request filter descriptor into an expression over
    /// DocumentEF.
    /// </summary>
    private void ApplyDataSourceRequestFilter(DataFilterBuilder<DocumentEF> filterBuilder)
    {
        filterBuilder.AddFilterProvider(new DataFilterBuilder<DocumentEF>.FilterExpressionProvider(
            filter =>
            {
                return filter.GetFilterExpression<DocumentEF>();
            }));
    }

    /// <summary>
    /// Registers a provider that turns each request sort descriptor into a sort expression over
    /// DocumentEF.
    /// </summary>
    private void ApplyDataSourceRequestSort(DataFilterBuilder<DocumentEF> filterBuilder)
    {
        filterBuilder.AddSortProvider(new DataFilterBuilder<DocumentEF>.SortExpressionProvider(sort =>
            sort.GetSortExpression<DocumentEF>()));
    }

    private void ApplyHorizonFilter(DataFilterBuilder<DocumentEF> filterBuilder)
    {
        filterBuilder.AddFilterProvider(new DataFilterBuilder<DocumentEF>.FilterExpressionProvider(filter =>
        {
            // The builder hands each simple descriptor over on its own.
            var filters = new[] { filter };

            // Wrapping the single descriptor in an array lets the collection overload combine it
            // with And; with one element the result is that filter alone.
            return filters.GetFilterExpression<DocumentEF>(PredicateOperator.And);
        }));
    }

    #endregion

    /// <summary>
    /// Mini blocks of the live documents related to the issue.
    /// </summary>
    public Task<List<DocumentMiniBlockDto>> GetDocumentMiniBlockDataListAssociatedWithIssue(Guid id)
        => GetDocumentMiniBlocksAsync(_context.Document.Where(x => x.IssueRelation.Any(r => r.IssueId == id)));

    /// <summary>
    /// Mini blocks of the live documents related to the person, as sender, recipient or through
    /// a document relation.
    /// </summary>
    public Task<List<DocumentMiniBlockDto>> GetDocumentMiniBlockDataListAssociatedWithPerson(Guid id)
        => GetDocumentMiniBlocksAsync(_context.Document.Where(x => x.SenderId == id || x.RecipientId == id || x.DocumentRelationDocument.Any(r => r.PersonId == id)));

    /// <summary>
    /// Mini blocks of the live documents related to the asset.
    /// </summary>
    public Task<List<DocumentMiniBlockDto>> GetDocumentMiniBlockDataListAssociatedWithAsset(Guid id)
        => GetDocumentMiniBlocksAsync(_context.Document.Where(x => x.AssetRelation.Any(r => r.AssetId == id)));

    /// <summary>
    /// Removed documents are dropped here, so callers pass only their relation condition.
    /// </summary>
    private async Task<List<DocumentMiniBlockDto>> GetDocumentMiniBlocksAsync(IQueryable<DocumentEF> documents)
    {
        var items = await documents
            .Where(x => !x.RemovedDate.HasValue)
            .OrderByDescending(x => x.DateOfWriting ?? x.CreatedDate)
            .Select(x => new DocumentMiniBlockDto
            {
                Id = x.Id,
                DocumentKind = DocumentKind.Document,
                Name = x.Name,
                Number = x.Number,
                DateOfWriting = x.DateOfWriting,
                ReceivedDate = x.ReceivedDate,
                PostedDate = x.PostedDate,
                SenderOrganizationName = x.SenderOrganization != null ? x.SenderOrganization.Name : null,
                RecipientOrganizationName = x.RecipientOrganization != null ? x.RecipientOrganization.Name : null,
                ValidTo = x.ValidTo,
                ValidTo2 = x.ValidTo2,
                ValidTo3 = x.ValidTo3,
                ValidTo4 = x.ValidTo4,
                InValid = x.InValid,
            })
            .ToListAsync();

        return items;
    }

    /// <summary>
    /// The document grid: live documents (of one type when given), narrowed by the access levels,
    /// as grid rows with the grid request of the query applied.
    /// </summary>
    public async Task<DataAccessResult<DocumentGridInlineDto>> GetAllForGridAsync(GetDocumentGridInlineListQuery dataQuery,
         Guid? documetTypeId,
         List<DocumentDataAccessLevel>? accessLevels = null)
    {
        // Removed documents are dropped before the custom filters, type and access conditions are
        // added.
        IQueryable<DocumentEF> query = GetEntityRepository().Where(x => !x.RemovedDate.HasValue);
        query = ApplyCustomFilters(query, dataQuery.GetDataFilters());

        if (documetTypeId.HasValue)
        {
            query = query.Where(x => x.DocumentTypeId == documetTypeId);
        }
        if (accessLevels != null)
        {
            // As in GetAllAsync, null access levels skip the restriction entirely.
            query = query.Where(new DocumentAccessibleSpecification(accessLevels).ToExpression());
        }
        // The projection is only composed here; nothing runs until the paging helper executes it.
        var rows = query.AsNoTracking().Select(x => new DocumentGridInlineDto
        {
            Id = x.Id,
            Name = x.Name,
            Description = x.Description,
            Subject = x.Subject,
            Number = x.Number,
            AutoNumber = x.AutoNumber,
            PositionNumber = x.PositionNumber,
            SubPositionNumber = x.SubPositionNumber,
            NetValue = x.NetValue,
            GrossValue = x.GrossValue,
            SenderName = x.Sender != null ? (x.Sender.DisplayName ?? x.Sender.FirstName + " " + x.Sender.LastName) : null,
            RecipientName = x.Recipient != null ? (x.Recipient.DisplayName ?? x.Recipient.FirstName + " " + x.Recipient.LastName) : null,
            SenderOrganizationName = x.SenderOrganization != null ? x.SenderOrganization.Name : null,
            RecipientOrganizationName = x.RecipientOrganization != null ? x.RecipientOrganization.Name : null,
            PostedDate = x.PostedDate,
            DateOfWriting = x.DateOfWriting,
            CreatedDate = x.CreatedDate,
            CreatedById = x.CreatedByUserId,
            CreatedByFullName = x.CreatedBy,
            ReceivedDate = x.ReceivedDate,
            DocumentTypeId = x.DocumentTypeId,
            Department = x.Department,
            DocumentStatusId = x.DocumentStatusId,
            ValidFrom = x.ValidFrom,
            ValidTo = x.ValidTo,
            ValidTo2 = x.ValidTo2,
            ValidTo3 = x.ValidTo3,
            ValidTo4 = x.ValidTo4,
            InValid = x.InValid,
            PlaceOfSignature = x.PlaceOfSignature,
            Barcode = x.Barcode,
            ReferenceNumber = x.ReferenceNumber,
            LocationStructureName = x.LocationStructure != null ? x.LocationStructure.Name : null,
            OrganizationalStructureName = x.OrganizationalStructure != null ? x.OrganizationalStructure.Name : null,
            PhoneNumber = x.PhoneNumber,
            Color = x.Color
        });

        // The grid request of the query is applied to the projected rows, so its filters and sorts
        // work on DocumentGridInlineDto fields.
        return await GetAllAsync(rows, dataQuery);
    }
}
