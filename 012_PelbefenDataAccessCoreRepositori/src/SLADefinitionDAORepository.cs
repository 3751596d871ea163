/*
 * Serves service-level definitions to callers, mapping each database row to its domain type
 * through the CRUD base class. Grid queries get custom sort and filter rules for the action and
 * for text translated into the user's language. Lookups return the rows for one action or one
 * definition's name or action. Cloning loads a definition untracked, gives it, its two
 * translations, their entries and its conditions new ids, then stores them all as new rows.
 */
using AutoMapper;

using Kendo.Mvc;
using Kendo.Mvc.Extensions;

using LinqKit;

using Microsoft.EntityFrameworkCore;

using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

using System.Linq.Expressions;

namespace Pelbefen.DataAccess.Core.Repositories
{
  public partial class SLADefinitionDAORepository : CRUDDAORepository<SLADefinition, SLADefinitionEF>
  {
    public SLADefinitionDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// The CRUD base class reads and writes through this set.
    /// </summary>
    protected override DbSet<SLADefinitionEF> GetEntityRepository()
    {
      return _context.SLADefinition;
    }

    public override Task<DataAccessResult<SLADefinition>> GetAllAsync(DataQuery dataQuery)
    {
      // The default order groups definitions by action and then by their position within it.
      var query = _context.SLADefinition
        .OrderBy(x => x.SLAAction)
        .ThenBy(x => x.OrderIndex);

      // Apply filter and sort for Kendo grid
      if(dataQuery.DataSourceRequest is not null )
      {
        // Maps grid column names that exist only on the domain type to expressions on the entity,
        // and returns null for any other member.
        new DataFilterBuilder<SLADefinitionEF>()
          .AddSortProvider(descriptor =>
          {
            if(descriptor.Member == "SLAActionDisplay")
            {
              return sla => sla.SLAAction;
            }
            if(descriptor.Member == "NameTranslated")
            {
              // Sorts by the entry whose language code matches the current user's language.
              return sla => sla.Name.Entries.Where(x => x.LanguageCode == _context.UserLanguage).FirstOrDefault()!.Text;
            }
            if(descriptor.Member == "DescriptionTranslated")
            {
              return sla => sla.Description.Entries.Where(x => x.LanguageCode == _context.UserLanguage).FirstOrDefault()!.Text;
            }

            return null;
          })
          .AddFilterProvider(filter =>
          {
            // Upper-casing both sides makes the match case-insensitive, so a filter "esc" matches
            // the text "Escalate".
            var value = filter.Value?.ToString()?.ToUpper() ?? string.Empty;
            if(filter.Member == "NameTranslated")
            {
              return sla => sla.Name.Entries
                .Where(x => x.LanguageCode == _context.UserLanguage && x.Text.ToUpper().Contains(value))
                .Any();
            }
            if(filter.Member == "DescriptionTranslated")
            {
              return sla => sla.Description.Entries
                .Where(x => x.LanguageCode == _context.UserLanguage && x.Text.ToUpper().Contains(value))
                .Any();
            }

            return null;
          })
          .BuildAndApply(dataQuery.DataSourceRequest);
      }

      return base.GetAllAsync(query, dataQuery);
    }

    /// <summary>
    /// The enum is cast to int for the comparison, so an actionId of 2 selects rows whose action
    /// has value 2, ordered by their index.
    /// </summary>
    public Task<DataAccessResult<SLADefinition>> GetAll(int actionId)
    {
      return GetAllAsync(GetEntityRepository()
        .Where(x => (int)x.SLAAction == actionId)
        .OrderBy(x => x.OrderIndex), new DataQuery());
    }

    public Task<DataAccessResult<SLADefinition>> GetAll(int actionId, DataQuery dataQuery)
    {
      return GetAllAsync(GetEntityRepository()
        .Where(x => (int)x.SLAAction == actionId)
        .OrderBy(x => x.OrderIndex), dataQuery);
    }

