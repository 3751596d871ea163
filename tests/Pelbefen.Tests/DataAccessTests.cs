/*
 * Integration tests that run the data access layer against a PostgreSQL server on localhost, each
 * in a throwaway database whose name carries a fresh Guid. Every test builds a DAOContextFactory
 * over an EntityContextFactory and the AutoMapper profile, creates the schema with
 * InitializeDatastore, stores a default DralaDex whose Id tags every later row, and drops the
 * database in a finally block. Where a test writes rows, it reads them back through a new context,
 * so assertions see only what was committed. Most tests get this setup from WithDatabase; the
 * first test and the two issue tests repeat it inline, the latter because they also open raw EF
 * contexts from the EntityContextFactory.
 */
using AutoMapper;
using Kendo.Mvc;
using Kendo.Mvc.UI;
using Microsoft.EntityFrameworkCore;
using Npgsql;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Contexts;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.AgentsInventory;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Domain.Entities.AgentsInventory;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.PersonAbsences;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Person.Queries;
using Pelbefen.Web.DTO.Core.Person.Queries;
using Xunit;

namespace Pelbefen.Tests;

/// <summary>
/// No state is shared between tests: each one creates and drops its own database, so they do not
/// depend on each other's rows or on run order.
/// </summary>
public class DataAccessTests
{
    /// <summary>
    /// Checks that a grid query applies its filter, then its sort, then paging, and that the total
    /// count covers every match rather than only the returned page.
    /// </summary>
    [Fact]
    public async Task PersonsWrittenThroughDAOContext_ComeBackFilteredSortedAndPaged()
    {
        // The "N" format gives 32 hex digits with no hyphens, so each run gets its own database
        // name made only of letters, digits and underscores.
        var database = "pelbefen_dao_" + Guid.NewGuid().ToString("N");
        var connectionString = $"Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen;Database={database}";
        // The mapper is built from the data access profile only; the DAO repositories use it to
        // turn EF rows into domain objects.
        var mapper = new MapperConfiguration(cfg => cfg.AddProfile<DataAccess.Core.Helpers.AutoMapProfile>()).CreateMapper();
        // The tenancy mode is MultiTenant_SingleDatabase, so rows of every tenant share this one
        // database and are told apart by DralaDexId.
        var factory = new DAOContextFactory(new EntityContextFactory(Guid.NewGuid(), connectionString, "PostgreSQL", DatabaseTenancyMode.MultiTenant_SingleDatabase, null), mapper);
        var tenant = Pelbefen.Domain.Entities.DralaDex.CreateDefault();
        try
        {
            // The first context must create the schema before anything is inserted, and the
            // DralaDex row is stored in the same commit as the persons that point to it.
            using (var context = factory.CreateContextForHorizon(tenant.Id))
            {
                await context.InitializeDatastore();
                await context.DralaDexRepository.AddAsync(tenant);
                foreach (var (first, last) in new[] { ("Anna", "Zielinska"), ("Marek", "Zawada"), ("Ewa", "Nowak"), ("Olga", "Zych") })
                    await context.PersonDAORepository.AddAsync(new Person(first, last, tenant.Id));
                await context.CommitAsync();
            }

            // A second context is opened so the read cannot be answered from entities still
            // tracked by the writing context.
            using (var context = factory.CreateContextForHorizon(tenant.Id))
            {
                var query = new GetPersonGridInlineListQuery
                {
                    DataSourceRequest = new DataSourceRequest
                    {
                        Filters = [new FilterDescriptor("LastName", FilterOperator.StartsWith, "Z")],
                        Sorts = [new SortDescriptor("FirstName", Kendo.Mvc.ListSortDirection.Descending)],
                        Page = 1,
                        PageSize = 2,
                    }
                };
                // Worked case: StartsWith "Z" keeps Zielinska, Zawada and Zych (3 of 4); FirstName
                // descending orders them Olga, Marek, Anna; page 1 of size 2 leaves Olga and
                // Marek.
                var page = await context.PersonDAORepository.GetAllForGrid(query, null);

                // GetTotalCount must report 3, the full filtered count, even though the page holds
                // only 2 rows.
                Assert.Equal(3, page.GetTotalCount());
                Assert.Equal(new[] { "Olga", "Marek" }, page.Data.Select(x => x.FirstName));
            }
        }
        finally
        {
            NpgsqlConnection.ClearAllPools();
            await using var connection = new NpgsqlConnection("Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen;Database=postgres");
            await connection.OpenAsync();
            await using var drop = new NpgsqlCommand($"DROP DATABASE IF EXISTS \"{database}\" WITH (FORCE)", connection);
            await drop.ExecuteNonQueryAsync();
        }
    }

