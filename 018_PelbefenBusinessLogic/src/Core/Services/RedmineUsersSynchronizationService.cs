/*
 * Links local people to Redmine accounts by email. It fetches all users from the Redmine API with
 * a client created for the calling user's Redmine id, then finds persons with the same mail. Each
 * match whose stored Redmine id is empty or different gets the Redmine user id and is saved
 * through PersonRepositoryService.EditAsync. A single CommitAsync runs after the loop. The method
 * returns true whenever it completes, and errors propagate as exceptions.
 */
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Extensions.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Core.Services;

public class RedmineUsersSynchronizationService
{
    private readonly DAOContext context;
    private readonly ILogger logger;
    private readonly ICallingUserService userService;

    public RedmineUsersSynchronizationService(DAOContext context,
        ILogger logger,
        ICallingUserService userService)
    {
        this.context = context;
        this.logger = logger;
        this.userService = userService;
    }

    public async Task<bool> Synchronize()
    {
        LogDebug($"Synchronization started.");
        // The using declaration disposes the API client when the method exits.
        using var apiClient = await RedmineApiClient.CreateDefaultAsync(context, userService.RedmineUserId);
        var users = await apiClient.GetUsersAsync();
        LogDebug($"Retrieving {users?.Count} users.");

        foreach (var u in users)
        {
            var byMail = await context.PersonDAORepository.GetAllByMail(u.mail);
            // Redmine users with no matching person are skipped. One mail can match several
            // persons, and each of them is updated.
            if (byMail?.Data == null || byMail.Data.Count == 0)
                continue;

            foreach (var person in byMail.Data)
            {
                // The Redmine id is stored as the string form of u.id. It is set before EditAsync
                // so the edit saves the new value.
                if (string.IsNullOrEmpty(person.RedmineUserId) || person.RedmineUserId != u.id.ToString())
                {
                    var personService = new PersonRepositoryService(context, person);
                    person.RedmineUserId = u.id.ToString();
                    await personService.EditAsync();
                }
            }
        }

        await context.CommitAsync();

        LogDebug($"Synchronization completed.");
        return true;
    }

    /// <summary>
    /// The class-name prefix marks these entries in a shared log.
    /// </summary>
    private void LogDebug(string i)
        => logger.LogDebug($"[{nameof(RedmineUsersSynchronizationService)}] {i}");
}
