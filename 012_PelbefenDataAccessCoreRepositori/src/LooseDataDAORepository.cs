/*
 * Stores string values per owner and key in the LooseData set, with helpers that save and read
 * DateTime values as round-trip text. Writes go through the change tracker, so they reach the
 * database only when the context is saved.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Utilities.DataQueries;
using System.Globalization;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class LooseDataDAORepository : CRUDDAORepository<LooseData, LooseDataEF>
    {
        public LooseDataDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<LooseDataEF> GetEntityRepository()
        {
            return _context.LooseData;
        }

        public async Task<LooseData?> GetByKeyAsync(Guid ownerId, string key)
        {
            var query = _context.LooseData.Where(x => x.OwnerId == ownerId && x.Key == key);
            var subresult = (await GetAllAsync(query, new DataQuery()));
            return subresult.Data?.FirstOrDefault();
        }

        /// <summary>
        /// Changes the tracked row when the owner and key already exist, and otherwise adds a new
        /// one. Nothing is saved here, so the caller must save the context afterwards.
        /// </summary>
        public async Task SetValueByKeyAsync(Guid ownerId, string key, string value)
        {
            var subresult = await _context.LooseData.Where(x => x.OwnerId == ownerId && x.Key == key).FirstOrDefaultAsync();
            if(subresult == null)
            {
                subresult = new LooseDataEF()
                {
                    OwnerId = ownerId,
                    Key = key,
                    Value = value
                };

                await _context.LooseData.AddAsync(subresult);
            }
            else
            {
                subresult.Value = value;
            }

        }

        public async Task<string> GetValueByKeyAsync(Guid ownerId, string key)
        {
            var subresult = await _context.LooseData.Where(x => x.OwnerId == ownerId && x.Key == key).FirstOrDefaultAsync();
            // A missing key yields an empty string rather than null, and GetDateTimeByKeyAsync
            // treats that as no value.
            if (subresult == null) return "";
            return subresult.Value;
        }


        public async Task<DateTime?> GetDateTimeByKeyAsync(Guid ownerId, string key)
        {
            var subresult = await GetValueByKeyAsync(ownerId, key);
            if (!string.IsNullOrEmpty(subresult))
            {
                // The "O" round-trip pattern with RoundtripKind restores the Kind written by
                // SetDateTimeByKeyAsync: a trailing Z gives Utc, an offset gives Local, and
                // neither gives Unspecified. Text in any other shape makes ParseExact throw
                // FormatException.
                var setDate = DateTime.ParseExact(subresult, "O", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                return setDate;
            }
            return null;
        }

        public async Task SetDateTimeByKeyAsync(Guid ownerId, string key, DateTime value)
        {
           await SetValueByKeyAsync(ownerId, key, (value).ToString("O", CultureInfo.InvariantCulture));
        }


    }
}