    /// <summary>
    /// Checks that IsNotEqualTo on a DateTime column compares by calendar day rather than by exact
    /// timestamp.
    /// </summary>
    [Fact]
    public async Task PersonsGrid_NotEqualDateFilter_ReturnsThePersonsOfOtherDays()
    {
        await WithDatabase(async (factory, tenant) =>
        {
            using (var context = factory.CreateContextForHorizon(tenant))
            {
                // Anna starts at 09:00 on 10 January, so her value is not equal to midnight of
                // that day as a raw timestamp.
                await context.PersonDAORepository.AddAsync(new Person("Anna", "Zielinska", tenant) { EmploymentStart = new DateTime(2024, 1, 10, 9, 0, 0) });
                await context.PersonDAORepository.AddAsync(new Person("Marek", "Zawada", tenant) { EmploymentStart = new DateTime(2024, 1, 11) });
                await context.CommitAsync();
            }

            using (var context = factory.CreateContextForHorizon(tenant))
            {
                var query = new GetPersonGridInlineListQuery
                {
                    DataSourceRequest = new DataSourceRequest
                    {
                        Filters = [new FilterDescriptor("EmploymentStart", FilterOperator.IsNotEqualTo, new DateTime(2024, 1, 10))],
                        Page = 1,
                        PageSize = 10,
                    }
                };
                var page = await context.PersonDAORepository.GetAllForGrid(query, null);

                // Only Marek is expected: Anna must be left out even though 09:00 differs from the
                // midnight filter value, which holds only if the filter matches the whole day of
                // 10 January.
                Assert.Equal(new[] { "Marek" }, page.Data.Select(x => x.FirstName));
            }
        });
    }

    /// <summary>
    /// Checks that an absence with a start date and no end date counts as still running for any
    /// later range.
    /// </summary>
    [Fact]
    public async Task OpenEndedAbsence_OverlapsALaterRange()
    {
        await WithDatabase(async (factory, tenant) =>
        {
            var anna = new Person("Anna", "Zielinska", tenant);
            using (var context = factory.CreateContextForHorizon(tenant))
            {
                await context.PersonDAORepository.AddAsync(anna);
                var type = new PersonAbsenceType { Id = Guid.NewGuid(), DralaDexId = tenant, NameOld = "Leave" };
                await context.PersonAbsenceTypeRepository.AddAsync(type);
                // No AbsenceEnd is set, so the absence starting 1 March 2025 is open-ended; the
                // absence type is saved first because the absence refers to it by AbsenceTypeId.
                await context.PersonAbsenceRepository.AddAsync(new PersonAbsence { DralaDexId = tenant, PersonId = anna.Id, AbsenceTypeId = type.Id, AbsenceStart = new DateTime(2025, 3, 1), Comment = "", CreatedBy = "test", CreatedDate = DateTime.UtcNow });
                await context.CommitAsync();
            }

            using (var context = factory.CreateContextForHorizon(tenant))
            {
                // The range 1–2 April 2025 lies wholly after the start, so the single expected row
                // can only match if a missing end is read as unbounded.
                var absences = await context.PersonAbsenceRepository.GetAllAsync(anna.Id, new DateTime(2025, 4, 1), new DateTime(2025, 4, 2));

                Assert.Single(absences.Data);
            }
        });
    }

