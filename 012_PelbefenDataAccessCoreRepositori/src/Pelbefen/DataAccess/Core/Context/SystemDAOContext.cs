/*
 * Wraps one system-level EntityContext and exposes system repositories that all share it, so a
 * single CommitAsync saves changes made through any of them. Transactions run inside EF Core's
 * execution strategy, and disposing this object disposes the context.
 */
using System;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.DataAccess.Entities.Models;

namespace Pelbefen.DataAccess.Core.Context
{
    public sealed class SystemDAOContext(EntityContext entityContext, IMapper mapper) : IDisposable
    {
        /// <summary>
        /// Rejects any context carrying a non-empty DralaDexId; because initializers run in
        /// declaration order, this check fires before any repository below is built.
        /// </summary>
        private readonly EntityContext entityContext = entityContext.DralaDexId != Guid.Empty
            ? throw new ArgumentException("SystemDAOContext requires a system entity context.", nameof(entityContext))
            : entityContext;

        public SystemConfigurationDAORepository SystemConfiguration { get; } = new SystemConfigurationDAORepository(entityContext);
        public ServiceAccountDAORepository ServiceAccountRepository { get; } = new ServiceAccountDAORepository(entityContext, mapper);
        public WorkScheduleDAORepository WorkScheduleRepository { get; } = new WorkScheduleDAORepository(entityContext, mapper);
        public DralaDexDAORepository DralaDexRepository { get; } = new DralaDexDAORepository(entityContext, mapper);
        public ConfigurationDAORepository Configuration { get; } = new ConfigurationDAORepository(entityContext, mapper);
        public AuditWebhostRuntimeDAORepository AuditWebhostRuntimeRepository { get; } = new AuditWebhostRuntimeDAORepository(entityContext, mapper);

        public Task InitializeDatastore()
            => DAOContext.InitializeDatastore(entityContext);

        public Task<int> CommitAsync(CancellationToken cancellationToken = default)
            => this.entityContext.SaveChangesAsync(cancellationToken);

        public Task ExecuteInTransaction(Func<Task> action)
            => ExecuteInTransaction(action, IsolationLevel.ReadCommitted);

        public Task ExecuteInTransaction(Func<Task> action, IsolationLevel isolationLevel)
        {
            // The execution strategy may retry the whole delegate, so action can run more than
            // once and should tolerate being repeated.
            return this.entityContext.Database.CreateExecutionStrategy().ExecuteAsync(async () =>
            {
                // await using disposes the transaction, so if action throws before CommitAsync,
                // disposal discards the uncommitted work.
                await using var transaction = await this.entityContext.Database.BeginTransactionAsync(isolationLevel);
                await action();
                await transaction.CommitAsync();
            });
        }

        public void Dispose()
            => this.entityContext.Dispose();
    }
}
