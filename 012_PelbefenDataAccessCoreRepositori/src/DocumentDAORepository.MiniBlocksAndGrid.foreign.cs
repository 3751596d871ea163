/*
 * Reads documents for several views. These are a domain list driven by one data filter, mini-block
 * lists of documents associated with an issue, a person or an asset, the inline document grid, and
 * a protocol view for a set of ids. The mini-block methods share one pattern: resolve status ids,
 * build a candidate document query, left-join assignment, department, company and person rows,
 * count linked issue documents once, and then shape DTOs in memory. The grid method filters on the
 * server, projects with in-memory subqueries, maps each row through AutoMapper and enriches its
 * relationships one link at a time. Documents with a RemovedDate are excluded throughout.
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
using Pelbefen.Shared.DataFilters;
using Pelbefen.Domain.Specifications.ConfigurationItems;
using Pelbefen.Web.DTO.CMDB.Protocol;

namespace Pelbefen.DataAccess.Core.Repositories;
public partial class DocumentDAORepository : CRUDDAORepository<Domain.Entities.Core.Documents.Document, DocumentEF>
{

    /// <summary>
    /// Documents with a RemovedDate are dropped first. The data filter is then applied through
    /// ApplyCustomFilters, and the base GetAllAsync receives the narrowed query together with
    /// dataQuery.
    /// </summary>
    public async Task<DataAccessResult<Domain.Entities.Core.Documents.Document>> GetAllForDataFiltersAsync(DataQuery dataQuery,
        DocumentTypeDataFilter dataFilter)
    {
        var q = GetEntityRepository();
        var moduleId = (int)AttributeDefinitionModuleEnum.DocumentModule;
        var bussinesObjectId = (int)ObjectTypeEnum.Entitlement;

        q = q.Where(x => !x.RemovedDate.HasValue);

        var aList = await _context.AttributeDefinition.Where(x =>
            x.Module == moduleId && x.BusinessObject == bussinesObjectId).ToListAsync();

        // The filter is resolved against the document-module attributes that belong to the
        // Entitlement business object only.
        q = ApplyCustomFilters(q, new List<DataFilter> { dataFilter }, aList);

        return await base.GetAllAsync(q, dataQuery);
    }

    /// <summary>
    /// Lists documents associated with the issue document id. Which documents qualify, and what
    /// DocumentLinksCount counts, depend on whether that document is in the Closed status.
    /// </summary>
    public async Task<List<DocumentMiniBlockDto>> GetDocumentMiniBlockDataListAssociatedWithIssue(Guid id)
    {
        // These lookups assume both status rows exist. A missing Phase2 or Closed status throws a
        // NullReferenceException instead of returning an empty list.
        var phase2StatusId = (await _context._DocumentStatus.FirstOrDefaultAsync(x => x.LocalizationCode == DocumentStatusEnum.Phase2.ToLocalizationCode()))!.Id;
        var closedStatusId = (await _context._DocumentStatus.FirstOrDefaultAsync(x => x.LocalizationCode == DocumentStatusEnum.Closed.ToLocalizationCode()))!.Id;

        // Only a document without a RemovedDate is accepted as the starting point.
        var issueToIssue = await _context.Document
            .Where(x => !x.RemovedDate.HasValue && x.Id == id).FirstOrDefaultAsync();

        // The document's status decides the search. An open document lists Phase2 documents that
        // link to it directly by association. A closed document lists closed documents that reach
        // it through one intermediate linked document. If id matches no live document,
        // issueToIssue is null and this line throws.
        var assetEntitlements = issueToIssue!.DocumentStatusId != closedStatusId ?
            _context.Document.Where(x => x.DocumentsLinkedDocuments.Any(u => u.DocumentId == id && u.LinkType.Type == RelationshipLinkTypeEnum.Association && u.ReferenceType.Type == ReferenceTypeEnum.Direct) &&
                                         (x.DocumentStatusId == phase2StatusId) && !x.RemovedDate.HasValue)
                    :
            _context.Document.Where(x => x.DocumentStatusId == closedStatusId && x.RemovedDate == null &&
                                         x.DocumentsLinkedDocuments.Any(u => u.Document!.DocumentsLinkedDocuments.Any(u => u.DocumentId == id && u.LinkType.Type == RelationshipLinkTypeEnum.Association && u.ReferenceType.Type == ReferenceTypeEnum.Direct)));

        // The left join on assignments produces one output row per assignment, so a document with
        // several assignments appears several times in the result.
        var query = from e in assetEntitlements
            join r in _context.DocumentRequestMetaDataAssignment on e.Id equals r.DocumentId into er
            from lastAssignmentRole in er.DefaultIfEmpty()

            join d in _context.Department on lastAssignmentRole!.DepartmentId equals d.Id into dls
            from departmetNameRole in dls.DefaultIfEmpty()

            join c in _context.Company on e.CompanyId equals c.Id into cg
            from companyName in cg.DefaultIfEmpty()

            join d in _context.Department on e.DepartmentId equals d.Id into ds
            from departmentName in ds.DefaultIfEmpty()

            join p in _context.People on e.PersonId equals p.Id into ep
            from person in ep.DefaultIfEmpty()

            select new 
            {
                // Every join uses DefaultIfEmpty, so a missing assignment, department, company or
                // person gives null instead of dropping the document. CompanyId and CompanyName
                // switch source on PhoneNumber: with no phone number they come from the document's
                // person, otherwise from the joined company. ExecutorRole falls back to Author
                // when the document has no assignment.
                Id = e.Id,
                Number = e.Number,
                Name = e.Name,
                DocumentType = e.DocumentType,
                EmailAddress = e.EmailAddress,
                LastAssignmentRoleDepartmentName = departmetNameRole != null ? departmetNameRole.Name : null,
                Company = e.Company,
                Department = departmentName,
                Person = person,
                DocumentTypeId = e.DocumentTypeId,
                DocumentStatus = e.DocumentStatus,
                DocumentStatusId = e.DocumentStatusId,
                Description = e.Description,
                TimeStamp = e.TimeStamp,
                PhoneNumber = e.PhoneNumber,
                CompanyId = e.PhoneNumber == null ? person!.CompanyId : companyName!.Id,
                CompanyName = e.PhoneNumber == null ? person!.Company!.Name : companyName!.Name,
                PersonId = e.PersonId,
                ExecutorRole = lastAssignmentRole != null ? lastAssignmentRole!.ExecutorRole : DocumentDepartamentRoleEnum.Author
            };

        // linksToIssues is a single count for the whole call and is copied onto every returned
        // item as DocumentLinksCount.
        var linksToIssues = issueToIssue!.DocumentStatusId == closedStatusId ? await _context.Document.Where(x =>
                !x.RemovedDate.HasValue && x.DocumentType!.Module == DocumentTypeModuleEnum.Issue &&
                x.DocumentsLinkedDocuments.Any(u =>
                    u.Document!.DocumentsLinkedDocuments.Any(u =>
                        u.DocumentId == id && u.LinkType.Type == RelationshipLinkTypeEnum.Association &&
                        u.ReferenceType.Type == ReferenceTypeEnum.Indirect &&
                        u.Document.DocumentStatus!.LocalizationCode ==
                        DocumentStatusEnum.Closed.ToLocalizationCode()))).CountAsync()
            : await _context.Document.Where(x =>
                !x.RemovedDate.HasValue && x.DocumentType!.Module == DocumentTypeModuleEnum.Issue &&
                x.DocumentsLinkedDocuments.Any(u =>
                    u.DocumentId == id && u.LinkType.Type == RelationshipLinkTypeEnum.Association &&
                    u.ReferenceType.Type == ReferenceTypeEnum.Indirect &&
                    u.Document.DocumentStatus!.LocalizationCode ==
                    DocumentStatusEnum.Closed.ToLocalizationCode())).CountAsync();
        
        // The candidate query with all its joins runs only here, after the count, as a single SQL
        // statement.
        var queryFuture = await query.ToListAsync();
        
        // ExecutorEmail takes the assignment department name whenever one was joined and the
        // document e-mail only otherwise. A row with department name "Sales" therefore gets
        // "Sales" as its e-mail. ExecutorDepartmentName prefers the same name over the document's
        // own department, and AssetId carries the document's own id.
        var documentAssociated = queryFuture.Select(x => new DocumentMiniBlockDto
        {
            Id = x.Id,
            Number = x.Number,
            Name = x.Name,
            DocumentTypeName = x.DocumentType!.Name,
            ExecutorEmail = x.LastAssignmentRoleDepartmentName! ?? x.EmailAddress,
            ExecutorPhone = x.PhoneNumber,
            ExecutorCompanyId = x.CompanyId,
            ExecutorCompanyName = x.CompanyName,
            ExecutorDepartmentName = x.LastAssignmentRoleDepartmentName ?? x.Department?.Name,
            ExecutorPersonId = x.PersonId,
            ExecutorPersonName = x.Person!.FirstName + " " + x.Person.LastName,
            AssetId = x.Id,
            DocumentTypeId = x.DocumentTypeId,
            DocumentStatusLocalizationCode = x.DocumentStatus!.LocalizationCode,
            DocumentStatusName = x.DocumentStatus!.Name,
            DocumentStatusId = x.DocumentStatusId,
            Description = x.Description,
            TimeStamp = x.TimeStamp,
            DocumentLinksCount = linksToIssues,
            ExecutorRole = x.ExecutorRole
        }).ToList();

        return documentAssociated;
    }

    /// <summary>
    /// Lists Phase2 documents tied to a person. Unlike the issue variant, the Closed status is not
    /// looked up, and the person's asset ids are loaded into a list first so that EF can use them
    /// as values in the Contains test.
    /// </summary>
    public async Task<List<DocumentMiniBlockDto>> GetDocumentMiniBlockDataListAssociatedWithPerson(Guid id)
    {
        var phase2StatusId = (await _context._DocumentStatus.FirstOrDefaultAsync(x => x.LocalizationCode == DocumentStatusEnum.Phase2.ToLocalizationCode()))!.Id;
        // currentPerson is used only for its Id, which equals id whenever the person is found.
        var currentPerson = await _context.People.FirstOrDefaultAsync(x => x.Id == id);
        // A null currentPerson throws here, so the id must refer to an existing person.
        var personAssetIds = await _context.Person2Asset.Where(x => x.PersonId == currentPerson!.Id).Select(x => x.AssetId).ToListAsync();
        // A Phase2 document qualifies if it links to the person directly or indirectly, or if it
        // has a self-referencing link whose asset belongs to the person. u.AssetId!.Value in the
        // second clause is translated to SQL, so null asset ids simply fail to match.
        var assetEntitlements = _context.Document.Where(x =>
            (x.DocumentStatusId == phase2StatusId) && !x.RemovedDate.HasValue &&
            (x.DocumentsLinkedDocuments.Any(u =>
                 u.PersonId == id && u.LinkType.Type == RelationshipLinkTypeEnum.Association &&
                 (u.ReferenceType.Type == ReferenceTypeEnum.Direct || u.ReferenceType.Type == ReferenceTypeEnum.Indirect)) ||
             x.DocumentsLinkedDocuments.Any(u => personAssetIds.Contains(u.AssetId!.Value) && u.DocumentId == x.Id)));

        // The joins and projection mirror the issue variant, including the left join on
        // assignments that can repeat a document.
        var query = from e in assetEntitlements
                    join r in _context.DocumentRequestMetaDataAssignment on e.Id equals r.DocumentId into er
                    from lastAssignmentRole in er.DefaultIfEmpty()

                    join d in _context.Department on lastAssignmentRole!.DepartmentId equals d.Id into dls
                    from departmetNameRole in dls.DefaultIfEmpty()

                    join c in _context.Company on e.CompanyId equals c.Id into cg
                    from companyName in cg.DefaultIfEmpty()

                    join d in _context.Department on e.DepartmentId equals d.Id into ds
                    from departmentName in ds.DefaultIfEmpty()

                    join p in _context.People on e.PersonId equals p.Id into ep
                    from person in ep.DefaultIfEmpty()

                    select new 
                    {
                        Id = e.Id,
                        Number = e.Number,
                        Name = e.Name,
                        DocumentType = e.DocumentType,
                        EmailAddress = e.EmailAddress,
                        LastAssignmentRoleDepartmentName = departmetNameRole != null ? departmetNameRole.Name : null,
                        Company = e.Company,
                        Department = departmentName,
                        Person = person,
                        DocumentTypeId = e.DocumentTypeId,
                        DocumentStatus = e.DocumentStatus,
                        DocumentStatusId = e.DocumentStatusId,
                        Description = e.Description,
                        TimeStamp = e.TimeStamp,
                        PhoneNumber = e.PhoneNumber,
                        CompanyId = e.PhoneNumber == null ? person!.CompanyId : companyName!.Id,
                        CompanyName = e.PhoneNumber == null ? person!.Company!.Name : companyName!.Name,
                        PersonId = e.PersonId,
                        ExecutorRole = lastAssignmentRole != null ? lastAssignmentRole.ExecutorRole : DocumentDepartamentRoleEnum.Author
                    };

        // The count covers live Issue-type documents. Both branches test for a link with
        // u.DocumentId equal to id, a Direct association and a linked document in Phase2. The
        // first branch looks for that link one step further, through a linked document's own
        // links.
        var linksToIssues = await _context.Document.Where(x =>
                !x.RemovedDate.HasValue && x.DocumentType!.Module == DocumentTypeModuleEnum.Issue &&
                (x.DocumentsLinkedDocuments.Any(u =>
                        u.Document!.DocumentsLinkedDocuments.Any(u =>
                            u.DocumentId == id && u.LinkType.Type == RelationshipLinkTypeEnum.Association &&
                            u.ReferenceType.Type == ReferenceTypeEnum.Direct &&
                            u.Document.DocumentStatus!.LocalizationCode ==
                            DocumentStatusEnum.Phase2.ToLocalizationCode()))
                    || x.DocumentsLinkedDocuments.Any(u =>
                        u.DocumentId == id &&
                        u.LinkType.Type == RelationshipLinkTypeEnum.Association &&
                        u.ReferenceType.Type == ReferenceTypeEnum.Direct &&
                        u.Document.DocumentStatus!.LocalizationCode == DocumentStatusEnum.Phase2.ToLocalizationCode()))).CountAsync();

        var queryFuture = await query.ToListAsync();
        
        // The shaping matches the issue variant field for field, including the single
        // DocumentLinksCount shared by all rows.
        var documentAssociated = queryFuture.Select(x => new DocumentMiniBlockDto
        {
            Id = x.Id,
            Number = x.Number,
            Name = x.Name,
            DocumentTypeName = x.DocumentType!.Name,
            ExecutorEmail = x.LastAssignmentRoleDepartmentName! ?? x.EmailAddress,
            ExecutorPhone = x.PhoneNumber,
            ExecutorCompanyId = x.CompanyId,
            ExecutorCompanyName = x.CompanyName,
            ExecutorDepartmentName = x.LastAssignmentRoleDepartmentName ?? x.Department?.Name,
            ExecutorPersonId = x.PersonId,
            ExecutorPersonName = x.Person!.FirstName + " " + x.Person.LastName,
            AssetId = x.Id,
            DocumentTypeId = x.DocumentTypeId,
            DocumentStatusLocalizationCode = x.DocumentStatus!.LocalizationCode,
            DocumentStatusName = x.DocumentStatus!.Name,
            DocumentStatusId = x.DocumentStatusId,
            Description = x.Description,
            TimeStamp = x.TimeStamp,
            DocumentLinksCount = linksToIssues,
            ExecutorRole = x.ExecutorRole
        }).ToList();

        return documentAssociated;
    }

    /// <summary>
    /// Lists Phase2 documents linked to an asset, starting from the link rows that point at the
    /// asset rather than from documents.
    /// </summary>
    public async Task<List<DocumentMiniBlockDto>> GetDocumentMiniBlockDataListAssociatedWithAsset(Guid id)
    {
        var phase2StatusId = (await _context._DocumentStatus.FirstOrDefaultAsync(x => x.LocalizationCode == DocumentStatusEnum.Phase2.ToLocalizationCode()))!.Id;
        // Distinct stops a document that links to the same asset more than once from appearing
        // twice before the joins are applied.
        var assetEntitlements = _context.DocumentLinkRelations
                .Where(x => x.AssetId == id && (x.Document!.DocumentStatusId == phase2StatusId)).Select(x => x.Document)
                .Distinct()
            .Where(x => !x.RemovedDate.HasValue);

        // The joined sets are read with AsNoTracking. Otherwise the joins and projection match the
        // other two variants.
        var query = from e in assetEntitlements
            join r in _context.DocumentRequestMetaDataAssignment.AsNoTracking() on e.Id equals r.DocumentId into er
            from lastAssignmentRole in er.DefaultIfEmpty()

            join d in _context.Department.AsNoTracking() on lastAssignmentRole!.DepartmentId equals d.Id into dls
            from departmetNameRole in dls.DefaultIfEmpty()

            join c in _context.Company.AsNoTracking() on e.CompanyId equals c.Id into cg
            from companyName in cg.DefaultIfEmpty()

            join d in _context.Department.AsNoTracking() on e.DepartmentId equals d.Id into ds
            from departmentName in ds.DefaultIfEmpty()

            join p in _context.People.AsNoTracking() on e.PersonId equals p.Id into ep
            from person in ep.DefaultIfEmpty()

            select new
            {
                Id =e.Id,
                Number =e.Number,
                Name =e.Name,
                DocumentType =e.DocumentType,
                EmailAddress =e.EmailAddress,
                LastAssignmentRoleDepartmentName = departmetNameRole != null ? departmetNameRole.Name : null,
                Company =e.Company,
                Department =departmentName,
                Person =person,
                DocumentTypeId =e.DocumentTypeId,
                DocumentStatus =e.DocumentStatus,
                DocumentStatusId =e.DocumentStatusId,
                Description =e.Description,
                TimeStamp =e.TimeStamp,
                PhoneNumber =e.PhoneNumber,
                CompanyId =e.PhoneNumber == null ? person!.CompanyId : companyName!.Id,
                CompanyName = e.PhoneNumber == null ? person!.Company!.Name : companyName!.Name,
                PersonId =e.PersonId,
                ExecutorRole = lastAssignmentRole != null ? lastAssignmentRole.ExecutorRole : DocumentDepartamentRoleEnum.Author
            };

        // The count takes live Issue documents that have an association link to this asset, Direct
        // or Indirect, whose linked document is in Phase2.
        var linksToIssues = await _context.Document.Where(x =>
                !x.RemovedDate.HasValue && x.DocumentType!.Module == DocumentTypeModuleEnum.Issue
                                        && x.DocumentsLinkedDocuments.Any(u =>
                                            u.Document!.DocumentStatus!.LocalizationCode ==
                                            DocumentStatusEnum.Phase2.ToLocalizationCode() &&
                                            u.AssetId == id && u.LinkType.Type == RelationshipLinkTypeEnum.Association &&
                                            (u.ReferenceType.Type == ReferenceTypeEnum.Direct ||
                                             u.ReferenceType.Type == ReferenceTypeEnum.Indirect))).CountAsync();
        
        var queryFuture = await query.ToListAsync();
        
        // The shaping is the same as in the other two variants, so ExecutorEmail and
        // ExecutorDepartmentName again prefer the assignment department name.
        var documentAssociated = queryFuture.Select(x => new DocumentMiniBlockDto
        {
            Id = x.Id,
            Number = x.Number,
            Name = x.Name,
            DocumentTypeName = x.DocumentType!.Name,
            ExecutorEmail = x.LastAssignmentRoleDepartmentName! ?? x.EmailAddress,
            ExecutorPhone = x.PhoneNumber,
            ExecutorCompanyId = x.CompanyId,
            ExecutorCompanyName = x.CompanyName,
            ExecutorDepartmentName = x.LastAssignmentRoleDepartmentName ?? x.Department?.Name,
            ExecutorPersonId = x.PersonId,
            ExecutorPersonName = x.Person!.FirstName + " " + x.Person.LastName,
            AssetId = x.Id,
            DocumentTypeId = x.DocumentTypeId,
            DocumentStatusLocalizationCode = x.DocumentStatus!.LocalizationCode,
            DocumentStatusName = x.DocumentStatus!.Name,
            DocumentStatusId = x.DocumentStatusId,
            Description = x.Description,
            TimeStamp = x.TimeStamp,
            DocumentLinksCount = linksToIssues,
            ExecutorRole = x.ExecutorRole
        }).ToList();

        return documentAssociated;
    }


    /// <summary>
    /// Builds the inline document grid. On the server the query gets includes, custom data filters,
    /// the removed check, the optional type and access-level filters and then ApplyDataQuery. The
    /// projection and all the mapping that follows work in memory on the rows that query returns.
    /// </summary>
    public async Task<DataAccessResult<DocumentGridInlineDto>> GetAllForGridAsync(GetDocumentGridInlineListQuery dataQuery,
         Guid? documetTypeId,
         List<DocumentDataAccessLevel>? accessLevels = null)
    {
        // Reads the attribute of every form attribute row, with no module filter, to register
        // attribute filter and sort handlers.
        var aList = await _context.FormAttribute.Select((c) => c.Attribute).ToListAsync();

        var query = GetEntityRepository().AsQueryable();

        // Includes requested by dataQuery.With are attached before any filter is applied.
        query = ApplyWith(query, dataQuery);
        query = ApplyCustomFilters(query, dataQuery.GetDataFilters());
        // The removed check comes after the custom filters. Both are Where clauses, so their order
        // does not change which rows remain.
        query = query.Where(x => !x.RemovedDate.HasValue);

        // The builder starts with horizon and attribute handlers. The next three calls receive it
        // before BuildAndApply runs it against dataQuery.DataSourceRequest. Its return value is
        // discarded, so it affects this query only through that request object.
        var filterBuilder = new DataFilterBuilder<DocumentEF>()
            .AddHorizonAttribiutesFilterHandlers()
            .AddAttributesFilterAndSortHandlers(aList);

        ApplyDataSourceRequestFilter(filterBuilder);
        ApplyDataSourceRequestSort(filterBuilder);
        ApplyHorizonFilter(filterBuilder);
        filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);

        // With no type id, documents of every type are returned.
        if (documetTypeId.HasValue)
        {
            query = query.Where(x => x.DocumentTypeId == documetTypeId);
        }

        // A null accessLevels list skips the access check entirely, while an empty list is still
        // passed to DocumentAccessibleSpecification.
        if (accessLevels != null)
        {
            var accessExpr =
                new DocumentAccessibleSpecification(accessLevels!)
                    .ToExpression();
            query = query.Where(accessExpr);
        }

        var q = query.ApplyDataQuery(dataQuery);

        // The Id filter is added after ApplyDataQuery, so a request with an Id returns at most one
        // row.
        if (dataQuery.Id.HasValue)
        {
            q = q.Where(x => x.Id == dataQuery.Id);
        }

        // columns is null when dataQuery.Columns is null. The same list drives both the link
        // specification and the per-relationship column checks further down.
        var columns = dataQuery.Columns?.Select(x => MapperHelper.MapToEnum(x)).ToList();
        var documentRelationshipsSpec = new DocumentLinkedItemsSpecification(columns);
        var documentRelationshipsExpr = documentRelationshipsSpec.ToExpression();

        // The projection mixes server and client work: the nested ToList calls on whole DbSets,
        // such as Document, Asset, People and DocumentRequestMetaData, pull those tables into
        // memory for each row, and the compiled specification filters linked items in memory.
        // AsSplitQuery only splits the collection includes EF can translate.
        var list = q.Select(u => new
        {
            Id = u.Id,
            TimeStamp =  u.TimeStamp,
            DocumentNumber = u.Number,
            DocumentTypeName = u.DocumentType.Name!,
            DocumentName = u.Name!,
            DocumentStatusName = u.DocumentStatus!.Name,
            DocumentEmailAddress = u.EmailAddress!,
            DocumentDepartmentName = u.DepartmentObject != null ? u.DepartmentObject.Name : null,
            DocumentAssetName = u.Asset!.Name,
            DocumentCompanyName = u.Company!.Name,
            DocumentPhoneNumber = u.PhoneNumber,
            DocumentDescription =  u.Description,
            DocumentClosedEntitlements = (from doc in q.Where(x => x.RemovedDate.HasValue)
                                          select doc).ToList(),
             DocumentRequestMetaDataList = (
                               from e in u.DocumentRequestMetaDataList.Where(x=>x.DocumentRequestMetaDataId == null).ToList()
                               join s in _context.DocumentRequestMetaData.AsNoTracking().ToList() on e.DocumentRequestMetaDataId equals s.Id into es
                               from s in es.DefaultIfEmpty()

                               select new DocumentRequestMetaDataEF()
                               {
                                   // DocumentRequestMetaDataList keeps the document's metadata
                                   // rows whose DocumentRequestMetaDataId is null and wraps each
                                   // Value with ValueType Value. The left join then finds no
                                   // definition for a null key, so DocumentRequestMetaData stays
                                   // null. The first entry becomes PersonName below.
                                   Value = e.Value,
                                   ValueType = DocumentRequestMetaDataValueTypeEnum.Value,
                                   DocumentRequestMetaData = s
                               })
                             .ToList(),

            DocumentRequestMetaDataListEmails = (
                                   from e in u.DocumentRequestMetaDataList.Where(x => x.DocumentRequestMetaDataId == null).ToList()
                                   join s in _context.DocumentRequestMetaData.AsNoTracking().ToList() on e.DocumentRequestMetaDataId equals s.Id into es
                                   from s in es.DefaultIfEmpty()

                                   select new DocumentRequestMetaDataEF()
                                   {
                                       // This list uses the same filter and join as
                                       // DocumentRequestMetaDataList, and its first entry decides
                                       // PersonEmailAddress and IsEmailAddressFromDocument below.
                                       Value = e.Value,
                                       ValueType = DocumentRequestMetaDataValueTypeEnum.Value,
                                       DocumentRequestMetaData = s
                                   })
                     .ToList(),

             DocumentRequestMetaDataListPhoneNumbers = (
                                   from e in u.DocumentRequestMetaDataList.Where(x => x.DocumentRequestMetaDataId == null).ToList()
                                   join s in _context.DocumentRequestMetaData.AsNoTracking().ToList() on e.DocumentRequestMetaDataId equals s.Id into es
                                   from s in es.DefaultIfEmpty()

                                   select new DocumentRequestMetaDataEF()
                                   {
                                       // This list uses the same filter and join again, and its
                                       // first entry decides PersonPhoneNumber and
                                       // IsPhoneNumberFromDocument below.
                                       Value = e.Value,
                                       ValueType = DocumentRequestMetaDataValueTypeEnum.Value,
                                       DocumentRequestMetaData = s
                                   })
                     .ToList(),

            DocumentClosedEntitlementsPhase2 = (from doc in _context.Document.ToList() where doc.DocumentStatus!.LocalizationCode=="CLOSED" && doc.RemovedDate==null && doc.Id!=u.Id select doc).ToList(),
            
            DocumentRelationships = (
                from de in u.DocumentsLinkedDocuments.Where(documentRelationshipsExpr.Compile()).ToList()
                join d in _context.Document.ToList() on de.DocumentId equals d.Id into fd
                from x in fd.DefaultIfEmpty()

                join a in _context.Asset.ToList() on de.AssetId equals a.Id into fa
                from y in fa.DefaultIfEmpty()

                join p in _context.People.ToList() on de.PersonId equals p.Id into fp
                from z in fp.DefaultIfEmpty()

                select new DocumentLinkedItemEF
                {
                    // Each kept link becomes a DocumentLinkedItemEF carrying whichever of
                    // document, asset and person was found in the loaded tables. An id is set only
                    // when the related row exists, so a link to a missing row keeps a null id.
                    DocumentId = x != null ? (Guid?)x.Id : null,
                    AssetId = y != null ? (Guid?)y.Id : null,
                    PersonId = z != null ? (Guid?)z.Id : null,
                    Document = x,
                    Asset = y,
                    Person = z,
                }
            ).ToList(),

            Person = u.Person,
            DocumentType = u.DocumentType
        }).AsNoTracking().AsSplitQuery();

        // Executes the projection. EF translates what it can and evaluates the rest on the client
        // while it materialises the rows.
        var queryFuture = await list.ToListAsync();

        // The person fields prefer values stored on the document's request metadata and fall back
        // to the linked Person. The Is...FromDocument flags record which source was used. When
        // neither metadata nor Person exists, the fallback dereferences a null Person.
        var listConverted = queryFuture.Select(u => new DocumentGridInlineDataDto
        {
            Id = u.Id,
            TimeStamp =  u.TimeStamp,
            DocumentNumber = u.DocumentNumber,
            DocumentTypeName = u.DocumentTypeName,
            DocumentName = u.DocumentName,
            DocumentStatusName = u.DocumentStatusName,
            DocumentEmailAddress = u.DocumentEmailAddress,
            DocumentDepartmentName = u.DocumentDepartmentName,
            DocumentAssetName = u.DocumentAssetName,
            DocumentCompanyName = u.DocumentCompanyName,
            DocumentPhoneNumber = u.DocumentPhoneNumber,
            DocumentDescription = u.DocumentDescription,
            LastClosedEntitlementName = u.DocumentClosedEntitlements.Where(x =>
                    x.RemovedDate!.Value == u.DocumentClosedEntitlements.Select(x => x.RemovedDate!.Value).Max())
                .Select(x => x.Name).FirstOrDefault(),
            LastClosedEntitlementNumber = u.DocumentClosedEntitlements.Where(x =>
                    x.RemovedDate!.Value == u.DocumentClosedEntitlements.Select(x => x.RemovedDate!.Value).Max())
                .Select(x => x.Number).FirstOrDefault(),

            DocumentClosedEntitlementName = u.DocumentClosedEntitlementsPhase2.FirstOrDefault()?.Name,
            DocumentClosedEntitlementNumber = u.DocumentClosedEntitlementsPhase2.FirstOrDefault()?.Number,

            PersonEmailAddress =  u.DocumentRequestMetaDataListEmails.Any()? u.DocumentRequestMetaDataListEmails.FirstOrDefault()!.Value : u.Person!.EmailAddress,
            PersonPhoneNumber = u.DocumentRequestMetaDataListPhoneNumbers.Any() ? u.DocumentRequestMetaDataListPhoneNumbers.FirstOrDefault()!.Value : u.Person!.PhoneNumber,
            PersonName = u.DocumentRequestMetaDataList.Any()? u.DocumentRequestMetaDataList.FirstOrDefault()!.Value : u.Person!.FirstName + " " + u.Person!.LastName,
            IsEmailAddressFromDocument = (u.DocumentRequestMetaDataListEmails?.Any()).GetValueOrDefault(),
            IsPhoneNumberFromDocument = (u.DocumentRequestMetaDataListPhoneNumbers?.Any()).GetValueOrDefault(),
            
            DocumentRelationships = u.DocumentRelationships
        }).AsQueryable();

        // LastClosedEntitlementName and LastClosedEntitlementNumber pick the first closed row
        // whose RemovedDate equals the maximum. On an empty list the Where predicate never runs,
        // so both stay null. listConverted is an in-memory sequence that the loop below enumerates
        // once.
        var mapper = MapperHelper.MapperGlobal;

        var documentListItems = new List<DocumentGridInlineDto>();
        // The awaits inside the loop mean that the lookups for one row finish before the next row
        // starts.
        foreach (var element in listConverted)
        {
            // A domain Document is rebuilt from the flat row so that the shared AutoMapper
            // profiles produce the grid DTO. The nested Asset, Company, Status and Type objects
            // reuse the document's own Id, so only their Name values carry meaning here.
            var value = mapper.Map<Domain.Entities.Core.Documents.Document, DocumentDto>(new Domain.Entities.Core.Documents.Document()
            {
                Asset = new Domain.Entities.Core.Assets.Asset()
                {
                    Id = element.Id,
                    Name = element.DocumentAssetName
                },
                Company = new Domain.Entities.Core.Companies.Company()
                {
                    Id = element.Id,
                    Name = element.DocumentCompanyName
                },
                Department = element.DocumentDepartmentName,
                Number = element.DocumentNumber,
                EmailAddress = element.DocumentEmailAddress,
                Id = element.Id.GetValueOrDefault(),
                TimeStamp = element.TimeStamp,
                DocumentStatus = new Domain.Entities.Core.DocumentStatuses.DocumentStatus()
                {
                    Id = element.Id,
                    Name = element.DocumentStatusName
                },
                DocumentType = new Domain.Entities.Core.DocumentTypes.DocumentType()
                {
                    Id = element.Id,
                    Name = element.DocumentTypeName
                },
                Name = element.DocumentName,
                Description = element.DocumentDescription,
                PhoneNumber = element.DocumentPhoneNumber
            });

            // The mapping goes from the domain Document to DocumentDto and then to
            // DocumentGridInlineDto. The rebuilt Document does not carry the fields below, so they
            // are set by hand afterwards.
            var inlineGridDto = mapper.Map<DocumentDto, DocumentGridInlineDto>(value);
           
            // These values come from the in-memory shaping above and replace whatever the two
            // mappings produced for the same members.
            inlineGridDto.LastClosedEntitlementNumber = element.LastClosedEntitlementNumber;
            inlineGridDto.LastClosedEntitlementName = element.LastClosedEntitlementName;
            inlineGridDto.IsEmailAddressFromDocument = element.IsEmailAddressFromDocument;
            inlineGridDto.IsPhoneNumberFromDocument = element.IsPhoneNumberFromDocument;
           
            inlineGridDto.PersonEmailAddress = element.PersonEmailAddress;
            inlineGridDto.PersonPhoneNumber = element.PersonPhoneNumber;
            inlineGridDto.PersonName = element.PersonName;
         
            inlineGridDto.DocumentClosedEntitlementName = element.DocumentClosedEntitlementName;
            inlineGridDto.DocumentClosedEntitlementNumber = element.DocumentClosedEntitlementNumber;
            
            var documentRelationships = new List<DocumentListInlineDto>();

            // Each relationship yields exactly one list entry. When a link carries more than one
            // of Document, Asset and Person, the later branch overwrites the earlier mapping, so
            // the Person mapping wins over Asset and Asset wins over Document. A link with none of
            // the three, or whose column is not requested, still adds an empty
            // DocumentListInlineDto.
            foreach (var relationship in element.DocumentRelationships)
            {
                var relationshipListObject = new DocumentListInlineDto();
                // The relationship columns are honoured only when the caller sends Columns; with a
                // null Columns list this Contains call throws once any relationship is loaded.
                if (relationship.Document != null && columns.Contains(DocumentGridColumnEnum.DocumentRelationships))
                {
                    // UpdatedBy is filled in on the loaded entity before mapping, so the mapper
                    // can carry the updater into the domain object.
                    if (relationship.Document!.UpdatedById != null)
                    {
                        // This runs one database query per related item that has an updater, so
                        // the cost grows with the number of relationships on the page.
                        // SingleOrDefaultAsync also throws if two people share the same id.
                        var updaterPerson = await _context!.People.SingleOrDefaultAsync(u => relationship.Document!.UpdatedById == u.Id);
                        relationship.Document!.UpdatedBy = mapper.Map<PersonEF, Domain.Entities.Core.People.Person>(updaterPerson!);
                    }

                    // The EF entity is mapped to the domain object and then to the list DTO,
                    // replacing the empty object created for this link.
                    var documentsRelationshipsValue = mapper.Map<DocumentEF, Domain.Entities.Core.Documents.Document>(relationship.Document);

                    relationshipListObject = mapper.Map<Domain.Entities.Core.Documents.Document, DocumentListInlineDto>(documentsRelationshipsValue);
                }

                // The asset branch repeats the document branch's lookup and two-step mapping,
                // gated by the AssetsRelationships column.
                if (relationship.Asset != null && columns.Contains(DocumentGridColumnEnum.AssetsRelationships))
                {
                    if (relationship.Asset!.UpdatedById != null)
                    {
                        var updaterPerson = await _context!.People.SingleOrDefaultAsync(u => relationship.Asset!.UpdatedById == u.Id);
                        relationship.Asset!.UpdatedBy = mapper.Map<PersonEF, Domain.Entities.Core.People.Person>(updaterPerson!);
                    }

                    var assetsRelationshipsValue = mapper.Map<AssetEF, Domain.Entities.Core.Assets.Asset>(relationship.Asset);

                    relationshipListObject = mapper.Map<Domain.Entities.Core.Assets.Asset, DocumentListInlineDto>(assetsRelationshipsValue);
                }

                // The person branch repeats the same steps, gated by the PersonsRelationships
                // column.
                if (relationship.Person != null && columns.Contains(DocumentGridColumnEnum.PersonsRelationships))
                {
                    if (relationship.Person!.UpdatedById != null)
                    {
                        var updaterPerson = await _context!.People.SingleOrDefaultAsync(u => relationship.Person!.UpdatedById == u.Id);
                        relationship.Person!.UpdatedBy = mapper.Map<PersonEF, Domain.Entities.Core.People.Person>(updaterPerson!);
                    }

                    var personsRelationshipsValue = mapper.Map<PersonEF, Domain.Entities.Core.People.Person>(relationship.Person);

                    relationshipListObject = mapper.Map<Domain.Entities.Core.People.Person, DocumentListInlineDto>(personsRelationshipsValue);
                }

                documentRelationships.Add(relationshipListObject);
            }

            // The relationship list has one entry per link that the specification kept, in link
            // order.
            inlineGridDto.DocumentRelationships = documentRelationships;

            documentListItems.Add(inlineGridDto);
        }

        var _result = new DataAccessResult<DocumentGridInlineDto>(documentListItems);
        
        // The total count is taken from q, which already has ApplyDataQuery and the optional Id
        // filter applied. Whether it counts all matching rows or only the current page depends on
        // what ApplyDataQuery does.
        _result.SetTotalCount(await q.ApplyFilter(dataQuery.DataSourceRequest?.Filters).ApplySorts(dataQuery.DataSourceRequest?.Sorts).ApplyIncludes(dataQuery.With).CountAsync());

        return _result;
    }

    /// <summary>
    /// Builds protocol rows for the requested documents. The inner join with DocumentTypeProtocol
    /// keeps only documents whose type has a protocol, and yields one row for each such mapping.
    /// The asset, status, company and type joins are left joins.
    /// </summary>
    public async Task<List<DocumentProtocolDto>> GetForProtocolAsync(List<Guid> documentIds)
    {
        // An id that is missing or belongs to a removed document produces no row, and an empty
        // documentIds list gives an empty result.
        var query = _context.Document.Where(x => x.RemovedDate == null && documentIds.Contains(x.Id));

        var documentList = await
        (
            from p in query
            join asset in _context.Asset on p.AssetId equals asset.Id into jass
            from asset in jass.DefaultIfEmpty()

            join status in _context.DocumentStatus on p.DocumentStatusId equals status.Id into jsta
            from status in jsta.DefaultIfEmpty()

            join company in _context.Company on p.CompanyId equals company.Id into jcom
            from company in jcom.DefaultIfEmpty()

            join dtp in _context.DocumentTypeProtocol on p.DocumentTypeId equals dtp.DocumentTypeId
            join type in _context.DocumentType on p.DocumentTypeId equals type.Id into jtype
            from type in jtype.DefaultIfEmpty()

            select new DocumentProtocolDto
            {
                // Asset, company and status values come from left-joined rows, and in SQL a
                // missing row gives null there. ProtocolFields are sorted by Order, and each
                // carries its metadata as name and value pairs.
                Id = p.Id,
                Name = p.Name,
                Number = p.Number,
                TimeStamp = p.TimeStamp,
                CloseDate = p.CloseDate,
                Description = p.Description,
                AssetName = asset.Name,
                CompanyName = company.Name,
                Sphere = status.Sphere.Value,
                Color = status.Sphere.Color,
                DocumentTypeId = p.DocumentTypeId,
                Protocol = new ProtocolDto
                {
                    Id = dtp.Protocol.Id,
                    Name = dtp.Protocol.Name,
                    Type = dtp.Protocol.Type.Value,
                    ProtocolFields = dtp.Protocol.ProtocolFields.OrderBy(pf => pf.Order).Select(pf => new ProtocolFieldDto
                    {
                        Id = pf.Id,
                        Label = pf.Label,
                        Size = pf.Size.Value,
                        DataType = pf.DataTypeDef.Type.Value,
                        DataTypeCode = pf.DataTypeDef.Code,
                        MaxLength = pf.MaxLength,
                        Mask = pf.Mask,
                        Required = pf.Required,
                        Order = pf.Order,
                        Metadata = pf.ProtocolFieldMetadata.Select(pfm => new ProtocolMetadataDto
                        {
                            Name = pfm.Metadata,
                            Value = pfm.Value.Value
                        }).ToList()
                    }).ToList()
                }
            }
        ).ToListAsync();

     
        // Asset and company links are matched by name rather than by id, so entities that share a
        // name also share each other's links.
        var documentLinks = await ((from link in _context.DocumentLink
                                    where documentIds.Contains(link.DocumentId!.Value) || (link.AssetId != null && documentList.Select(p => p.AssetName).Contains(link.Asset!.Name)) || (link.CompanyId != null && documentList.Select(p => p.CompanyName).Contains(link.Company!.Name))
                                    select link).ToListAsync());

        foreach (var doc in documentList)
        {
            // The in-memory filter repeats the server conditions per document and reads link.Asset
            // and link.Company. Those are populated only if EF loaded or fixed up the navigations;
            // otherwise the null-forgiving access throws.
            doc.DocumentLinks = documentLinks.Where(link => (link.DocumentId != null && link.DocumentId!.Value == doc.Id) || (link.AssetId != null && link.Asset!.Name == doc.AssetName) || (link.CompanyId != null && link.Company!.Name == doc.CompanyName)).Select(link => new DocumentLinkListItemDto
            {
                Id = link.Id,
                Name = link.Name
            }).ToList();
        }
        // Each returned row now carries its DocumentLinks list, which is empty when no link
        // matched its id, asset name or company name.
        return documentList;
    }
    }