    /// <summary>
    /// Same filter and paging as the first test, but through the persons-with-absences query, which
    /// must also report a total beyond the page.
    /// </summary>
    [Fact]
    public async Task PersonsWithAbsences_FirstPage_CountsAllMatches()
    {
        await WithDatabase(async (factory, tenant) =>
        {
            using (var context = factory.CreateContextForHorizon(tenant))
            {
                foreach (var (first, last) in new[] { ("Anna", "Zielinska"), ("Marek", "Zawada"), ("Ewa", "Nowak"), ("Olga", "Zych") })
                    await context.PersonDAORepository.AddAsync(new Person(first, last, tenant));
                await context.CommitAsync();
            }

            using (var context = factory.CreateContextForHorizon(tenant))
            {
                var query = new GetPersonsWithAbsencesListQuery
                {
                    AbsenceStart = new DateTime(2025, 4, 1),
                    DataSourceRequest = new DataSourceRequest
                    {
                        Filters = [new FilterDescriptor("LastName", FilterOperator.StartsWith, "Z")],
                        Page = 1,
                        PageSize = 2,
                    }
                };
                // No absences are stored, so the three "Z" persons are expected to be returned
                // without needing an absence on the given AbsenceStart date.
                var page = await context.PersonDAORepository.GetAllWithAbsencesAsync(query);

                Assert.Equal(2, page.Data.Count);
                // Page size 2 caps Data at two rows while the total stays 3, the number of last
                // names starting with "Z".
                Assert.Equal(3, page.GetTotalCount());
            }
        });
    }

    /// <summary>
    /// Checks filtering, sorting, paging and the total count for domain controllers read under an
    /// access level that allows any object.
    /// </summary>
    [Fact]
    public async Task DomainControllersForList_FilteredSortedAndPaged_CountsAllMatches()
    {
        await WithDatabase(async (factory, tenant) =>
        {
            using (var context = factory.CreateContextForHorizon(tenant))
            {
                // Three names start with "DC" and "Other" does not, so the filter must drop
                // exactly one row.
                foreach (var name in new[] { "DC-A", "DC-B", "DC-C", "Other" })
                    await context.DomainControllerRepository.AddAsync(new DomainController { Id = Guid.NewGuid(), DralaDexId = tenant, Name = name, DisplayValue = name, DomainControllerAddress = "127.0.0.1", Username = "admin" });
                await context.CommitAsync();
            }

            using (var context = factory.CreateContextForHorizon(tenant))
            {
                var query = new DataQuery
                {
                    DataSourceRequest = new DataSourceRequest
                    {
                        Filters = [new FilterDescriptor("Name", FilterOperator.StartsWith, "DC")],
                        Sorts = [new SortDescriptor("Name", Kendo.Mvc.ListSortDirection.Descending)],
                        Page = 1,
                        PageSize = 2,
                    }
                };
                // The access level sets AnyObject, and the test expects it to let every matching
                // row through, so only the query itself narrows the result.
                var anyObject = new DomainControllerDataAccessLevel(Guid.NewGuid()) { BasicParameters = new DomainControllerDataAccessLevelParams { AnyObject = true } };
                var page = await context.DomainControllerRepository.GetAllForListAsync(query, [anyObject]);

                // Worked case: StartsWith "DC" keeps DC-A, DC-B and DC-C; Name descending gives
                // DC-C, DC-B, DC-A; page 1 of size 2 keeps DC-C and DC-B.
                Assert.Equal(new[] { "DC-C", "DC-B" }, page.Data.Select(x => x.Name));
                Assert.Equal(3, page.GetTotalCount());
            }
        });
    }

