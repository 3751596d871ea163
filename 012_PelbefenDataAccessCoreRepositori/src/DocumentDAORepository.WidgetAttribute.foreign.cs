/*
 * Adds to the document repository a lookup of one document's widget attributes. The shared CRUD
 * handler does the filtered, include-aware read and mapping, and its list result is then reduced
 * to a single-item result.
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
    /// Returns NotFound when no document has this id, otherwise Success with the first match.
    /// </summary>
    public async Task<DataAccessResult<DocumentWidgetAttributeDto>> GetDocumentWidgetAttributeAsync(Guid id)
    {
        // The read filters on the single id and loads the AssetRelation navigation with no deeper
        // levels. The continuation builds a new result from the first mapped row, so only
        // StatusCode and Data are set and nothing else from the handler's result carries over.
        return await this._crudHandler.AdvancedReadIncludeAsync<DocumentWidgetAttributeDto>(
            filter: new FilterDescriptor(new LambdaFilterExpression<DocumentEF>(null, x => x.Id == id)),
            includes: new IncludeProperty()
            {
                PropertyName = nameof(DocumentEF.AssetRelation),
                IncludeSubProperties = [],
            }).ContinueWith(task => task.Result.Data.FirstOrDefault() == null
            ? new DataAccessResult<DocumentWidgetAttributeDto>() { StatusCode = PelbefenStatusCode.NotFound }
            : new DataAccessResult<DocumentWidgetAttributeDto>() { StatusCode = PelbefenStatusCode.Success, Data = task.Result.Data.FirstOrDefault() });
    }
}
