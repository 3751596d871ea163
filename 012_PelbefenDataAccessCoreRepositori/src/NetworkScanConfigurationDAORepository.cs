/*
 * Maps scan configurations between the domain model and the stored row by overriding the base
 * mapping methods. The row keeps the list of networks to scan as a single JSON string. Writing
 * serializes NetworksToScan with Json.NET. Reading deserializes it and uses the injected mapper
 * only for the attached task scheduler definition. GetAllScheduled returns active configurations
 * that have a scheduler definition id.
 */
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Networking;
using Pelbefen.Utilities.DataQueries;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public class NetworkScanConfigurationDAORepository : CRUDDAORepository<NetworkScanConfiguration, NetworkScanConfigurationEF>
    {
        public NetworkScanConfigurationDAORepository(EntityContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DbSet<NetworkScanConfigurationEF> GetEntityRepository()
        {
            return _context.NetworkScanConfiguration;
        }


        /// <summary>
        /// Creates a new row and fills it through MapDAOToEntity, so new and existing rows get the
        /// same field copies.
        /// </summary>
        public override NetworkScanConfigurationEF MapDAO(NetworkScanConfiguration dao)
        {
            var result = new NetworkScanConfigurationEF();

            MapDAOToEntity(dao, result);

            return result;
        }


        /// <summary>
        /// Only Id, NetworksToScan, IsActive and TaskSchedulerDefinitionId are copied; the
        /// TaskSchedulerDefinition object itself is not written to the row.
        /// </summary>
        public override void MapDAOToEntity(NetworkScanConfiguration dao, NetworkScanConfigurationEF entity)
        {
            entity.Id = dao.Id;
            // A null list is stored as the JSON text "null", which reads back as a null list.
            entity.NetworksToScan = JsonConvert.SerializeObject(dao.NetworksToScan);
            entity.IsActive = dao.IsActive;
            entity.TaskSchedulerDefinitionId = dao.TaskSchedulerDefinitionId;
        }

        public override NetworkScanConfiguration MapEntity(NetworkScanConfigurationEF entity)
        {
            // entity.NetworksToScan must hold JSON for a list of NetworkToScan, or deserializing
            // fails.
            var result = new NetworkScanConfiguration()
            {
                Id = entity.Id,
                IsActive = entity.IsActive,
                NetworksToScan = JsonConvert.DeserializeObject<List<NetworkToScan>>(entity.NetworksToScan),
                TaskSchedulerDefinitionId = entity.TaskSchedulerDefinitionId,
                TaskSchedulerDefinition = mapper.Map<Domain.Entities.Core.TaskScheduler.TaskSchedulerDefinition>(entity.TaskSchedulerDefinition),
            };

            return result;
        }

        public override List<NetworkScanConfiguration> MapEntityList(List<NetworkScanConfigurationEF> entities)
        {
            var result = new List<NetworkScanConfiguration>();

            // Each row goes through MapEntity, so list results also get the JSON handling, in the
            // same order as the input.
            foreach (var entity in entities)
            {
                result.Add(MapEntity(entity));
            }

            return result;
        }

        public Task<Helpers.DataAccessResult<NetworkScanConfiguration>> GetAllScheduled()
        {

            // Rows with no scheduler definition id, or with IsActive false, are left out. The task
            // is returned without being awaited here.
            return GetAllAsync(_context.NetworkScanConfiguration.Where(x => x.TaskSchedulerDefinitionId.HasValue && x.IsActive), new DataQuery());
        }


    }
}
