/*
 * Reads and edits the catalogue of rule action types, which are looked up by name, by numeric
 * action code or by module and business object. Most listings load the type's Name and its Entries
 * so the translated names come with each result, and all listings sort by OrderIndex.
 * GetLastOrderIndex and GetRuleActionTypeIndex read single order values. Rename changes the
 * tracked translation entries of one type in place and saves them through the shared context.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.DataAccess.Core.Repositories;

public class RuleActionTypeDAORepository : CRUDDAORepository<RuleActionType, RuleActionTypeEF>
{
    public RuleActionTypeDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {

    }

    protected override DbSet<RuleActionTypeEF> GetEntityRepository()
    {
        return _context.RuleActionType;
    }

    public Task<bool> Exists(string actionName)
    {
        // Checks by exact ActionName without loading the row.
        return _context.RuleActionType.Where(x => x.ActionName == actionName).AnyAsync();
    }

    public Task<bool> Exists(RuleActionTypeEnum actionCode)
    {
        return _context.RuleActionType.Where(x => x.ActionCode == (int)actionCode).AnyAsync();
    }

    /// <summary>
    /// Replaces the base listing so the default listing is sorted by OrderIndex; the other methods
    /// here call the two-argument overload and so bypass this override.
    /// </summary>
    public override Task<DataAccessResult<RuleActionType>> GetAllAsync(DataQuery dataQuery)
    {
        return base.GetAllAsync(_context.RuleActionType.OrderBy(x => x.OrderIndex), dataQuery);
    }

    public Task<DataAccessResult<RuleActionType>> GetAll(string actionName)
    {
        // Including Name and its Entries makes the translated names part of the result.
        return GetAllAsync(_context.RuleActionType.Where(x => x.ActionName == actionName)
        .Include(x => x.Name)
        .Include(x => x.Name.Entries), new DataQuery());
    }

    public Task<DataAccessResult<RuleActionType>> GetAll(int actionCode)
    {
        return GetAllAsync(_context.RuleActionType.Where(x => x.ActionCode == actionCode)
        .Include(x => x.Name)
        .Include(x => x.Name.Entries), new DataQuery());
    }

    public Task<DataAccessResult<RuleActionType>> GetAll(bool showHidden = false)
    {
        // With showHidden set, hidden and visible types are both returned; otherwise hidden ones
        // are filtered out.
        var query = showHidden ? _context.RuleActionType
        .OrderBy(x => x.OrderIndex)
        .Include(x => x.Name)
        .Include(x => x.Name.Entries) : _context.RuleActionType.Where(x => x.Hidden == false)
        .OrderBy(x => x.OrderIndex)
        .Include(x => x.Name)
        .Include(x => x.Name.Entries);

        return GetAllAsync(query, new DataQuery());
    }

    public Task<DataAccessResult<RuleActionType>> GetAll(MHModule module, int? businessObject = null, bool showHidden = false)
    {
        // Unlike the overload above, showHidden here picks either only hidden or only visible
        // types, never both; the module enums are compared as ints.
        var query = _context.RuleActionType.Where(x => (int)x.Module == (int)module && x.Hidden == showHidden);
        // A null businessObject leaves the list unfiltered by business object.
        if (businessObject != null) query = query.Where(x => x.BusinessObject == businessObject);
        query = query
        .Include(x => x.Name)
        .Include(x => x.Name.Entries)
        .OrderBy(x => x.OrderIndex);

        return GetAllAsync(query, new DataQuery());
    }

    public async Task<Guid?> GetTranslationNameIdByActionCode(int code)
    {
        var result = await _context.RuleActionType.Where(x => x.ActionCode == code).Select(x => x.NameId).FirstOrDefaultAsync();

        // Both a missing row and a Guid.Empty id come back as null.
        return result != Guid.Empty ? result : null;
    }

    public async Task<decimal> GetLastOrderIndex()
    {
        // Returns 0 when the table is empty; with indexes 1, 2.5 and 4 it returns 4.
        return await _context.RuleActionType.AsNoTracking().OrderByDescending(x => x.OrderIndex).Select(x => x.OrderIndex).FirstOrDefaultAsync();
    }

    public async Task<decimal> GetRuleActionTypeIndex(int actionTypeCode)
    {
        // Returns 0 when no type has this code, which looks the same as a real index of 0.
        return await _context.RuleActionType.Where(x => x.ActionCode == actionTypeCode).Select(x => x.OrderIndex).FirstOrDefaultAsync();
    }

    public async Task Rename(int actionCode, string en, string pl, string de)
    {
        // The entity is tracked, so the text changes below are written by the save at the end.
        var dbEntity = await GetEntityRepository().Where(x => x.ActionCode == actionCode).Include(x => x.Name.Entries).FirstOrDefaultAsync();

        // Only existing entries in these three languages change; entries in other languages stay
        // as they are and missing ones are not created.
        foreach (var transl in dbEntity.Name.Entries)
        {
            if (transl.LanguageCode == LanguageCode.EN_US)
            {
                transl.Text = en;
            }
            if (transl.LanguageCode == LanguageCode.PL_PL)
            {
                transl.Text = pl;
            }
            if (transl.LanguageCode == LanguageCode.DE_DE)
            {
                transl.Text = de;
            }
        }
        // Saves through the shared context, so any other pending tracked changes in it are saved
        // too.
        await _context.SaveChangesAsync();
    }
}
