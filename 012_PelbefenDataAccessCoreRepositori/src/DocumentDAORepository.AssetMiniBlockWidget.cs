/*
 * Reads, for one asset, every document that is linked to it and not marked removed, and shapes
 * each into a compact widget DTO with its file attachments. The filter, the organization names and
 * the attachment list are all built inside one EF Core projection.
 */
namespace Pelbefen.DataAccess.Core.Repositories;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using LinqKit;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Core.Document;
using Pelbefen.Web.DTO.Core.FileResource;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using Pelbefen.DataAccess.Core.Extensions;


public partial class DocumentDAORepository : CRUDDAORepository<Document, DocumentEF>
{
    /// <summary>
    /// Result holds one entry per matching document, or is empty when the asset has none.
    /// </summary>
    public async Task<List<DocumentMiniBlockDto>?> GetDocumentWidgetMiniBlockForAssetAsync(Guid id)
    {
        // A sender or recipient without a foreign key gets an empty name rather than a null
        // navigation read. Relation rows without a FileAttachmentId add no attachment, so a
        // document with none gets an empty list.
        return await this._context.Document
                       .Where(x => !x.RemovedDate.HasValue
                                && x.AssetRelation.Any(y => y.AssetId == id))
                       .Select(x => new DocumentMiniBlockDto()
                       {
                           Id = (Guid?)x.Id,
                           DocumentKind = DocumentKind.Document,
                           Name = x.Name,
                           Number = x.Number,
                           DateOfWriting = x.DateOfWriting,
                           ReceivedDate = x.ReceivedDate,
                           PostedDate = x.PostedDate,
                           SenderOrganizationName = x.SenderOrganizationId.HasValue ? x.SenderOrganization.Name : "",
                           RecipientOrganizationName = x.RecipientOrganizationId.HasValue ? x.RecipientOrganization.Name : "",
                           Attachments = x.DocumentRelationDocument.Where(x => x.FileAttachmentId.HasValue).Select(x => new FileResourceDto()
                           {
                               Id = x.FileAttachment.Id,
                               Name = x.FileAttachment.Name,
                               ContentType = x.FileAttachment.ContentType,
                               ContentLength = x.FileAttachment.ContentLength,
                           }).ToList(),
                       })
                       .ToListAsync();
    }
}
