/*
 * Checks the PostgreSQL schema path end to end against a throwaway database on a local server.
 * Each test creates the database, runs the two squash scripts, applies EF Core migrations and
 * drops the database again in a finally block. The first test compares the migrated schema with
 * the model and round-trips a row. The second stops at a chosen migration, inserts rows in the
 * older shape, then migrates the rest over them.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage;
using Npgsql;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;
using Xunit;

namespace Pelbefen.Tests;

public class MigrationTests
{
    /// <summary>
    /// Builds a new context over the given database on each call. The reading step uses a second
    /// one, so its values come from the database rather than from the first context's tracked
    /// entities.
    /// </summary>
    private static PostgreSQLEntityContext Context(string connectionString)
        => new(new DbContextOptionsBuilder<EntityContext>().UseNpgsql(connectionString).Options,
            Guid.Empty, Guid.Empty, null, default, DatabaseTenancyMode.MultiTenant_SingleDatabase);

    [Fact]
    public async Task SquashesAndMigrationsMakeTheSchemaOfTheModel()
    {
        // A new database name per run keeps each run on its own schema; the GUID in N format is 32
        // hex digits with no hyphens.
        var connectionString = new NpgsqlConnectionStringBuilder("Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen")
        {
            Database = "pelbefen_migrations_" + Guid.NewGuid().ToString("N")
        }.ConnectionString;
        using var context = Context(connectionString);
        // The finally block drops the database even when a migration or an assertion throws.
        try
        {
            // As DAOContext.InitializeDatastore does it: a new database, the squash scripts from the
            // output folder, then Migrate().
            context.GetService<IRelationalDatabaseCreator>().Create();
            var squashes = System.IO.Path.Combine(AppContext.BaseDirectory, "Migrations", "PostgreSqlMigrations", "Squashes");
            // The squashes run in this order as raw SQL before Migrate, which then applies only
            // the migrations its history table does not list yet.
            foreach (var squash in new[] { "squash1.sql", "squash2.sql" })
                context.Database.ExecuteSqlRaw(File.ReadAllText(System.IO.Path.Combine(squashes, squash)));
            context.Database.Migrate();

            Assert.Empty(context.Database.GetPendingMigrations());
            // False only when the model matches the snapshot of the last migration, so a model
            // change without a migration fails here.
            Assert.False(context.Database.HasPendingModelChanges());

            var dralaDex = new DralaDexEF { Id = Guid.NewGuid(), Name = "Main", Description = "Migration test", IsEnabled = true };
            var entry = new LooseDataEF { Id = Guid.NewGuid(), DralaDexId = dralaDex.Id, OwnerId = Guid.NewGuid(), Key = "key", Value = "value" };
            context.AddRange(dralaDex, entry);
            await context.SaveChangesAsync();

            using var reader = Context(connectionString);
            var read = await reader.LooseData.SingleAsync(x => x.Id == entry.Id);
            Assert.Equal((entry.DralaDexId, entry.OwnerId, "key", "value"), (read.DralaDexId, read.OwnerId, read.Key, read.Value));
        }
        finally
        {
            context.Database.EnsureDeleted();
        }
    }

    [Fact]
    public async Task AgentOfTheTaskQueue_AddedOverQueuedRows_Migrates()
    {
        var connectionString = new NpgsqlConnectionStringBuilder("Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen")
        {
            Database = "pelbefen_migrations_" + Guid.NewGuid().ToString("N")
        }.ConnectionString;
        using var context = Context(connectionString);
        try
        {
            context.GetService<IRelationalDatabaseCreator>().Create();
            var squashes = System.IO.Path.Combine(AppContext.BaseDirectory, "Migrations", "PostgreSqlMigrations", "Squashes");
            foreach (var squash in new[] { "squash1.sql", "squash2.sql" })
                context.Database.ExecuteSqlRaw(File.ReadAllText(System.IO.Path.Combine(squashes, squash)));
            // A task queued before the queue rows named their agent.
            context.GetService<IMigrator>().Migrate("20260320115220_DirectoryServiceWorkstation_DisabledDate");
            // The next rows are written in the older table shape, before the remaining migrations.
            // Interpolated ExecuteSql sends each value as a parameter.
            var (dralaDex, path) = (Guid.NewGuid(), Guid.NewGuid());
            context.Database.ExecuteSql($"INSERT INTO \"DralaDex\" (\"Id\", \"IsEnabled\") VALUES ({dralaDex}, true)");
            context.Database.ExecuteSql($"INSERT INTO \"AgentTaskPath\" (\"Id\", \"DralaDexId\") VALUES ({path}, {dralaDex})");
            context.Database.ExecuteSql($"INSERT INTO \"AgentTaskQueue\" (\"Id\", \"AgentTaskPathId\", \"Status\", \"CreatedAt\", \"DralaDexId\") VALUES ({Guid.NewGuid()}, {path}, 0, {new DateTime(2026, 3, 20)}, {dralaDex})");

            context.Database.Migrate();

            Assert.Empty(context.Database.GetPendingMigrations());
            // The remaining migrations must leave no queued row behind.
            Assert.False(await context.AgentTaskQueue.AnyAsync());
        }
        finally
        {
            context.Database.EnsureDeleted();
        }
    }
}
