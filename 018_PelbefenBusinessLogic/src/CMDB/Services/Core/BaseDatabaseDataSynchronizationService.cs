/*
 * Pulls rows from an external SQL Server or Oracle table or view and feeds each one into the base
 * class's synchronization pipeline. Synchronize runs the base Synchronize first. GetData then
 * takes the first configured database connection, checks the configured view or table name against
 * an identifier pattern, builds an engine-specific connection string and fills a DataTable with
 * SELECT *. Each row goes through ProcessSourceObject, and changes are committed in batches. A
 * missing source, an invalid name or an unknown engine all yield an empty table, so no rows are
 * processed.
 */
using System.Data;
using Microsoft.Data.SqlClient;
using System.Text.RegularExpressions;
using Oracle.ManagedDataAccess.Client;
using Microsoft.Extensions.Logging;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.CMDB.Services.Core
{
    /// <summary>
    /// Base service for database data synchronization
    /// </summary>
    public abstract class BaseDatabaseDataSynchronizationService : BaseDataSynchronizationService
    {
        /// <summary>
        /// Accepts one or more dot-separated parts, each bracket-quoted, double-quoted or a plain
        /// identifier starting with a letter or underscore. For example, dbo.[Asset View] matches,
        /// while an unquoted name containing a space or a semicolon does not. The name is checked
        /// here because it is placed directly into the query text.
        /// </summary>
        private static readonly Regex ObjectNamePattern = new Regex(
            @"^(\[[^\]]+\]|""[^""]+""|[A-Za-z_][\w$#@]*)(\.(\[[^\]]+\]|""[^""]+""|[A-Za-z_][\w$#@]*))*$");

        /// <inheritdoc />
        public BaseDatabaseDataSynchronizationService(DAOContext context,
            DataSourceSynchronizationConfig config,
            ILogger logger,
            MHModule module = MHModule.AssetManagement,
            BusinessObjectType bo = BusinessObjectType.Asset)
            : base(context, config, logger, module, bo)
        {
        }

        /// <summary>
        /// Gets the data for synchronization
        /// </summary>
        protected async Task<DataTable> GetData()
        {
            DataTable result = new DataTable();

            // Only the first entry in the source list is used; any further sources are ignored.
            Guid? externalDatabaseConnectionId = config.Sources.SourceList.FirstOrDefault()?.Id;

            if (externalDatabaseConnectionId == null)
            {
                return result; // No source defined
            }

            DatabaseConnection externalDatabaseConnection = (await context.DatabaseConnectionRepository.GetAsync(externalDatabaseConnectionId.Value))
                .Data.FirstOrDefault()!;

            // Get the view with data for synchronization
            string? viewName = config.SynchronizationOptions.ViewOrTableName;

            // An empty name or one that fails the pattern ends the read with an empty table rather
            // than an error.
            if (string.IsNullOrEmpty(viewName) || !ObjectNamePattern.IsMatch(viewName))
            {
                return result;
            }

            string query = $"SELECT * FROM {viewName}";

            string connectionString = GetConnectionString(externalDatabaseConnection);

            // Create the command
            if (externalDatabaseConnection.DatabaseEngine == DatabaseConnectionEngine.MSSQL)
            {
                // The adapter opens and closes the connection itself during Fill. An engine other
                // than MSSQL or Oracle matches neither branch, so the table stays empty.
                using (SqlDataAdapter adapter = new SqlDataAdapter(query, connectionString))
                {
                    adapter.Fill(result);
                }
            }
            else if (externalDatabaseConnection.DatabaseEngine == DatabaseConnectionEngine.Oracle)
            {
                using (OracleDataAdapter adapter = new OracleDataAdapter(query, connectionString))
                {
                    adapter.Fill(result);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets connection string for given data base connection parameters.
        /// </summary>
        protected string GetConnectionString(DatabaseConnection d)
        {
            if (d.DatabaseEngine == DatabaseConnectionEngine.MSSQL)
            {
                // Integrated security applies only when ADAuthorization is exactly true. Null or
                // false falls through to a SQL login built from the user name and decrypted
                // password.
                if (d.ADAuthorization == true)
                {
                    return $"Server={d.Server};Database={d.DatabaseName};Integrated Security=SSPI;";
                }

                return new SqlConnectionStringBuilder
                {
                    DataSource = d.Server,
                    InitialCatalog = d.DatabaseName,
                    UserID = d.UserName,
                    Password = d.DecryptedPassword
                }.ConnectionString;
            }

            if (d.DatabaseEngine == DatabaseConnectionEngine.Oracle)
            {
                var builder = new OracleConnectionStringBuilder
                {
                    DataSource = d.Server,
                    UserID = d.UserName,
                    Password = d.DecryptedPassword
                };

                // The DBA privilege is set only when one is configured, so the builder's default
                // applies otherwise.
                if (!string.IsNullOrEmpty(d.DBAPrivilege))
                {
                    builder.DBAPrivilege = d.DBAPrivilege;
                }

                return builder.ConnectionString;
            }

            return string.Empty;
        }

        /// <inheritdoc />
        protected override List<AttributeDefinition> GetSourceAttributes()
        {
            // Database sources contribute no attribute definitions, so the list is always empty.
            return new List<AttributeDefinition>();
        }

        /// <inheritdoc />
        public override async Task Synchronize()
        {
            logger.LogDebug($"Database data " + bo.ToString() + " synchronization started.");
            await base.Synchronize();

            var data = await GetData();

            int counter = 0;

            foreach (var dataResult in data.Rows)
            {
                await ProcessSourceObject(dataResult);

                counter++;

                // Commits every 1000 rows to keep each unit of work bounded. For example, 2500
                // rows commit at 1000 and 2000, and the remaining 500 are committed after the
                // loop.
                if (counter % 1000 == 0)
                {
                    await context.CommitAsync();

                    logger.LogDebug($"Processed {counter} records.");
                }
            }

            // Skipped when the count is an exact multiple of 1000, because that batch was already
            // committed inside the loop. With zero rows, 0 % 1000 is 0, so no commit happens.
            if (counter % 1000 != 0)
            {
                await context.CommitAsync();

                logger.LogDebug($"Processed {counter} records.");
            }

            logger.LogDebug($"Database data " + bo.ToString() + " synchronization completed.");
        }
    }
}