    /// <summary>
    /// Checks that a knowledge base post linked to a user conditional group is hidden from a user
    /// who belongs to no group, while an unlinked post stays visible.
    /// </summary>
    [Fact]
    public async Task PostsOfAKnowledgeBase_ForAUserInNoGroup_LeaveOutThePostsKeptToAGroup()
    {
        await WithDatabase(async (factory, tenant) =>
        {
            var kb = new KnowledgeBase { Id = Guid.NewGuid(), DralaDexId = tenant, NameOld = "KB" };
            var group = new UserConditionalGroup { Id = Guid.NewGuid(), DralaDexId = tenant, Name = "Group" };
            var open = new KnowledgeBasePost { Id = Guid.NewGuid(), DralaDexId = tenant, Number = "1", Status = EKnowledgeBasePostStatus.Published };
            var kept = new KnowledgeBasePost { Id = Guid.NewGuid(), DralaDexId = tenant, Number = "2", Status = EKnowledgeBasePostStatus.Published };
            using (var context = factory.CreateContextForHorizon(tenant))
            {
                await context.KnowledgeBaseRepository.AddAsync(kb);
                await context.UserConditionalGroupRepository.AddAsync(group);
                await context.KnowledgeBasePostRepository.AddAsync(open);
                await context.KnowledgeBasePostRepository.AddAsync(kept);
                // Only the "kept" post gets a group link; the "open" post has none, which is the
                // one difference between the two posts.
                await context.KnowledgeBasePostUserConditionalGroupRepository.AddAsync(new KnowledgeBasePostUserConditionalGroup { Id = Guid.NewGuid(), DralaDexId = tenant, KnowledgeBasePostId = kept.Id, UserConditionalGroupId = group.Id });
                // Both posts are tied to the same knowledge base, so the knowledge base id alone
                // would return both and the group rule must drop one.
                foreach (var post in new[] { open, kept })
                    await context.KnowledgeBasePostRelationRepository.AddAsync(new KnowledgeBasePostRelation { Id = Guid.NewGuid(), DralaDexId = tenant, KnowledgeBaseId = kb.Id, KnowledgeBasePostId = post.Id });
                await context.CommitAsync();
            }

            using (var context = factory.CreateContextForHorizon(tenant))
            {
                // The call is made with a fresh Guid that matches no stored row and an empty
                // collection, which the test name treats as a user in no group, plus an empty
                // DataQuery with no filter or paging.
                var posts = await context.KnowledgeBasePostRelationRepository.GetAllForKnowledgeBaseAsync(kb.Id, null!, Guid.NewGuid(), [], new DataQuery());

                // KnowledgeBasePostId is nullable, so the expected ids are typed Guid? to compare
                // element by element.
                Assert.Equal(new Guid?[] { open.Id }, posts.Data.Select(x => x.KnowledgeBasePostId));
            }
        });
    }

    /// <summary>
    /// Checks that the action log repository maps an EF row to the domain
    /// AgentTaskScheduledActionLog and carries ExitCode and StandardOutput across.
    /// </summary>
    [Fact]
    public async Task ActionLogRow_ReadThroughTheInheritedCalls_ComesBackAsAnActionLogWithItsOutput()
    {
        await WithDatabase(async (factory, tenant) =>
        {
            // The row is never saved; MapEntity works on the in-memory object, and the context is
            // disposed when the lambda ends.
            using var context = factory.CreateContextForHorizon(tenant);
            var row = new AgentTaskScheduledActionLogEF { Id = Guid.NewGuid(), DralaDexId = tenant, ExitCode = 3, StandardOutput = "run-output" };

            var log = Assert.IsType<AgentTaskScheduledActionLog>(context.AgentTaskScheduledActionLogRepository.MapEntity(row));

            Assert.Equal((3, "run-output"), (log.ExitCode, log.StandardOutput));
        });
    }

