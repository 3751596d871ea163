using Pelbefen.BusinessLogic.CMDB.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Shared.Common;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace Pelbefen.BusinessLogic.CMDB.Services
{
    /// <summary>
    /// Basic database synchorinzation service.
    /// Skeleton that can be upgreated into full featured implementation.
    /// </summary>
    public class DatabaseDataSynchronizationService : BaseDatabaseDataSynchronizationService
    {
        /// <summary>
        /// Initializes instace of <see cref="DatabaseDataSynchronizationService"/> instance.
        /// </summary>
        public DatabaseDataSynchronizationService(DAOContext context, DataSourceSynchronizationConfig config, ILogger logger)
            : base(context, config, logger, MHModule.CMDB, BusinessObjectType.CMDBWorkstation)
        {
        }

        /// <summary>
        /// Name of key attribute in source data that decides about relations between two records.
        /// </summary>
        protected override string SourceReferenceKeyName => 
            "";

        /// <summary>
        /// Returns all available attribute definitions of source tabular data.
        /// </summary>
        protected override List<AttributeDefinition> GetSourceAttributes()
        {
            // No source attributes are defined for this service.
            return new List<AttributeDefinition>();
        }

        /// <summary>
        /// Complete synchronizer base method overload. It's joining data that have to be processed, reading data from
        /// source object, save changes in loop that processes the data and finally wrapping reading process.
        /// </summary>
        public override async Task Synchronize()
        {
            logger.LogDebug("Database data synchronization started.");

            // The base run happens before this class reads any data, so its work is done before
            // the row loop starts.
            await base.Synchronize();

            var data = await GetData();

            int counter = 0;
            foreach (var row in data.Rows)
            {
                // The returned resource and relation values are discarded; only the changes queued
                // on the context matter.
                await this.ProcessSourceObject(row);

                counter++;

                // Commits every 1000 rows, which limits how many pending changes the context
                // tracks at once; at 2500 rows it commits at 1000 and 2000, then once more after
                // the loop.
                if (counter % 1000 == 0)
                {
                    await context.CommitAsync();
                    logger.LogDebug($"Processed {counter} records.");
                }
            }

            // We need to save last part of records that didn't cross 1000 records border.
            if (counter % 1000 != 0)
            {
                await context.CommitAsync();
                logger.LogDebug($"Processed {counter} records.");
            }

            logger.LogDebug("Database data synchronization completed.");
        }
    }
}
