/*
 * Fetches the documents whose ids are in a given list, skipping removed ones and those without an
 * asset relation to an asset whose UsedById matches the caller's value, then hands the filtered
 * query to ApplyWith and GetAllAsync with the same DataQuery.
 */
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories;

public partial class DocumentDAORepository : CRUDDAORepository<Document, DocumentEF>
{
    public async Task<DataAccessResult<Document>> GetByIdsAsync(List<Guid> ids, Guid usedById, DataQuery dataQuery)
    {
        // An empty ids list matches no rows, and a document needs only one matching relation to be
        // kept.
        var entityRepository = this.GetEntityRepository()
            .Where(x => !x.RemovedDate.HasValue && ids.Contains(x.Id))
            .Where(x => 
                this._context.AssetRelation.Any(y => 
                    y.DocumentId == x.Id &&
                    y.Asset.UsedById == usedById
                )
            );

        // ApplyWith runs before GetAllAsync so that it acts on the already filtered query.
        entityRepository = this.ApplyWith(entityRepository, dataQuery);
        return await GetAllAsync(entityRepository, dataQuery);
    }
}