    /// <summary>
    /// Checks that saving comments for two issues in one SaveChanges call leaves both parent issues
    /// with a non-empty Stamp.
    /// </summary>
    [Fact]
    public async Task CommentsOnTwoIssues_SavedTogether_RenewBothIssuesStamps()
    {
        var database = "pelbefen_dao_" + Guid.NewGuid().ToString("N");
        var connectionString = $"Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen;Database={database}";
        var mapper = new MapperConfiguration(cfg => cfg.AddProfile<DataAccess.Core.Helpers.AutoMapProfile>()).CreateMapper();
        var entities = new EntityContextFactory(Guid.NewGuid(), connectionString, "PostgreSQL", DatabaseTenancyMode.MultiTenant_SingleDatabase, null);
        var tenant = Pelbefen.Domain.Entities.DralaDex.CreateDefault();
        try
        {
            using (var context = new DAOContextFactory(entities, mapper).CreateContextForHorizon(tenant.Id))
            {
                await context.InitializeDatastore();
                await context.DralaDexRepository.AddAsync(tenant);
                await context.CommitAsync();
            }
            var issues = new[] { new IssueEF { Id = Guid.NewGuid(), DralaDexId = tenant.Id }, new IssueEF { Id = Guid.NewGuid(), DralaDexId = tenant.Id } };
            // These contexts come straight from the EntityContextFactory, so rows are written as
            // EF entities without the DAO repositories or the mapper.
            using (var context = entities.CreateContext(tenant.Id, null, default))
            {
                context.AddRange(issues);
                await context.SaveChangesAsync();
            }

            // The comments are added in a new context that does not track the issues, so the issue
            // rows are reached only through IssueId.
            using (var context = entities.CreateContext(tenant.Id, null, default))
            {
                foreach (var issue in issues)
                    context.Add(new IssueCommentEF { Id = Guid.NewGuid(), DralaDexId = tenant.Id, IssueId = issue.Id, Content = "c", CreatedDate = DateTime.UtcNow });
                await context.SaveChangesAsync();
            }

            // A third context reads back from the database, and the count must be 2: one stamped
            // issue per comment saved.
            using (var context = entities.CreateContext(tenant.Id, null, default))
                Assert.Equal(2, await context.Issue.CountAsync(x => x.Stamp != Guid.Empty));
        }
        finally
        {
            NpgsqlConnection.ClearAllPools();
            await using var connection = new NpgsqlConnection("Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen;Database=postgres");
            await connection.OpenAsync();
            await using var drop = new NpgsqlCommand($"DROP DATABASE IF EXISTS \"{database}\" WITH (FORCE)", connection);
            await drop.ExecuteNonQueryAsync();
        }
    }

