/*
 * Reads and writes key/value configuration rows, each optionally tied to a configuration group, on
 * top of the generic CRUD base. Keys are matched case-insensitively by lowering both sides, and a
 * null group id selects rows with no group, so the parameterless and DataQuery overloads of
 * GetAllAsync return only ungrouped settings. AddOrUpdateConfiguration saves immediately, while
 * the WithoutCommit methods and RemoveAsync only change tracked entities and leave
 * SaveChangesAsync to the caller. The typed getters read the first matching value and fall back to
 * a default when it is missing or empty.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class ConfigurationDAORepository : CRUDDAORepository<Configuration, ConfigurationEF>
    {
        public ConfigurationDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<ConfigurationEF> GetEntityRepository()
        {
            return _context.Configuration;
        }

        public override Task<DataAccessResult<Configuration>> GetAllAsync()
        {
            // Overrides the base listing so grouped settings are left out; the Guid? overload
            // lists a specific group.
            var query= GetEntityRepository().Where(x => x.ConfigurationGroupId == null);
            return base.GetAllAsync(query, new DataQuery());
        }

        public Task<DataAccessResult<Configuration>> GetAllAsync(Guid? configurationGroupId)
        {
            var query = GetEntityRepository().Where(x => x.ConfigurationGroupId == configurationGroupId);
            return base.GetAllAsync(query, new DataQuery());
        }

        public override Task<DataAccessResult<Configuration>> GetAllAsync(DataQuery dataQuery)
        {
            return base.GetAllAsync(GetEntityRepository().Where(x => x.ConfigurationGroupId == null),dataQuery);
        }

        /// <summary>
        /// Looks up the row by lowered key and group: a miss adds a new row with a fresh id, a hit
        /// overwrites only its value, and the returned count is whatever SaveChangesAsync reports.
        /// </summary>
        public virtual async Task<int> AddOrUpdateConfiguration(string key,string value, Guid? configurationGroupId = null )
        {
            var existing = await _context.Configuration.FirstOrDefaultAsync(x => x.Key.ToLower() == key.ToLower() && x.ConfigurationGroupId== configurationGroupId);
            if (existing == null)
            {
                // A new row takes the context's DralaDexId; callers cannot choose it.
                await _context.Configuration.AddAsync(new ConfigurationEF
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = _context.DralaDexId,
                    ConfigurationGroupId = configurationGroupId,
                    Key = key,
                    Value = value
                });
            }
            else
            {
                existing.Value = value;
            }
            return await _context.SaveChangesAsync();
        }

        /// <summary>
        /// Does the same insert-or-update as AddOrUpdateConfiguration but saves nothing, so several
        /// changes can be committed together by one later SaveChangesAsync.
        /// </summary>
        public virtual async Task AddOrUpdateConfigurationWithoutCommit(string key, string value, Guid? configurationGroupId = null)
        {
            var existing = await _context.Configuration.FirstOrDefaultAsync(x => x.Key.ToLower() == key.ToLower() && x.ConfigurationGroupId == configurationGroupId);
            if (existing == null)
            {
                await _context.Configuration.AddAsync(new ConfigurationEF
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = _context.DralaDexId,
                    ConfigurationGroupId = configurationGroupId,
                    Key = key,
                    Value = value
                });
            }
            else
            {
                existing.Value = value;
            }
        }

        public virtual async Task EditConfigurationWithoutCommit(string key, string value, Guid? configurationGroupId = null)
        {
            var existing = await _context.Configuration.FirstOrDefaultAsync(x => x.Key.ToLower() == key.ToLower() && x.ConfigurationGroupId == configurationGroupId);
            if (existing == null)
            {
                await _context.Configuration.AddAsync(new ConfigurationEF
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = _context.DralaDexId,
                    ConfigurationGroupId = configurationGroupId,
                    Key = key,
                    Value = value
                });
            }
            else
            {
                existing.Value = value;
            }
        }

        /// <summary>
        /// Marks the row for deletion in the context only; it leaves the database when the caller
        /// saves.
        /// </summary>
        public virtual async Task RemoveAsync(Guid id)
        {
            var configData = await _context.Configuration.FirstOrDefaultAsync(x=>x.Id==id);
             GetEntityRepository().Remove(configData);
        }

        public virtual  Task<DataAccessResult<Configuration>> GetByKey(string key, Guid? configurationGroupId = null) => GetAllAsync(_context.Configuration.Where(c => c.Key.ToLower() == key.ToLower() && c.ConfigurationGroupId == configurationGroupId), new DataQuery());

        public virtual Task<DataAccessResult<Configuration>> GetByKeys(List<string> keys, Guid? configurationGroupId = null)
        {
            // Lowers the requested keys once so Contains can compare them with the lowered stored
            // keys; for example, ["Theme"] becomes ["theme"] and matches a stored "THEME".
            keys = keys.ConvertAll(x => x.ToLower());
            return GetAllAsync(_context.Configuration.Where(c => (keys.Contains(c.Key.ToLower())) && c.ConfigurationGroupId == configurationGroupId), new DataQuery());
        }

        public async Task<string> GetValueByKey(string key, string defaultValue = null, Guid? configurationGroupId = null)
        {
            var value = await _context.Configuration.Where(x => x.Key.ToLower() == key.ToLower() && x.ConfigurationGroupId == configurationGroupId).Select(x => x.Value).FirstOrDefaultAsync();
            // An empty stored value is treated like a missing row and yields defaultValue.
            if (!string.IsNullOrEmpty(value))
                return value;
            return defaultValue;
        }

        public async Task<bool> GetBoolValue(string key, bool defaultValue = false, Guid? configurationGroupId = null)
        {
            var value = await _context.Configuration.Where(x => x.Key.ToLower() == key.ToLower() && x.ConfigurationGroupId == configurationGroupId).Select(x => x.Value).FirstOrDefaultAsync();
            // true.ToString() is "True", so "true", "TRUE" and "1" read as true; any other
            // non-empty text, such as "yes", reads as false rather than as the default.
            if (!string.IsNullOrEmpty(value))
                return value.ToUpper() == true.ToString().ToUpper() || value == "1";
            return defaultValue;
        }

        public async Task<int> GetIntValue(string key, int defaultValue = 0, Guid? configurationGroupId = null)
        {
            var value = await _context.Configuration.Where(x => x.Key.ToLower() == key.ToLower() && x.ConfigurationGroupId == configurationGroupId).Select(x => x.Value).FirstOrDefaultAsync();
            if (!string.IsNullOrEmpty(value))
            {
                var parsed = 0;
                // The TryParse result is not checked: a stored value like "abc" returns 0, not
                // defaultValue, which only covers a missing or empty value.
                int.TryParse(value, out parsed);
                return parsed;
            }
            return defaultValue;
        }

        public async Task<LanguageCode> GetApplicationDefaultLanguageAsync()
        {
            // Falls back to the text "1" when the key is missing or empty; int.Parse throws if the
            // stored value is not an integer.
            return (LanguageCode)int.Parse(await GetValueByKey(ConfigurationKey.LocalizationApplicationDefaultLanguage, 1.ToString()));
        }

        public async Task<bool> ExistsByKey(string key, Guid? configurationGroupId = null)
        {
            return await _context.Configuration.AnyAsync(x => x.Key.ToLower() == key.ToLower() && x.ConfigurationGroupId == configurationGroupId);
        }

        public async Task<bool> ExistsByKeyValue(string key, string value, Guid? configurationGroupId = null)
        {
            // The key is lowered on both sides, but the value is compared without any case
            // conversion.
            return await _context.Configuration.AnyAsync(x => x.Key.ToLower() == key.ToLower() && x.Value == value && x.ConfigurationGroupId == configurationGroupId);
        }
    }
}
