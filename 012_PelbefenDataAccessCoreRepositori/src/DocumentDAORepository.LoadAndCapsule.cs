/*
 * Loads documents from a given id list that are not removed and that have at least one asset
 * relation whose asset is managed by, or used by, a given id. It then turns them into results
 * through GetCapsuled. Both public loaders build a filtered query, pass it through ApplyWith with
 * the caller's DataQuery, and hand it to LoadAndCapsule. LoadAndCapsule may sort the rows in
 * memory by the projected Document fields before capsuling them one by one.
 */
using AutoMapper;
using LinqKit;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Core.Services;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Core.Document;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class DocumentDAORepository : CRUDDAORepository<Document, DocumentEF>
    {

        /// <summary>
        /// Returns only documents whose id is in ids, that have no RemovedDate, and that are linked
        /// through AssetRelation to an asset whose ManagedById equals managedById. Ids that fail
        /// any of these tests are silently left out rather than reported.
        /// </summary>
        public async Task<DataAccessResult<Document>> LoadManagedByMe(List<Guid> ids, Guid managedById, DataQuery dataQuery)
        {
            var entities = GetEntityRepository()
                .Where(x => !x.RemovedDate.HasValue && ids.Contains(x.Id))
                .Where(x => _context.AssetRelation.Any(y => y.DocumentId == x.Id && y.Asset.ManagedById == managedById));
            // ApplyWith runs before LoadAndCapsule, so whatever it adds to the query is part of
            // both database reads made there.
            entities = ApplyWith(entities, dataQuery);

            return await LoadAndCapsule(entities, dataQuery);
        }

        /// <summary>
        /// Mirrors LoadManagedByMe, but matches the linked asset's UsedById instead of its
        /// ManagedById.
        /// </summary>
        public async Task<DataAccessResult<Document>> LoadUsedByMe(List<Guid> ids, Guid usedById, DataQuery dataQuery)
        {
            var entities = GetEntityRepository()
                .Where(x => !x.RemovedDate.HasValue && ids.Contains(x.Id))
                .Where(x => _context.AssetRelation.Any(y => y.DocumentId == x.Id && y.Asset.UsedById == usedById));
            entities = ApplyWith(entities, dataQuery);

            return await LoadAndCapsule(entities, dataQuery);
        }

        /// <summary>
        /// Keeps only the Value of each pair and joins them with commas, dropping the labels, so
        /// [("a","1"),("b","2")] gives "1,2". An empty list gives an empty string.
        /// </summary>
        private static string JoinStrings(List<(string Label, string Value)> input)
        {
            return string.Join(",", input.Select(y => y.Value));
        }

        /// <summary>
        /// Reads the query once as entities, and again as projected Documents when sorting is
        /// requested. The projection only supplies the fields that sorting can use. Results come
        /// from GetCapsuled on the entities, one per row.
        /// </summary>
        private async Task<DataAccessResult<Document>> LoadAndCapsule(IQueryable<DocumentEF> entities, DataQuery dataQuery)
        {
            // Errors from failed capsules collect here; the read-success message is added only if
            // none occur.
            var result = new DataAccessResult<Document>();

            // Load original entities for sorting
            var entityList = await entities.ToListAsync();

            // Map to DTOs
            var query = entities.Select(p => new Document
            {
                Id = p.Id,
                Number = p.Number,
                Subnumber =  p.Subnumber,
                RegisteredAt = p.RegisteredAt,
                Title = p.Title,
                Comment = p.Comment,
                ModifiedDate = p.ModifiedDate,
                Type = p.DocumentType == null ? null : new DocumentType
                {
                    Id = p.DocumentType.Id,
                    Name = p.DocumentType.Name
                },

                IssuerId = p.Issuer == null ? null : p.Issuer.Id,
                ProcessingPurpose = p.ProcessingPurpose == null ? null : new DocumentRelationDocumentCatalog
                {
                    Id = p.ProcessingPurpose.Id,
                    Number = p.ProcessingPurpose.Number,
                    Title = p.ProcessingPurpose.Title
                }
            });

            // Apply sorting using helper
            if (dataQuery.Sortings.Any(x => x.SortQuery.SortValue != SortValue.None))
            {
                // Convert query to list for dynamic sorting
                var dtoList = await query.ToListAsync();

                // Apply sorting helper
                var sortedDtos = dataQuery.Sortings.ApplyDynamicSortingInMemory(dtoList);

                // Map sorted DTO list back to entity list for capsuling
                var sortedEntities = new List<DocumentEF>();
                // Rebuilds the entity order from the sorted projections by matching Id. Single
                // needs exactly one entity with each Id in entityList.
                foreach (var dto in sortedDtos)
                {
                    var originalEntity = entityList.Single(x => x.Id == dto.Id);
                    sortedEntities.Add(originalEntity);
                }

                // Capsule results
                result.Result = new List<Document>();
                foreach (var entity in sortedEntities)
                {
                    var res = GetCapsuled(entity);
                    // A failed capsule adds an error and skips that document, while the rest are
                    // still returned.
                    if (res.Success)
                        result.Result.Add(res.Result);
                    else
                        result.AddErrorMessage();
                }

                // Partial results still come back, but then without the read-success message.
                if (result.Errors == null || !result.Errors.Any())
                    result.AddInformationMessage(MessageConstants.ReadSuccess);

                return result;
            }
            else
            {
                // No sorting needed
                result.Result = new List<Document>();
                // With no active sorting, the order is whatever the query returned, and the
                // projection is never run.
                foreach (var entity in entityList)
                {
                    var res = GetCapsuled(entity);
                    if (res.Success)
                        result.Result.Add(res.Result);
                    else
                        result.AddErrorMessage();
                }

                if (result.Errors == null || !result.Errors.Any())
                    result.AddInformationMessage(MessageConstants.ReadSuccess);

                return result;
            }
        }


    }
}