    /// <summary>
    /// Checks that both by-year counters start again at 1 when the stored CurrentYear is older than
    /// the present year.
    /// </summary>
    [Fact]
    public async Task ByYearCounters_FirstNumbersAfterAYearChange_BothRestartAtOne()
    {
        var database = "pelbefen_dao_" + Guid.NewGuid().ToString("N");
        var connectionString = $"Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen;Database={database}";
        var mapper = new MapperConfiguration(cfg => cfg.AddProfile<DataAccess.Core.Helpers.AutoMapProfile>()).CreateMapper();
        var entities = new EntityContextFactory(Guid.NewGuid(), connectionString, "PostgreSQL", DatabaseTenancyMode.MultiTenant_SingleDatabase, null);
        var tenant = Pelbefen.Domain.Entities.DralaDex.CreateDefault();
        try
        {
            using (var context = new DAOContextFactory(entities, mapper).CreateContextForHorizon(tenant.Id))
            {
                await context.InitializeDatastore();
                await context.DralaDexRepository.AddAsync(tenant);
                await context.CommitAsync();
            }
            using (var context = entities.CreateContext(tenant.Id, null, default))
            {
                // CurrentYear is set to last year relative to DateTime.Now, so the year change
                // holds whenever the test runs; 57 and 40 are the old counter values that must not
                // be continued.
                foreach (var (key, value) in new[] { (ConfigurationKey.CurrentYear, (DateTime.Now.Year - 1).ToString()), (ConfigurationKey.LastIssueAutoNumberByYear, "57"), (ConfigurationKey.LastIssueChangeAutoNumberByYear, "40") })
                    context.Configuration.Add(new ConfigurationEF { Id = Guid.NewGuid(), DralaDexId = tenant.Id, Key = key, Value = value });
                await context.SaveChangesAsync();
            }

            using (var context = entities.CreateContext(tenant.Id, null, default))
            {
                // Both sequence calls use the "[GlobalAutoByYear]" pattern and expect "1" instead
                // of 58 and 41; SaveChanges is never called on this context.
                Assert.Equal("1", DataAccess.Core.Services.IntelliSequenceService.GenerateSequenceForIssue(null!, null!, null!, "[GlobalAutoByYear]", context));
                Assert.Equal("1", DataAccess.Core.Services.IntelliSequenceService.GenerateSequenceForIssueChange(Guid.Empty, null, null, null!, "[GlobalAutoByYear]", context));
            }
            // A new context reads the configuration again, and both repository calls are expected
            // to return 1 as well; the second call passes the issue-change key explicitly to reach
            // the other counter.
            using (var context = new DAOContextFactory(entities, mapper).CreateContextForHorizon(tenant.Id))
            {
                Assert.Equal(1, await context.IssueRepository.GetLastIssueAutoNumberByYearWithIncrement());
                Assert.Equal(1, await context.IssueRepository.GetLastIssueAutoNumberByYearWithIncrement(ConfigurationKey.LastIssueChangeAutoNumberByYear));
            }
        }
        finally
        {
            NpgsqlConnection.ClearAllPools();
            await using var connection = new NpgsqlConnection("Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen;Database=postgres");
            await connection.OpenAsync();
            await using var drop = new NpgsqlCommand($"DROP DATABASE IF EXISTS \"{database}\" WITH (FORCE)", connection);
            await drop.ExecuteNonQueryAsync();
        }
    }

    /// <summary>
    /// Shared setup and cleanup: creates a fresh database and tenant, hands the factory and the
    /// tenant Id to the test body, and drops the database even when the body throws.
    /// </summary>
    static async Task WithDatabase(Func<DAOContextFactory, Guid, Task> body)
    {
        var database = "pelbefen_dao_" + Guid.NewGuid().ToString("N");
        var connectionString = $"Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen;Database={database}";
        var mapper = new MapperConfiguration(cfg => cfg.AddProfile<DataAccess.Core.Helpers.AutoMapProfile>()).CreateMapper();
        var factory = new DAOContextFactory(new EntityContextFactory(Guid.NewGuid(), connectionString, "PostgreSQL", DatabaseTenancyMode.MultiTenant_SingleDatabase, null), mapper);
        var tenant = Pelbefen.Domain.Entities.DralaDex.CreateDefault();
        try
        {
            using (var context = factory.CreateContextForHorizon(tenant.Id))
            {
                // The schema must exist before the DralaDex row is added, and the tenant is
                // committed before the body runs so every test starts with it already stored.
                await context.InitializeDatastore();
                await context.DralaDexRepository.AddAsync(tenant);
                await context.CommitAsync();
            }
            await body(factory, tenant.Id);
        }
        finally
        {
            // Pooled connections would keep the test database open; clearing every pool first lets
            // the drop go ahead.
            NpgsqlConnection.ClearAllPools();
            // The drop runs from the postgres database because PostgreSQL cannot drop the database
            // a connection is using.
            await using var connection = new NpgsqlConnection("Host=localhost;Port=5432;Username=pelbefen;Password=pelbefen;Database=postgres");
            await connection.OpenAsync();
            // IF EXISTS keeps cleanup from failing when setup stopped before the database was
            // created, and WITH (FORCE) ends any sessions still attached.
            await using var drop = new NpgsqlCommand($"DROP DATABASE IF EXISTS \"{database}\" WITH (FORCE)", connection);
            await drop.ExecuteNonQueryAsync();
        }
    }
}
