/*
 * Reads and updates the links between protocol files, protocol definitions, persons and assets,
 * and maps them to the web DTOs. ProtocolDAORepository extends the generic CRUD repository over
 * the ProtocolRelation set. Its two list methods narrow the base query, run the request's paging,
 * sorting and filtering through ApplyDataQuery, and project each row to ProtocolDto. A second
 * query counts the rows for the total. The other methods look up the newest relation of an asset
 * by CreatedDate, find relations by file, or stamp confirmation data onto every relation of one
 * file.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Domain.Specifications.Protocols;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.CMDB.Protocol.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class ProtocolDAORepository : CRUDDAORepository<ProtocolRelation, ProtocolRelationEF>
    {
        public ProtocolDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Supplies the set that the inherited CRUD operations work on, so they act on the same
        /// ProtocolRelation table that the queries below read directly.
        /// </summary>
        protected override DbSet<ProtocolRelationEF> GetEntityRepository()
        {
            return _context.ProtocolRelation;
        }

        /// <summary>
        /// Lists protocol relations for the user portal, keeping only rows tied to a person, and
        /// limits them by access levels when a list is given.
        /// </summary>
        public async Task<DataAccessResult<ProtocolDto>> GetAllUserPortalProtocols(DataQuery dataQuery, List<ProtocolDataAccessLevel> accessLevels = null!)
        {

            IQueryable<ProtocolRelationEF> query = _context.ProtocolRelation;

            // Relations without a PersonId are left out here, so PersonFullName in the projection
            // is never empty in this list.
            query = query.Where(x => x.PersonId.HasValue);

            if (accessLevels != null)
            {
                var protocolAccessibleSpecification = new ProtocolAccessibleSpecification(accessLevels);
                query = query.Where(protocolAccessibleSpecification.ToExpression());
            }

            // The custom filter and sort providers are registered on a builder, which is then
            // built against the request's DataSourceRequest.
            var filterBuilder = new DataFilterBuilder<ProtocolRelationEF>();


            ApplyDataSourceRequestFilter(filterBuilder);

            ApplyDataSourceRequestSort(filterBuilder);

            filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);

            query.Include(x => x.ConfirmationBy);

            // Projects in the database query itself, so navigation values such as File.Name and
            // ProtocolDefinition.Name come through the Select rather than through loaded entities.
            // A relation with no confirmer gets an empty ConfirmationByFullName instead of null.
            var models = await query.ApplyDataQuery(dataQuery).Select(x => new ProtocolDto
            {
                Id = x.Id,
                FileId = x.File.Id,
                FileName = x.File.Name,
                Type = x.ProtocolDefinition.Type,
                Name = x.ProtocolDefinition.Name,
                ProtocolParameters = x.ProtocolDefinition.ProtocolParameters,
                CreatedDate = x.CreatedDate,
                OrderIndex = x.ProtocolDefinition.OrderIndex,
                ConfirmationDate = x.ConfirmationDate,
                ConfirmationByFullName = x.ConfirmationById != null ? x.ConfirmationBy.FullName : "",
                PersonFullName = x.PersonId.HasValue ? x.Person.FullName : "",
            }).ToListAsync();

            DataAccessResult<ProtocolDto> _result = new(models);

            // The total is a separate CountAsync over the same narrowed query. It applies the
            // request's sorts, filters and includes directly rather than through ApplyDataQuery.
            _result.SetTotalCount(await query.ApplySorts(dataQuery.DataSourceRequest?.Sorts).ApplyFilter(dataQuery.DataSourceRequest?.Filters).ApplyIncludes(dataQuery.With).CountAsync());

            return _result;
        }

        /// <summary>
        /// Lists protocol relations for any caller. It can be narrowed by person, by asset and by
        /// access levels, and any of these filters that are present are combined with AND.
        /// </summary>
        public async Task<DataAccessResult<ProtocolDto>> GetAllProtocols(DataQuery dataQuery, List<ProtocolDataAccessLevel> accessLevels = null!)
        {
            IQueryable<ProtocolRelationEF> query = _context.ProtocolRelation;

            // Only a GetProtocolListQuery carries PersonId and AssetId. For any other DataQuery
            // both stay null, and no person or asset filter is added.
            Guid? personId = (dataQuery is GetProtocolListQuery) ? (dataQuery as GetProtocolListQuery).PersonId : null;

            if (personId != null)
            {
                query = query.Where(x => x.PersonId == personId);
            }

            Guid? assetId = (dataQuery is GetProtocolListQuery) ? (dataQuery as GetProtocolListQuery).AssetId : null;

            if (assetId != null)
            {
                query = query.Where(x => x.AssetId == assetId);
            }

            if (accessLevels != null)
            {
                var protocolAccessibleSpecification = new ProtocolAccessibleSpecification(accessLevels);
                query = query.Where(protocolAccessibleSpecification.ToExpression());
            }
 

            var filterBuilder = new DataFilterBuilder<ProtocolRelationEF>();


            ApplyDataSourceRequestFilter(filterBuilder);

            ApplyDataSourceRequestSort(filterBuilder);

            filterBuilder.BuildAndApply(dataQuery.DataSourceRequest);


            query.Include(x => x.ConfirmationBy);

            // Same projection as the user portal list, so both methods return identically shaped
            // ProtocolDto rows.
            var models = await query.ApplyDataQuery(dataQuery).Select(x => new ProtocolDto
            {
                Id = x.Id,
                FileId = x.File.Id,
                FileName = x.File.Name,
                Type = x.ProtocolDefinition.Type,
                Name = x.ProtocolDefinition.Name,
                ProtocolParameters = x.ProtocolDefinition.ProtocolParameters,
                CreatedDate = x.CreatedDate,
                OrderIndex = x.ProtocolDefinition.OrderIndex,
                ConfirmationDate = x.ConfirmationDate,
                ConfirmationByFullName = x.ConfirmationById != null ? x.ConfirmationBy.FullName : "",
                PersonFullName = x.PersonId.HasValue ? x.Person.FullName : "",
            }).ToListAsync();

            DataAccessResult<ProtocolDto> _result = new(models);

            _result.SetTotalCount(await query.ApplySorts(dataQuery.DataSourceRequest?.Sorts).ApplyFilter(dataQuery.DataSourceRequest?.Filters).ApplyIncludes(dataQuery.With).CountAsync());

            return _result;
        }

        /// <summary>
        /// Marks every relation that shares the given file as confirmed by the person at the given
        /// time. A file with several relations, for example one per asset, gets all of them
        /// updated.
        /// </summary>
        public async Task SetConfirmedProtocolToRelations(Guid personId, Guid protocolFileId, DateTime nowDateTime)
        {
            // The relations are loaded with tracking, because the loop changes them in memory.
            // Nothing is saved here, so the changes reach the database only when the context is
            // saved.
            var manyProtocolsRelations = (await GetEntityRepository().Where(x => x.FileId == protocolFileId).ToListAsync())!;

            foreach(var protocolRelation in manyProtocolsRelations)
            {
                protocolRelation.ConfirmationById = personId;
                protocolRelation.ConfirmationDate = nowDateTime;
            }

        }

        /// <summary>
        /// Turns a request filter on one of the DTO-facing members into an expression on the
        /// entity's related data. Text matches are case-insensitive, because both the value and the
        /// column are upper-cased.
        /// </summary>
        private void ApplyDataSourceRequestFilter(DataFilterBuilder<ProtocolRelationEF> filterBuilder)
        {

            filterBuilder.AddFilterProvider(new DataFilterBuilder<ProtocolRelationEF>.FilterExpressionProvider(x =>
            {
                // A null filter value becomes an empty string, and every name contains an empty
                // string, so a text filter with no value matches every row.
                var v = (x.Value?.ToString() ?? "").ToString().ToUpper();

                if (x.Member == "Name")
                {
                    return y => y.ProtocolDefinition.Name.ToUpper().Contains(v);
                }
                else if (x.Member == "FileName")
                {
                    return y => y.File.Name.ToUpper().Contains(v);
                }
                else if (x.Member == "OrderIndex")
                {
                    // For the value "3", vInt is 3 and only definitions with OrderIndex 3 match.
                    // Text that is not a whole number makes int.Parse throw FormatException.
                    var vInt = int.Parse(v);
                    return y => y.ProtocolDefinition.OrderIndex == vInt;
                }
                else if (x.Member == "PersonFullName")
                {
                    // The name is built as first name, a space, then last name. A value such as "x
                    // y" therefore matches a person whose upper-cased "FIRST LAST" contains "X Y".
                    return y => (y.Person.FirstName + " " + y.Person.LastName).ToUpper().Contains(v);
                }

                // Any other member gets null, so no custom expression is supplied for it.
                return null!;
            }));
        }
        /// <summary>
        /// Maps the same four DTO members to sort keys on related entities. PersonFullName sorts by
        /// the joined first and last name, so rows order by first name before last name.
        /// </summary>
        private void ApplyDataSourceRequestSort(DataFilterBuilder<ProtocolRelationEF> filterBuilder)
        {
            filterBuilder.AddSortProvider(new DataFilterBuilder<ProtocolRelationEF>.SortExpressionProvider(x =>
            {

                if (x.Member == "Name")
                {
                    return y => y.ProtocolDefinition.Name;
                }
                else if (x.Member == "FileName")
                {
                    return y => y.File.Name;
                }
                else if (x.Member == "OrderIndex")
                {
                    return y => y.ProtocolDefinition.OrderIndex;
                }
                else if (x.Member == "PersonFullName")
                {
                    return y => (y.Person.FirstName + " " + y.Person.LastName);
                }

                return null!;
            }));
        }

        /// <summary>
        /// Takes the file of the newest relation for the asset, then checks whether any relation on
        /// that file points to the given person.
        /// </summary>
        public async Task<bool> IsAssetProtocolRelatedToPerson(Guid assetId, Guid? personId)
        {
            //latest protocol will be returned
            var fileId = await _context.ProtocolRelation.Where(x => x.AssetId == assetId).OrderByDescending(x => x.CreatedDate).AsNoTracking().Select(x => x.FileId).FirstOrDefaultAsync();

            return await _context.ProtocolRelation.Where(x => x.FileId == fileId && x.PersonId == personId).AnyAsync();
        }
        /// <summary>
        /// Returns the file of the newest relation for the asset.
        /// </summary>
        public async Task<Guid?> GetLastAddedAssetProtocolFileResourceId(Guid assetId)
        {
            //latest protocol will be returned
            var guid = await _context.ProtocolRelation.Where(x => x.AssetId == assetId).OrderByDescending(x => x.CreatedDate).Select(x => x.FileId).FirstOrDefaultAsync();
            // FirstOrDefaultAsync yields Guid.Empty when the asset has no relations, and that
            // value is turned into null for callers.
            return guid == Guid.Empty ? null : guid;
        }

        /// <summary>
        /// Finds the definition behind the asset's newest relation, using a no-tracking read for
        /// the lookup of its id.
        /// </summary>
        public async Task<ProtocolDefinitionEF?> GetLastGeneratedAssetProtocolAsync(Guid assetId)
        {
            var protocolId = await _context.ProtocolRelation.AsNoTracking().Where(x => x.AssetId == assetId).OrderByDescending(x => x.CreatedDate).Select(x => x.ProtocolDefinitionId).FirstOrDefaultAsync();

            return await _context.ProtocolDefinition.FirstOrDefaultAsync(x => x.Id == protocolId);
        }

        /// <summary>
        /// Reduces the newest definition to its type. The definition's Type is cast to
        /// ProtocolType, and null is returned when no definition is found.
        /// </summary>
        public async Task<ProtocolType?> GetLastGeneratedAssetProtocolTypeAsync(Guid assetId)
        {
            //latest protocol will be returned
            var protocol = await GetLastGeneratedAssetProtocolAsync(assetId);

            if (protocol == null)
            {
                return null;
            }

            return (ProtocolType)protocol.Type;
        }
        /// <summary>
        /// Returns the assets on a file that are currently used by the person and whose receipt has
        /// not been confirmed. Relations without an asset are skipped.
        /// </summary>
        public async Task<List<Guid?>> GetAllAssetIdsFromProtocolFileNotConfirmedReceiptAsync(Guid protocolFileId, Guid PersonId)
        {
            return await _context.ProtocolRelation.Include("Asset").AsNoTracking().Where(x => x.FileId == protocolFileId && x.AssetId != null && x.Asset.UsedById == PersonId && x.Asset.ReceiptConfirmationById == null).Select(x => x.AssetId).ToListAsync();
        }
        /// <summary>
        /// Returns the assets on a file that are no longer used by anyone but have a previous user,
        /// and whose return has not been confirmed. The person argument is not part of this filter.
        /// </summary>
        public async Task<List<Guid?>> GetAllAssetIdsFromProtocolFileNotConfirmedReturnAsync(Guid protocolFileId, Guid PersonId)
        {
            return await _context.ProtocolRelation.Include("Asset").AsNoTracking().Where(x => x.FileId == protocolFileId && x.AssetId != null && x.Asset.UsedById == null && x.Asset.OldUsedById != null && x.Asset.ReturnConfirmationById == null).Select(x => x.AssetId).ToListAsync();
        }

        /// <summary>
        /// Any relation of the file gives the definition id, since the first row found is used.
        /// Guid.Empty, meaning no relation exists, returns null without a second query.
        /// </summary>
        public async Task<ProtocolDefinitionEF?> GetProtocolDefinitionByFileIdAsync(Guid fileId)
        {
            var protocolId = await _context.ProtocolRelation.Where(x => x.FileId == fileId).Select(x => x.ProtocolDefinitionId).FirstOrDefaultAsync();

            if (protocolId == Guid.Empty) return null;

            return await _context.ProtocolDefinition.AsNoTracking().FirstOrDefaultAsync(x => x.Id == protocolId);
        }

        /// <summary>
        /// Counts how many relations link the person to one protocol definition.
        /// </summary>
        public async Task<int> GetProtocolCountPerPerson(Guid personId, Guid protocolDefinitionId)
        {
            return await _context.ProtocolRelation.Where(x => x.PersonId == personId && x.ProtocolDefinitionId == protocolDefinitionId).CountAsync();
        }

        public async Task<List<ProtocolForAdvancedViewDto>> GetByFileId(Guid fileId)
        {
            // Take(1) keeps at most one relation, so the returned list is empty or has a single
            // item describing the file.
            return await _context.ProtocolRelation.Where(x => x.FileId == fileId).Take(1).Select(x => new ProtocolForAdvancedViewDto()
            {
                Parameters = x.Parameters,
                FileId = x.FileId,
                FileName = x.File.Name,
                ProtocolDefinitionId = x.ProtocolDefinitionId,
                ProtocolDefinitionDataType = x.ProtocolDefinition.DataType,
                LanguageCode = x.LanguageCode,
            }).ToListAsync();
        }
    }
}
