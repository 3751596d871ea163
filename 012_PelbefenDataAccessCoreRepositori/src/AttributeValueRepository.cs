/*
 * Looks up suggestion strings for attribute values and writes one value per record and attribute.
 * GetAllHintsAsync picks the attribute value table that matches the requested business object type
 * and runs the same filter on it. Each public EditDictionaryAttributeValueAsync overload turns its
 * value into an update action and a data type. It then passes them to the private generic
 * overload, which finds or creates the row and saves the context.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Core.AttributeValues.Queries;

namespace Pelbefen.DataAccess.Core.Repositories
{
  public class AttributeValueRepository : BaseDAORepository
  {
    public AttributeValueRepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {
    }

    #region Get

    /// <summary>
    /// Returns up to ten StringValue entries of the given attribute that contain the typed text.
    /// Both sides are lowered before comparing, so typing "SER" matches a stored "Server-01". Each
    /// branch queries a different table with the same filter and builds the list synchronously with
    /// ToList.
    /// </summary>
    public virtual async Task<List<string>> GetAllHintsAsync(GetAttributeValueHintListQuery dataQuery)
    {
      if (dataQuery.BusinessObjectType == BusinessObjectType.Asset)
      {
        // No ordering is applied before Take(10), so the database decides which ten matches come
        // back. Duplicate strings from different rows are kept.
        return _context.AssetAttributeValue
          .Where(v => v.DefinitionId == dataQuery.AttributeId &&
                      v.StringValue.ToLower().Contains(dataQuery.StringValue.ToLower()))
          .Take(10)
          .Select(x => x.StringValue)
          .ToList();
      }

      if (dataQuery.BusinessObjectType == BusinessObjectType.ConfigurationItem)
      {
        return _context.ConfigurationItemAttributeValues
          .Where(v => v.DefinitionId == dataQuery.AttributeId &&
                      v.StringValue.ToLower().Contains(dataQuery.StringValue.ToLower()))
          .Take(10)
          .Select(x => x.StringValue)
          .ToList();
      }

      if (dataQuery.BusinessObjectType == BusinessObjectType.CIRelation)
      {
        return _context.ConfigurationItemRelationAttributeValue
          .Where(v => v.DefinitionId == dataQuery.AttributeId &&
                      v.StringValue.ToLower().Contains(dataQuery.StringValue.ToLower()))
          .Take(10)
          .Select(x => x.StringValue)
          .ToList();
      }

      if (dataQuery.BusinessObjectType == BusinessObjectType.Contact)
      {
        return _context.ContactAttributeValue
          .Where(v => v.DefinitionId == dataQuery.AttributeId &&
                      v.StringValue.ToLower().Contains(dataQuery.StringValue.ToLower()))
          .Take(10)
          .Select(x => x.StringValue)
          .ToList();
      }

      if (dataQuery.BusinessObjectType == BusinessObjectType.CostCenter)
      {
        return _context.CostCenterAttributeValue
          .Where(v => v.DefinitionId == dataQuery.AttributeId &&
                      v.StringValue.ToLower().Contains(dataQuery.StringValue.ToLower()))
          .Take(10)
          .Select(x => x.StringValue)
          .ToList();
      }

      if (dataQuery.BusinessObjectType == BusinessObjectType.Document)
      {
        return _context.DocumentAttributeValues
          .Where(v => v.DefinitionId == dataQuery.AttributeId &&
                      v.StringValue.ToLower().Contains(dataQuery.StringValue.ToLower()))
          .Take(10)
          .Select(x => x.StringValue)
          .ToList();
      }

      if (dataQuery.BusinessObjectType == BusinessObjectType.Issue)
      {
        return _context.IssueAttributeValue
          .Where(v => v.DefinitionId == dataQuery.AttributeId &&
                      v.StringValue.ToLower().Contains(dataQuery.StringValue.ToLower()))
          .Take(10)
          .Select(x => x.StringValue)
          .ToList();
      }

      if (dataQuery.BusinessObjectType == BusinessObjectType.Organization)
      {
        return _context.OrganizationAttributeValue
          .Where(v => v.DefinitionId == dataQuery.AttributeId &&
                      v.StringValue.ToLower().Contains(dataQuery.StringValue.ToLower()))
          .Take(10)
          .Select(x => x.StringValue)
          .ToList();
      }

      if (dataQuery.BusinessObjectType == BusinessObjectType.Person)
      {
        return _context.PersonAttributeValue
          .Where(v => v.DefinitionId == dataQuery.AttributeId &&
                      v.StringValue.ToLower().Contains(dataQuery.StringValue.ToLower()))
          .Take(10)
          .Select(x => x.StringValue)
          .ToList();
      }

      if (dataQuery.BusinessObjectType == BusinessObjectType.Agent)
      {
        return _context.AgentAttributeValue
            .Where(v => v.DefinitionId == dataQuery.AttributeId &&
                        v.StringValue.ToLower().Contains(dataQuery.StringValue.ToLower()))
            .Take(10)
            .Select(x => x.StringValue)
            .ToList();
      }

      // Business object types that no branch above handles raise NotImplementedException instead
      // of returning an empty list.
      throw new NotImplementedException();
    }

    #endregion

    #region Modify

    /// <summary>
    /// Upserts the single value held by one record for one attribute. The existing row is matched
    /// by parent and definition; if none exists, a new row is created for the current
    /// DralaDexId. Returns the count of rows written by SaveChangesAsync.
    /// </summary>
    private async Task<int> EditDictionaryAttributeValueAsync<TParent>(Guid parentId, Guid attributeId,
      Action<AttributeValueEF<TParent>> updateAction, AttributeDataType dataType) where TParent : class
    {
      // The generic entity type selects the table, so the context must map an AttributeValueEF for
      // TParent.
      var dbSet = _context.Set<AttributeValueEF<TParent>>();
      // Only the first row for this parent and definition is used, because one value per pair is
      // expected.
      var existing = await dbSet.FirstOrDefaultAsync(x => x.ParentId == parentId && x.DefinitionId == attributeId);

      if (existing != null)
      {
        // The context tracks this row, so changing it here is enough for SaveChangesAsync to write
        // it. Its stored DataType is left unchanged.
        updateAction(existing);
      }
      else
      {
        var ne = new AttributeValueEF<TParent>
        {
          Id = Guid.NewGuid(),
          DralaDexId = _context.DralaDexId,
          ParentId = parentId,
          DefinitionId = attributeId,
          DataType = dataType
        };
        // The value is set before AddAsync, so the new row is already filled in when it starts
        // being tracked.
        updateAction(ne);
        await dbSet.AddAsync(ne);
      }

      // The returned count covers every pending change in the context, not only this row, so it
      // can be more than one.
      return await _context.SaveChangesAsync();
    }

    public Task<int> EditDictionaryAttributeValueAsync<TParent>(Guid parentId, Guid attributeId,
      Guid dictionaryValueId) where TParent : class =>
      EditDictionaryAttributeValueAsync<TParent>(parentId, attributeId, e =>
        {
          // DataType DictionaryValue is applied only when a new row is created.
          e.DictionaryValueId = dictionaryValueId;
        },
        AttributeDataType.DictionaryValue);

    public Task<int> EditDictionaryAttributeValueAsync<TParent>(Guid parentId, Guid attributeId,
      string dictionaryValue) where TParent : class =>
      EditDictionaryAttributeValueAsync<TParent>(parentId, attributeId, e =>
        {
          // The text goes to StringValue, the column that GetAllHintsAsync searches.
          e.StringValue = dictionaryValue;
        },
        AttributeDataType.String);

    public Task<int> EditDictionaryAttributeValueAsync<TParent>(Guid parentId, Guid attributeId, double dictionaryValue)
      where TParent : class =>
      EditDictionaryAttributeValueAsync<TParent>(parentId, attributeId, e =>
        {
          // The number is stored both as text, formatted in the current culture by ToString, and
          // as NumericValue. For 2.5, NumericValue is 2.5 and StringValue is "2.5" under a culture
          // that uses a dot separator, and the row is typed String.
          e.StringValue = dictionaryValue.ToString();
          e.NumericValue = dictionaryValue;
        },
        AttributeDataType.String);

    #endregion
  }
}
