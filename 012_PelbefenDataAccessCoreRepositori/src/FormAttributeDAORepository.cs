/*
 * Queries and bulk-edits form attribute rows, each of which links an attribute id to a form and
 * may have a parent attribute and a tab. Most reads build a filtered IQueryable over the set that
 * GetEntityRepository returns. They pass it with a DataQuery to the base GetAllAsync. The two tab
 * edits load the matching rows into the change tracker, change FormAttributeTabId in memory and
 * persist everything with one SaveChangesAsync.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories;

public class FormAttributeDAORepository(EntityContext context, IMapper mapper) : CRUDDAORepository<FormAttribute, FormAttributeEF>(context, mapper)
{
    protected override DbSet<FormAttributeEF> GetEntityRepository()
    {
        return _context.FormAttribute;
    }

    public async Task<bool> СlearFormTab(Guid tabId)
    {
        // The rows are loaded and tracked so that the single SaveChangesAsync saves the loop's
        // edits. The attributes stay on their form and are only taken off the tab. The method
        // returns true even when no row matched.
        var attrs = await GetEntityRepository().Where(x => x.FormAttributeTabId == tabId).ToListAsync();
        foreach (var attr in attrs)
        {
            attr.FormAttributeTabId = null;
        }
        await _context.SaveChangesAsync();

        return true;
    }
    #region top level
    public Task<DataAccessResult<FormAttribute>> GetAsync(Guid formId, Guid attributeId, Guid? parentAttributeId)
    {
        // When parentAttributeId is null, this matches rows with no parent, because EF Core turns
        // equality with a null parameter into an IS NULL check. An empty DataQuery is passed.
        return base.GetAllAsync(GetEntityRepository().Where(x => x.FormId == formId && x.AttributeId == attributeId && x.ParentId == parentAttributeId), new DataQuery());
    }

    public Task<DataAccessResult<FormAttribute>> GetAllAsync(Guid formId, Guid? parentAttributeId, DataQuery dataQuery)
    {
        return base.GetAllAsync(GetEntityRepository().Where(x => x.FormId == formId && x.ParentId == parentAttributeId), dataQuery);
    }

    public Task<DataAccessResult<FormAttribute>> GetAllAsync(Guid formId, DataQuery dataQuery)
    {
        return base.GetAllAsync(GetEntityRepository().Where(x => x.FormId == formId), dataQuery);
    }



    public Task<DataAccessResult<FormAttribute>> GetAllAsync(List<string> labels, DataQuery dataQuery)
    {
        // Contains on the in-memory list becomes an IN filter on Label, so an empty list matches
        // no rows.
        return base.GetAllAsync(GetEntityRepository().Where(x => labels.Contains(x.Label)), dataQuery);
    }

    public Task<DataAccessResult<FormAttribute>> GetAllForModule(MHModule module, DataQuery dataQuery)
    {
        // The enum is cast to int before the query because Form.Module is compared as an int.
        var mod = (int)module;
        return base.GetAllAsync(GetEntityRepository().Where(x => x.Form.Module == mod), dataQuery);
    }

    public Task<DataAccessResult<FormAttribute>> GetAllForType(int type, DataQuery dataQuery)
    {
        // The inner FirstOrDefault runs as a subquery that picks one default form definition of
        // the given type. Attributes therefore come from that single form even when several
        // definitions qualify.
        return base.GetAllAsync(GetEntityRepository().Where(x => x.FormId == _context.FormDefinition.FirstOrDefault(y => y.Default && y.Type == type).Id), dataQuery);
    }

    public Task<DataAccessResult<FormAttribute>> GetAllForType(int type, Guid issueType, DataQuery dataQuery)
    {
        // The chosen definition must also have a condition of type 13 whose RightOperandValue
        // contains the issue type's Guid string as a substring, so a value that lists several ids
        // still matches.
        int typeCondition = 13;
        return base.GetAllAsync(GetEntityRepository().Where(x =>
                   x.FormId == _context.FormDefinition.FirstOrDefault(y => y.Default && y.Type == type && y.FormDefinitionCondition.Any(c => c.ConditionType == typeCondition && c.RightOperandValue.Contains(issueType.ToString()))).Id),
                   dataQuery);
    }

    public Task<bool> Exists(Guid formId, Guid attributeId)
    {
        return GetEntityRepository().AnyAsync(x => x.FormId == formId && x.AttributeId == attributeId);
    }

    public Task<bool> Exists(Guid formId, Guid attributeId, Guid? parentAttributeId)
    {
        return GetEntityRepository().AnyAsync(x => x.FormId == formId && x.ParentId == parentAttributeId && x.AttributeId == attributeId);
    }
    public Task<DataAccessResult<FormAttribute>> GetAllForIssueFormAsync(DataQuery dataQuery)
    {
        return base.GetAllAsync(GetEntityRepository().Where(x => x.Form.BusinessObject == 0 && x.Form.Module == 0), dataQuery);
    }
    #endregion

    public Task<DataAccessResult<FormAttribute>> GetAllForAttribute(Guid attributeId, DataQuery dataQuery)
    {
        IQueryable<FormAttributeEF> query = GetEntityRepository();
        query = query.Where(x => x.AttributeId == attributeId);
        // Loads each row's Form together with it.
        query = query.Include(x => x.Form);
        return base.GetAllAsync(query, dataQuery);
    }

    public async Task SetFormAttributeTabIdForAttributesWithoutTab(Guid formId, Guid tabId)
    {
        // Only attributes of this form that have no tab are loaded, so rows already on a tab keep
        // that tab.
        var items = await GetEntityRepository().Where(x => x.FormId == formId && x.FormAttributeTabId == null).ToListAsync();
        foreach (var item in items)
        {
            item.FormAttributeTabId = tabId;
        }
        await _context.SaveChangesAsync();
    }

    public async Task<bool> HasAnySubFormAttribute(Guid attributeId)
    {
        // True when any form attribute has the given id as its ParentId, that is, when child rows
        // exist.
        return await GetEntityRepository()
            .AnyAsync(x => x.ParentId == attributeId);
    }
}
