/*
 * Builds a checked sort clause for the organization grid and runs small lookups for a single
 * organization. The lookups return its contract billing rate, reached through related
 * organizations, one attribute's bit value, and one attribute's dictionary value ids. The sort
 * builder accepts only a public property name of the grid row DTO and a known direction, and
 * returns null for anything else.
 */
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Contexts;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.Core;
using Pelbefen.Web.DTO.Core.Organization;
using LinqKit;
using Kendo.Mvc.UI;
using Kendo.Mvc.Extensions;
using Microsoft.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using System.Collections.Concurrent;
using System.Linq;
using System.Runtime.InteropServices.JavaScript;
using DomainEntity = Pelbefen.Domain.Entities.Organizations.Organization;
using EfEntity = Pelbefen.DataAccess.Entities.Models.OrganizationEF;
using FilterEntity = Pelbefen.Web.DTO.Core.Organization.OrganizationGridInlineDto;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using Kendo.Mvc.UI.Fluent;

namespace Pelbefen.DataAccess.Core.Repositories
{
  public partial class OrganizationDAORepository : CRUDDAORepository<Organization, OrganizationEF>
  {

    private static string? BuildGridSortExpression(string sortProperty, string sortOrder)
    {
      var name = sortProperty.Trim();
      var properties = typeof(FilterEntity).GetProperties(BindingFlags.Public | BindingFlags.Instance);
      // The exact match is tried first, so it wins over a case-insensitive one. The declared
      // casing is what gets returned, so " name " becomes "Name".
      var property = properties.FirstOrDefault(p => p.Name == name)
                     ?? properties.FirstOrDefault(p => string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase));
      if (property == null)
        return null;
      var order = sortOrder.Trim().ToLowerInvariant();
      // The direction has already been lowercased, so "DESC" gives, for example, "Name desc". Any
      // other word yields null.
      if (order != "asc" && order != "ascending" && order != "desc" && order != "descending")
        return null;
      return property.Name + " " + order;
    }

    public async Task<OrganizationContractBillingRate> GetMergedOrganizationContractBillingRate(Guid orgId, DataQuery dataQuery)
    {
      var queryResult = await CreateBaseQueryForGetAll(dataQuery, null);
      // Takes the billing rate of the first relation row with a non-null rate id, in whatever
      // order the database returns those rows.
      var entity = await queryResult.Where(x => x.Id == orgId)
                                  .Select(x => x.OrganizationRelationOrganization.Where(x => x.OrganizationContractBillingRateId != null).Select(x => x.OrganizationContractBillingRate).FirstOrDefault()).FirstOrDefaultAsync();

      // Returns null when the organization or a matching rate is not found.
      return entity != null ? this.mapper.Map<OrganizationContractBillingRate>(entity) : default;
    }

    public async Task<bool?> CheckIfRoomBookerIsActive(Guid organizationId, Guid attributeId)
    {
      // Null when no organization has this id.
      return await this.GetEntityRepository().Where(x => x.Id == organizationId).Select(x => x.AttributeValues.Where(a => a.DefinitionId == attributeId).Select(a => a.BitValue).FirstOrDefault()) .FirstOrDefaultAsync();
    }

    public async Task<List<Guid?>> CheckEquipmenttracking(Guid organizationId, Guid attributeId)
    {
      // Only values carrying a dictionary id are kept. The result is null for an unknown
      // organization and an empty list when it has no matching values.
      return await this.GetEntityRepository().Where(x => x.Id == organizationId).Select(x => x.AttributeValues.Where(a => a.DefinitionId == attributeId && a.DictionaryValueId.HasValue).Select(a => a.DictionaryValueId).ToList()).FirstOrDefaultAsync();
    }


  }
}
