/*
 * Serves the change history of configuration items as inline DTOs. Both public queries filter the
 * history set by item, and optionally by attribute, apply the DataQuery and run the shared
 * ToInlineDto projection. The per-item query also counts matches to fill paging data.
 * GetDataFilterBuilder maps the DTO's computed Date, Title and Subtitle members back to entity
 * expressions so filters and sorts on those members can be translated to SQL.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Extensions;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.ConfigurationItemHistory;

namespace Pelbefen.DataAccess.Core.Repositories
{
    /// <summary>
    /// Change log of configuration items: one row per changed attribute. The stamps that do not apply to the
    /// kind of change hold null or DateTime.MinValue, so "set" means later than DateTime.MinValue.
    /// </summary>
    public class ConfigurationItemHistoryDAORepository(EntityContext context, IMapper mapper)
        : CRUDDAORepository<ConfigurationItemHistory, ConfigurationItemHistoryEF>(context, mapper)
    {
        protected override DbSet<ConfigurationItemHistoryEF> GetEntityRepository()
        {
            return _context.ConfigurationItemHistory;
        }

        /// <summary>
        /// History of one configuration item for the inline grid.
        /// </summary>
        public async Task<DataAccessResult<ConfigurationItemHistoryInlineDto>> GetAllForConfigurationItemInline(Guid configurationItemId, DataQuery dataQuery)
        {
            var q = GetEntityRepository().Where(x => x.ConfigurationItemId == configurationItemId);
            // The builder's return value is discarded, so this step matters only through changes
            // it makes to dataQuery.DataSourceRequest. That is why it runs before ApplyDataQuery
            // reads the request.
            GetDataFilterBuilder().BuildAndApply(dataQuery.DataSourceRequest);

            var entities = await ToInlineDto(q.ApplyDataQuery(dataQuery)).ToListAsync();

            var result = new DataAccessResult<ConfigurationItemHistoryInlineDto>(entities);
            // The count starts from the base query with only the request filters applied, without
            // ApplyDataQuery, so sorting and anything else that ApplyDataQuery adds do not affect
            // it.
            var count = await q.ApplyFilter(dataQuery.DataSourceRequest?.Filters).CountAsync();
            result.SetPage(dataQuery.DataSourceRequest?.Page ?? 1);
            // With no request the whole result is described as one page. For example, 37 matching
            // rows give page 1 with a page size of 37.
            result.SetPageSize(dataQuery.DataSourceRequest?.PageSize ?? count);
            result.SetTotalCount(count);
            return result;
        }

        /// <summary>
        /// History of one attribute of one configuration item.
        /// </summary>
        public Task<List<ConfigurationItemHistoryInlineDto>> GetAllForAttributeAndConfigurationItemInline(Guid configurationItemId, Guid attributeId, DataQuery dataQuery)
        {
            // Unlike the per-item method, this returns a bare list with no count and uses no
            // filter builder.
            var q = GetEntityRepository().Where(x => x.ConfigurationItemId == configurationItemId && x.AttributeDefinitionId == attributeId);
            return ToInlineDto(q.ApplyDataQuery(dataQuery)).ToListAsync();
        }

        private IQueryable<ConfigurationItemHistoryInlineDto> ToInlineDto(IQueryable<ConfigurationItemHistoryEF> q)
        {
            // The language is read once into a local, so the projection compares label entries
            // against a captured value rather than reading the context inside the expression.
            var language = _context.UserLanguage;
            // Type checks the author ids first, in the order created, removed, modified, and only
            // then falls back to the dates. A row with only ModifiedAt set is Update, and a row
            // with no ids and both dates at MinValue is Create. Title uses the label text for the
            // user's language and falls back to the attribute name. Date takes the first of
            // CreatedDate and RemovedDate that is later than MinValue, otherwise ModifiedAt.
            // Author is the first non-null of CreatedBy, RemovedBy and ModifiedBy, given as first
            // and last name.
            return q.Select(x => new ConfigurationItemHistoryInlineDto
            {
                Id = x.Id,
                Type = x.CreatedById != null ? (int)AttributeChangeType.Create
                    : x.RemovedById != null ? (int)AttributeChangeType.Delete
                    : x.ModifiedById != null ? (int)AttributeChangeType.Update
                    : x.RemovedDate > DateTime.MinValue ? (int)AttributeChangeType.Delete
                    : x.ModifiedAt > DateTime.MinValue ? (int)AttributeChangeType.Update
                    : (int)AttributeChangeType.Create,
                Title = x.AttributeDefinition.Label.Entries.Where(e => e.LanguageCode == language).Select(e => e.Text).FirstOrDefault() ?? x.AttributeDefinition.Name,
                Subtitle = x.AttributeDefinition.Name,
                OldValueText = x.OldValueText,
                NewValueText = x.NewValueText,
                Date = x.CreatedDate > DateTime.MinValue ? x.CreatedDate : x.RemovedDate > DateTime.MinValue ? x.RemovedDate : x.ModifiedAt,
                Author = x.CreatedBy != null ? x.CreatedBy.Person.FirstName + " " + x.CreatedBy.Person.LastName
                    : x.RemovedBy != null ? x.RemovedBy.Person.FirstName + " " + x.RemovedBy.Person.LastName
                    : x.ModifiedBy != null ? x.ModifiedBy.Person.FirstName + " " + x.ModifiedBy.Person.LastName
                    : null,
                SystemAttributeCode = x.AttributeDefinition.SystemAttributeCode,
            });
        }

        private DataFilterBuilder<ConfigurationItemHistoryEF> GetDataFilterBuilder()
        {
            // Date uses the same stamp choice as ToInlineDto, so filtering or sorting by Date acts
            // on the value the grid shows. Sorting by Id orders by that same date rather than by
            // the key. Members not listed return null from both providers.
            return new DataFilterBuilder<ConfigurationItemHistoryEF>()
                .AddFilterProvider(x => x.Member switch
                {
                    nameof(ConfigurationItemHistoryInlineDto.Date) => BuildDateFilter(x, h => h.CreatedDate > DateTime.MinValue ? h.CreatedDate : h.RemovedDate > DateTime.MinValue ? h.RemovedDate : h.ModifiedAt),
                    nameof(ConfigurationItemHistoryInlineDto.Subtitle) => BuildStringFilter(x, h => h.AttributeDefinition.Name),
                    nameof(ConfigurationItemHistoryInlineDto.Title) => BuildStringFilter(x, h => h.AttributeDefinition.Label.Entries.Where(e => e.LanguageCode == _context.UserLanguage).Select(e => e.Text).FirstOrDefault()),
                    _ => null
                })
                .AddSortProvider(x => x.Member switch
                {
                    nameof(ConfigurationItemHistoryInlineDto.Date) => h => h.CreatedDate > DateTime.MinValue ? h.CreatedDate : h.RemovedDate > DateTime.MinValue ? h.RemovedDate : h.ModifiedAt,
                    nameof(ConfigurationItemHistoryInlineDto.Id) => h => h.CreatedDate > DateTime.MinValue ? h.CreatedDate : h.RemovedDate > DateTime.MinValue ? h.RemovedDate : h.ModifiedAt,
                    nameof(ConfigurationItemHistoryInlineDto.Subtitle) => h => h.AttributeDefinition.Name,
                    nameof(ConfigurationItemHistoryInlineDto.Title) => h => h.AttributeDefinition.Label.Entries.Where(e => e.LanguageCode == _context.UserLanguage).Select(e => e.Text).FirstOrDefault(),
                    _ => null
                });
        }
    }
}
