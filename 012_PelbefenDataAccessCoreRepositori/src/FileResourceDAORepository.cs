/*
 * Reads and writes FileResource rows through EF Core, mapping between the FileResourceEF entity
 * and the FileResource domain type with AutoMapper. Lookups by id or name also load the owning
 * FileRepository. For repositories of type DIR, the file bytes or path are resolved on disk from
 * the repository's JSON configuration instead of from the database. Many queries list files linked
 * to issues, issue comments, documents, assets, cost centers, persons and knowledge-base posts,
 * several of them built on a shared newest-first query. ExecuteUpdateAsync calls change rows
 * directly in the database, while Add and Remove only stage changes that the caller must save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Resources;
using Pelbefen.Web.DTO.Core.FileRepository;
using Pelbefen.Web.DTO.Core.FileResource;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Shared;
using Path = System.IO.Path;
namespace Pelbefen.DataAccess.Core.Repositories;

/// <summary>
/// Binds the generic CRUD base to the FileResource set through GetEntityRepository and adds
/// file-specific lookups, bulk updates and association queries.
/// </summary>
public class FileResourceDAORepository : CRUDDAORepository<FileResource, FileResourceEF>
{
    public FileResourceDAORepository(EntityContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    protected override DbSet<FileResourceEF> GetEntityRepository()
    {
        return _context.FileResource;
    }

    /// <summary>
    /// Maps the domain object to a new entity and stages it as Added; no row is written until the
    /// caller saves the context.
    /// </summary>
    public void Add(FileResource dao)
    {
        _context.FileResource.Add(mapper.Map<FileResourceEF>(dao));
    }

    /// <summary>
    /// Assigns every file that has no repository to the given repository in one UPDATE statement
    /// that runs at once in the database; entities already tracked by this context keep their old
    /// values.
    /// </summary>
    public async Task BulkUpdateFileResource(Guid fileRepositoryId)
    {
        await _context.FileResource
          .Where(f => f.FileRepositoryId == null)
          .ExecuteUpdateAsync(s =>
              s.SetProperty(f => f.FileRepositoryId, fileRepositoryId));
    }


    /// <summary>
    /// Does the same assignment as BulkUpdateFileResource, but in batches of at most 1000 rows,
    /// each sent as its own UPDATE. Updated rows no longer match the null filter, so each batch
    /// takes fresh rows: with 2500 unassigned rows the batches affect 1000, 1000, 500 and then 0,
    /// which ends the loop.
    /// </summary>
    public async Task BulkUpdateDbFileResource(Guid fileRepositoryId)
    {
        int affected;
        do
        {
            affected = await _context.FileResource
              .Where(f => f.FileRepositoryId == null)
              .Take(1000)
              .ExecuteUpdateAsync(s =>
                  s.SetProperty(f => f.FileRepositoryId, fileRepositoryId));
        }
        while (affected > 0);
    }

    /// <summary>
    /// Sets the stored attachment id on the row with this id directly in the database; an unknown
    /// id updates zero rows and raises no error.
    /// </summary>
    public Task EditJiraAttachmentId(Guid id, string jiraAttachmentId)
    {
        return GetEntityRepository()
            .Where(x => x.Id == id)
            .ExecuteUpdateAsync(x => x
                .SetProperty(y => y.JiraAttachmentId, jiraAttachmentId));
    }

    /// <summary>
    /// Includes FileRepository so that callers can read the repository type and configuration from
    /// the mapped result; returns null when no row matches.
    /// </summary>
    public FileResource Get(Guid id)
    {
        var fileResource = _context.FileResource
            .Include(x => x.FileRepository)
            .FirstOrDefault(x => x.Id == id);

        if (fileResource == null)
        {
            return null;
        }

        return mapper.Map<FileResource>(fileResource);
    }

    /// <summary>
    /// When the record is in a DIR repository, a new FileResource is built from the bytes on disk.
    /// Otherwise the record is returned as loaded from the database. Only content, content type and
    /// name are carried over in the disk case.
    /// </summary>
    public FileResource GetFileContentBasedOnRepository(Guid fileId)
    {
        // Get loads the FileRepository navigation, which the DIR check below depends on.
        var fileResource = Get(fileId);

        if (fileResource == null)
        {
            throw new Exception($"File with ID {fileId} was not found in FileResource");
        }

        // A null FileRepositoryId means the file has no repository, and the null-conditional
        // covers a navigation that did not load; either case falls through to the database copy.
        if (fileResource.FileRepositoryId.HasValue && fileResource.FileRepository?.Type == FileRepositoryType.DIR)
        {
            // The repository's Configuration column holds JSON, which is read here only for its
            // Path.
            var configuration =
                JsonConvert.DeserializeObject<PhysicalPathConfigurationDto>(fileResource.FileRepository
                    .Configuration);

            // The token is replaced with the project data directory for Web.API, so a configured
            // path of [ProgramDataDirectory]\files becomes that directory followed by \files.
            if (configuration.Path.Contains("[ProgramDataDirectory]"))
            {
                configuration.Path = configuration.Path.Replace("[ProgramDataDirectory]",
                    Shared.Path.ProjectDataDirectory("Web.API"));
            }

            // Files on disk are named by record id plus the extension of the stored name, so a
            // record named report.pdf is looked up as <id>.pdf, and a name without an extension
            // gives just <id>.
            var filePath = Path.Combine(
                configuration.Path,
                fileResource.Id.ToString() + Path.GetExtension(fileResource.Name)
            );

            if (!File.Exists(filePath))
            {
                throw new Exception("File not found at path: '" + filePath + "'");
            }

            // Reads the whole file into memory in one call.
            var content = File.ReadAllBytes(filePath);

            return new FileResource(content, fileResource.ContentType, fileResource.Name);
        }

        return fileResource;
    }

    /// <summary>
    /// Resolves the on-disk path for a record found by name, using the same token and file-naming
    /// rules as GetFileContentBasedOnRepository. Throws when the record or the file is missing, and
    /// returns null when the record is not in a DIR repository.
    /// </summary>
    public string GetFilePath(string name)
    {
        var fileResource = Get(name);

        if (fileResource == null)
        {
            throw new Exception($"File with name {name} was not found in FileResource");
        }

        if (fileResource?.FileRepository != null && fileResource.FileRepository.Type == FileRepositoryType.DIR)
        {
            var configuration =
                JsonConvert.DeserializeObject<PhysicalPathConfigurationDto>(fileResource.FileRepository
                    .Configuration);

            if (configuration.Path.Contains("[ProgramDataDirectory]"))
            {
                configuration.Path = configuration.Path.Replace("[ProgramDataDirectory]",
                    Shared.Path.ProjectDataDirectory("Web.API"));
            }

            var filePath = Path.Combine(
                configuration.Path,
                fileResource.Id.ToString() + Path.GetExtension(fileResource.Name)
            );

            if (!File.Exists(filePath))
            {
                throw new Exception("File not found at path: '" + filePath + "'");
            }

            return filePath;
        }

        return null;
    }

    /// <summary>
    /// Matches the exact Name. When several rows share a name, FirstOrDefault with no ordering
    /// returns whichever row the database yields first.
    /// </summary>
    public FileResource Get(string name)
    {
        var fileResource = _context.FileResource
            .Include(x => x.FileRepository)
            .FirstOrDefault(x => x.Name == name);

        if (fileResource == null)
        {
            return null;
        }

        return mapper.Map<FileResource>(fileResource);
    }

    /// <summary>
    /// Returns the mapped records whose ids appear in the list, newest first; ids with no row are
    /// skipped, and an empty list gives an empty result.
    /// </summary>
    public async Task<List<FileResource>> GetAllAsync(List<Guid> ids)
    {
        var fileResources = await GetBaseSortedQuery().Where(c => ids.Contains(c.Id)).ToListAsync();

        if (fileResources == null)
        {
            return null;
        }

        return mapper.Map<List<FileResource>>(fileResources);
    }
    /// <summary>
    /// Removes a row by key without loading it: a stub carrying only the id is attached and marked
    /// Deleted, and the DELETE runs when the caller saves. Attaching throws if the context already
    /// tracks an entity with this id.
    /// </summary>
    public void Remove(Guid id)
    {
        var fileResource = new FileResourceEF { Id = id };
        _context.FileResource.Attach(fileResource);
        _context.FileResource.Remove(fileResource);
    }

    public Task<bool> ExistsByJira(string jiraId)
    {
        return GetEntityRepository()
            .AnyAsync(x => x.JiraAttachmentId == jiraId);
    }

    /// <summary>
    /// Returns false both when the id is unknown and when the row's attachment id is null.
    /// </summary>
    public Task<bool> IsInJira(Guid id)
    {
        return GetEntityRepository()
            .Where(x => x.Id == id)
            .AnyAsync(x => x.JiraAttachmentId != null);
    }

    /// <summary>
    /// Loads the row, removes it and saves at once, and does nothing when the id is unknown. This
    /// SaveChanges call also commits any other pending changes in the same context.
    /// </summary>
    public override async Task RemoveAsync(Guid id)
    {
        var fileResource = await _context.FileResource.Where(x => x.Id == id).FirstOrDefaultAsync();

        if (fileResource != null)
        {
            _context.FileResource.Remove(fileResource);
            _context.SaveChanges();
        }
    }

    /// <summary>
    /// Calls the base implementation directly, bypassing the override above that saves immediately.
    /// </summary>
    public async Task RemoveWithoutCommitAsync(Guid id)
    {
        await base.RemoveAsync(id);
    }

    /// <summary>
    /// Projects only Name, so the content column is not read; returns null when the id is unknown.
    /// </summary>
    public async Task<string> GetFileResourceName(Guid id)
    {
        return await _context.FileResource.Where(x => x.Id == id).Select(x => x.Name).FirstOrDefaultAsync();
    }

    /// <summary>
    /// Orders newest first by CreatedDate; several association queries start from this query.
    /// </summary>
    private IQueryable<FileResourceEF> GetBaseSortedQuery()
    {
        return _context.FileResource.OrderByDescending(x => x.CreatedDate);
    }
    /// <summary>
    /// The query is not materialized here; mapping the IQueryable enumerates it and runs the SQL.
    /// </summary>
    public DataAccessResult<FileResource> GetAllAssociatedWithDocument(Guid documentId)
    {
        var attachments = GetBaseSortedQuery().Where(x => x.DocumentRelation.Any(y => y.DocumentId == documentId));

        return new DataAccessResult<FileResource>(mapper.Map<List<FileResource>>(attachments));
    }

    public DataAccessResult<FileResource> GetAllAssociatedWithIssue(Guid issueId)
    {
        var attachments =
            GetBaseSortedQuery().Where(x => x.IssueRelation.Any(y => y.IssueId == issueId)).ToList();

        return new DataAccessResult<FileResource>(mapper.Map<List<FileResource>>(attachments));
    }

    /// <summary>
    /// Starts from IssueRelation and projects straight into DTOs, so only the listed columns are
    /// read. Relations without a file are dropped by the FileAttachmentId filter, and
    /// AttachmentSource keeps its default value.
    /// </summary>
    public async Task<List<FileResourceDto>> GetAllAssociatedWithIssueList(Guid issueId)
    {
        var attachments = await _context.IssueRelation
            .Where(x => x.IssueId == issueId && x.FileAttachmentId.HasValue)
            .Select(x => new FileResourceDto
            {
                Id = x.FileAttachment.Id,
                Name = x.FileAttachment.Name,
                ContentType = x.FileAttachment.ContentType,
                ContentLength = x.FileAttachment.ContentLength,
                CreatedDate = x.FileAttachment.CreatedDate,
            })
            .OrderByDescending(x => x.CreatedDate).ToListAsync();
        return attachments.ToList();
    }
    /// <summary>
    /// A null issueRelationContextId matches relations whose context is null, because EF Core
    /// translates equality with a null parameter into an IS NULL test.
    /// </summary>
    public DataAccessResult<FileResource> GetAllAssociatedWithIssue(Guid issueId, Guid? issueRelationContextId)
    {
        var attachments =
            GetBaseSortedQuery().Where(x =>
                x.IssueRelation.Any(y => y.IssueId == issueId && y.IssueRelationContextId == issueRelationContextId))
                .ToList();
        return new DataAccessResult<FileResource>(mapper.Map<List<FileResource>>(attachments));
    }

    /// <summary>
    /// Applies the same filter as the overload above and also marks each file as Manual; sorting
    /// happens in memory after loading.
    /// </summary>
    public async Task<List<FileResourceDto>> GetAllAssociatedWithIssueList(Guid issueId, Guid? issueRelationContextId)
    {
        var attachments = await _context.IssueRelation
            .Where(x =>
                x.IssueId == issueId && x.FileAttachmentId.HasValue &&
                x.IssueRelationContextId == issueRelationContextId)
            .Select(x => new FileResourceDto
            {
                Id = x.FileAttachment.Id,
                Name = x.FileAttachment.Name,
                ContentType = x.FileAttachment.ContentType,
                ContentLength = x.FileAttachment.ContentLength,
                CreatedDate = x.FileAttachment.CreatedDate,
                AttachmentSource = IssueAttachmentSource.Manual
            })
            .ToListAsync();
        return attachments.OrderByDescending(x => x.CreatedDate).ToList();
    }

    /// <summary>
    /// Collects the files attached to the issue's comments with one query for the comment ids and
    /// then one query per comment. A comment qualifies only if at least one of its attachments has
    /// ContentAttachment false, but every attachment of a qualifying comment is returned, content
    /// attachments included. Files on internal entries are tagged InternalCommentAttachment, and
    /// all others CommentAttachment.
    /// </summary>
    public async Task<List<FileResourceDto>> GetAllAssociatedWithIssueCommentsList(Guid issueId)
    {
        List<FileResourceDto> fileResources = new();
        var commentIds = await _context.IssueComments.Where(x => x.IssueId == issueId &&
                                                                 x.Attachments.Any(x => !x.ContentAttachment))
            .Select(x => x.Id).ToListAsync();

        foreach (var commentId in commentIds)
        {
            var attachments = await _context.IssueComments.Where(x => x.Id == commentId).Select(
                x => x.Attachments.Select(y => new FileResourceDto
                {
                    Id = y.FileResource.Id,
                    Name = y.FileResource.Name,
                    ContentType = y.FileResource.ContentType,
                    ContentLength = y.FileResource.ContentLength,
                    CreatedDate = y.FileResource.CreatedDate,
                    AttachmentSource = x.IsInternalEntry
                        ? IssueAttachmentSource.InternalCommentAttachment
                        : IssueAttachmentSource.CommentAttachment
                }).ToList()).FirstOrDefaultAsync();
            fileResources.AddRange(attachments);
        }

        // The merged results from all comments are sorted newest first in memory.
        return fileResources.OrderByDescending(x => x.CreatedDate).ToList();
    }

    /// <summary>
    /// Selects comments the same way as GetAllAssociatedWithIssueCommentsList but maps full
    /// FileResource entities, with no sorting and no source tag.
    /// </summary>
    public async Task<List<FileResource>> GetAllAssociatedWithIssueCommentsListBO(Guid issueId)
    {
        var fileResources = new List<FileResourceEF>();
        var commentIds = await _context.IssueComments.Where(x => x.IssueId == issueId &&
                                                                 x.Attachments.Any(x => !x.ContentAttachment))
            .Select(x => x.Id).ToListAsync();

        foreach (var commentId in commentIds)
        {
            var attachments = await _context.IssueComments.Where(x => x.Id == commentId).Select(
                x => x.Attachments.Select(y => y.FileResource)
                    .ToList()).FirstOrDefaultAsync();
            fileResources.AddRange(attachments);
        }

        return mapper.Map<List<FileResource>>(fileResources);
    }

    /// <summary>
    /// Returns true when the file is linked directly to the issue through IssueRelation or is
    /// attached to a non-internal comment on that issue; the comment query runs only when the first
    /// check finds nothing. A file that appears only on internal comments gives false.
    /// </summary>
    public async Task<bool> IsVisibleToIssueReporterAsync(Guid fileResourceId, Guid issueId)
    {
        bool isAssociatedToIssue = await _context.IssueRelation.AnyAsync(x =>
            x.IssueId == issueId && x.FileAttachmentId == fileResourceId);
        if (!isAssociatedToIssue)
        {
            isAssociatedToIssue = await _context.IssueComments.AnyAsync(x =>
                x.IssueId == issueId && !x.IsInternalEntry &&
                x.Attachments.Any(y => y.FileResourceId == fileResourceId));
        }

        return isAssociatedToIssue;
    }

    public async Task<List<Guid>> GetAllAssociatedWithIssueComment(Guid issueId, Guid commentId)
    {
        List<Guid> fileResources = new();
        await _context.IssueComments.Where(x => x.IssueId == issueId &&
                                                x.Attachments.Any(x => !x.ContentAttachment))
            .Select(x => x.Id).ToListAsync();

        // If no comment has this id, FirstOrDefault returns null and nothing is added.
        var attachments = _context.IssueComments.Where(x => x.Id == commentId).Select(
            x => x.Attachments.Select(y => y.FileResource.Id))
            .ToList().FirstOrDefault();
        fileResources.AddRange(attachments ?? Enumerable.Empty<Guid>());

        return fileResources;
    }

    /// <summary>
    /// Projects only Name, Id and ContentType into partial entities, so every other field of the
    /// mapped objects is left at its default.
    /// </summary>
    public DataAccessResult<FileResource> GetAllAssociatedWithAsset(Guid assetId)
    {
        var attachments = GetBaseSortedQuery().Where(x => x.AssetRelation.Any(y => y.AssetId == assetId))
            .Select(x => new FileResourceEF
            {
                Name = x.Name,
                Id = x.Id,
                ContentType = x.ContentType
            })
            .ToList();

        return new DataAccessResult<FileResource>(mapper.Map<List<FileResource>>(attachments));
    }

    /// <summary>
    /// Loads full entities, content included, when the mapper enumerates the query.
    /// </summary>
    public DataAccessResult<FileResource> GetAllAssociatedWithCostCenter(Guid costCenterId)
    {
        var attachments =
            GetBaseSortedQuery().Where(x => x.CostCenterRelation.Any(y => y.CostCenterId == costCenterId));

        return new DataAccessResult<FileResource>(mapper.Map<List<FileResource>>(attachments));
    }

    public DataAccessResult<FileResource> GetAllAssociatedWithPerson(Guid personId)
    {
        var attachments = GetBaseSortedQuery().Where(x => x.PersonRelation.Any(y => y.PersonId == personId));

        return new DataAccessResult<FileResource>(mapper.Map<List<FileResource>>(attachments));
    }

    public DataAccessResult<FileResource> GetAllAssociatedWithKnowledgeBasePost(Guid postId)
    {
        var attachments =
            GetBaseSortedQuery().Where(x => x.KnowledgeBasePostRelation.Any(y => y.KnowledgeBasePostId == postId));

        return new DataAccessResult<FileResource>(mapper.Map<List<FileResource>>(attachments));
    }

    /// <summary>
    /// Only Name and Id are read. The .Value on the nullable CostCenterId is translated to SQL, so
    /// a relation with a null id fails to match instead of throwing.
    /// </summary>
    public DataAccessResult<FileResource> GetOnlyNamesForAllAssociatedWithCostCenters(List<Guid> costcentersIds)
    {
        var attachments =
            GetBaseSortedQuery().Where(x => x.CostCenterRelation.Any(y => costcentersIds.Contains(y.CostCenterId.Value))).Select(
            x => new FileResourceEF
            {
                Name = x.Name,
                Id = x.Id
            }
            );

        return new DataAccessResult<FileResource>(mapper.Map<List<FileResource>>(attachments));
    }

    /// <summary>
    /// Has the same shape as the cost-center variant, but matches document relations.
    /// </summary>
    public DataAccessResult<FileResource> GetOnlyNamesForAllAssociatedWithDocuments(List<Guid> documentsIds)
    {
        var attachments =
            GetBaseSortedQuery().Where(x => x.DocumentRelation.Any(y => documentsIds.Contains(y.DocumentId.Value))).Select(
            x => new FileResourceEF
            {
                Name = x.Name,
                Id = x.Id
            }
            );

        return new DataAccessResult<FileResource>(mapper.Map<List<FileResource>>(attachments));
    }

    /// <summary>
    /// Overwrites CreatedDate in the database without loading the row, which also moves the record
    /// within the newest-first queries.
    /// </summary>
    public async Task EditCreatedDate(Guid fileResourceId, DateTime createdDate)
    {
        await _context.FileResource.Where(x => x.Id == fileResourceId)
            .ExecuteUpdateAsync(x => x.SetProperty(x => x.CreatedDate, createdDate));
    }

    /// <summary>
    /// Returns one lightweight FileResource per relation row, holding only the file id and the
    /// relation's CreatedDate, or DateTime.MinValue when that date is null; a file linked to two
    /// assets appears twice.
    /// </summary>
    public async Task<List<FileResource>> GetAllRelatedToAssets()
    {
        return await _context.AssetRelation.Where(x => x.FileAttachmentId.HasValue).Select(x => new FileResource
        {
            Id = x.FileAttachmentId.Value,
            CreatedDate = x.CreatedDate.HasValue ? x.CreatedDate.Value : DateTime.MinValue
        }).ToListAsync();
    }

    /// <summary>
    /// Uses the same projection as GetAllRelatedToAssets, over issue relations.
    /// </summary>
    public async Task<List<FileResource>> GetAllRelatedToIssues()
    {
        return await _context.IssueRelation.Where(x => x.FileAttachmentId.HasValue).Select(x => new FileResource
        {
            Id = x.FileAttachmentId.Value,
            CreatedDate = x.CreatedDate.HasValue ? x.CreatedDate.Value : DateTime.MinValue
        }).ToListAsync();
    }
    /// <summary>
    /// Uses the same projection as GetAllRelatedToAssets, over document relations.
    /// </summary>
    public async Task<List<FileResource>> GetAllRelatedToDocuments()
    {
        return await _context.DocumentRelation.Where(x => x.FileAttachmentId.HasValue).Select(x => new FileResource
        {
            Id = x.FileAttachmentId.Value,
            CreatedDate = x.CreatedDate.HasValue ? x.CreatedDate.Value : DateTime.MinValue
        }).ToListAsync();
    }

    /// <summary>
    /// Uses the same projection as GetAllRelatedToAssets, over cost-center relations.
    /// </summary>
    public async Task<List<FileResource>> GetAllRelatedToCostCenters()
    {
        return await _context.CostCenterRelation.Where(x => x.FileAttachmentId.HasValue).Select(x => new FileResource
        {
            Id = x.FileAttachmentId.Value,
            CreatedDate = x.CreatedDate.HasValue ? x.CreatedDate.Value : DateTime.MinValue
        }).ToListAsync();
    }


    /// <summary>
    /// Reads only the content bytes, without tracking; the result is null when the id is unknown or
    /// the stored content is null.
    /// </summary>
    public Task<byte[]> GetContent(Guid id)
    {
        return _context.FileResource
            .AsNoTracking()
            .Where(x => x.Id == id)
            .Select(x => x.Content)
            .FirstOrDefaultAsync();
    }
}
