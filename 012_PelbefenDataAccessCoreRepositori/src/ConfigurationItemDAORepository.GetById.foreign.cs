using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class ConfigurationItemDAORepository : CRUDDAORepository<ConfigurationItem, ConfigurationItemEF>
    {

        /// <summary>
        /// Unlike GetById, this also loads the assets of the operating system and provider, but not
        /// Authorized or Person.
        /// </summary>
        public async Task<DataAccessResult<ConfigurationItemToEdit>> GetConfigurationItemToEditById(Guid id)
        {
            var result = await this.GetEntityRepository().Where(x => x.Id == id)
                .Include(x => x.OperatingSystem)
                    .ThenInclude(os => os.Assets)
                .Include(x => x.Provider)
                    .ThenInclude(p => p.Assets)
                .Include(x => x.Bundle)
                .FirstOrDefaultAsync();

            return mapper.Map<ConfigurationItemToEdit>(result);
        }
        /// <summary>
        /// Loads one item with its directly related records; a missing id passes null to Map.
        /// </summary>
        public async Task<DataAccessResult<ConfigurationItem>> GetById(Guid id)
        {
            var result = await this.GetEntityRepository().Where(x => x.Id == id)
                .Include(x => x.OperatingSystem)
                .Include(x => x.Provider)
                .Include(x => x.Authorized)
                .Include(x => x.Bundle)
                .Include(x => x.Person)
                .FirstOrDefaultAsync();

            return mapper.Map<ConfigurationItem>(result);
        }
        }
    }