    /// <summary>
    /// The rows are loaded untracked, so changing their ids and adding them again inserts new rows
    /// instead of updating the loaded ones.
    /// </summary>
    public async Task<DataAccessResult<SLADefinition>> GetAsNoTrackingAsync(List<Guid> ids, DataQuery dataQuery)
    {
      return await base.GetAllAsync(
        GetEntityRepository()
          .Where(x => ids.Contains(x.Id))
          .AsNoTracking(),
          dataQuery
      );
    }

    public async Task<string> GetSLAName(Guid id)
    {
      // Reads the language once into a local, and the query uses that value.
      var userLanguage = _context.UserLanguage;

      // Yields null when no row has this id or its name has no entry in the user's language.
      return await GetEntityRepository()
        .Where(x => x.Id == id)
        .Select(x => x.Name.Entries
                .Where(e => e.LanguageCode == userLanguage)
                .Select(e => e.Text)
                .FirstOrDefault())
        .FirstOrDefaultAsync();
    }

    public async Task<SLADefinitionAction> GetSLAAction(Guid id)
    {
      // When no row matches, this yields the enum's default value rather than throwing.
      return await GetEntityRepository()
        .Where(x => x.Id == id)
        .Select(x => x.SLAAction)
        .FirstOrDefaultAsync();
    }

    public override async Task<Guid> CloneAsync(Guid id, string cloneName)
    {
      // Includes both translations with their entries, so the copy carries every language's text.
      var dataQuery = new DataQuery()
        .AddWith("Name.Entries")
        .AddWith("Description.Entries");

      var result = await GetAsNoTrackingAsync(new List<Guid> { id }, dataQuery);
      var copy = result.Data[0];

      copy.Id = Guid.NewGuid();

      // A caller's clone name replaces the name; without one, " (Copy)" is appended.
      if(copy is Pelbefen.Shared.INamed name)
      {
        if(!string.IsNullOrEmpty(cloneName))
        {
          name.Name = cloneName;
        }
        else
        {
          name.Name += " (Copy)";
        }
      }

      // Each translation gets a new id and a key built from it, and each entry is re-pointed at
      // it, so the copy shares no translation rows with the source. For example, "Escalation"
      // becomes "Escalation (Copy)".
      copy.Name ??= new Translation();
      copy.NameId = Guid.NewGuid();
      copy.Name.Id = copy.NameId.Value;
      copy.Name.Key = $"WorkflowNode_{copy.NameId}_Name";
      foreach(var entry in copy.Name.Entries)
      {
        entry.Id = Guid.NewGuid();
        entry.TranslationId = copy.NameId.Value;
        entry.Text = entry.Text ?? "";
        entry.Text += " (Copy)";
      }

      copy.Description ??= new Translation();
      copy.DescriptionId = Guid.NewGuid();
      copy.Description.Id = copy.DescriptionId.Value;
      copy.Description.Key = $"WorkflowNode_{copy.DescriptionId}_Description";
      foreach(var entry in copy.Description.Entries)
      {
        entry.Id = Guid.NewGuid();
        entry.TranslationId = copy.DescriptionId.Value;
        entry.Text = entry.Text ?? "";
        entry.Text += " (Copy)";
      }

      // Copy SLA Conditions
      var slaCondRepo = new SLAConditionDAORepository(_context, mapper);
      // Conditions are read by the source id and moved to the copy's id, and their navigation is
      // cleared so only the foreign key links them.
      var associatedConditionsResult = await slaCondRepo.GetAllAssociatedWithSLADefinition(id, new DataQuery());
      var associatedConditions = associatedConditionsResult.Data;
      foreach(var condition in associatedConditions)
      {
        condition.Id = Guid.NewGuid();
        condition.SLADefinitionId = copy.Id;
        condition.SLADefinition = null;
        await slaCondRepo.AddAsync(condition);
      }

      // Saving the definition inserts the copy together with its new translations.
      await AddAsync(copy); // At this point, they become new rows.

      return copy.Id;
    }
  }
}
