/*
 * Marks people absent per horizon and gives their substitutes temporary deputy-manager rights
 * while an absence runs. DoWorkAsync loops until cancelled: it waits for the host's signal, lists
 * every horizon through a system context, runs Invoke in a separate context per horizon and
 * reports the pass status to the host. Invoke works in three committed stages: it sets absences
 * and temporary deputies, clears absent flags with no current absence, then drops temporary
 * deputies with no matching absence. It finally queues every deputy whose rights changed for
 * access recalculation.
 */
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.Web.API.Services;

public class PersonAbsentMarkingService
{
    private readonly DAOContextFactory _contextFactory;
    private readonly ILogger<PersonAbsentMarkingService> _logger;

    private readonly TimeSpan _invokeInterval = TimeSpan.FromMinutes(5);

    public PersonAbsentMarkingService(DAOContextFactory contextFactory, ILogger<PersonAbsentMarkingService> logger)
    {
        _contextFactory = contextFactory;
        _logger = logger;
    }

    /// <summary>
    /// Runs until the token is cancelled; a failed pass is logged and reported as Failed, and the
    /// loop goes on to wait for the next signal.
    /// </summary>
    public async Task DoWorkAsync(CancellationToken token, IHorizonHostedService host)
    {
        _logger.LogInformation("Person absent marking service started.");

        while (!token.IsCancellationRequested)
        {


            try
            {
                // Each pass begins only when WaitForWork completes, so the host controls when
                // marking runs.
                await host.WaitForWork();

                //Ziskaj vsetky HORIZON
                var horizons = new List<Pelbefen.Domain.Entities.DralaDex>();

                // The horizon list comes from a system context, disposed before any per-horizon
                // context is opened.
                using (var context = _contextFactory.CreateContextForSystem())
                {
                    horizons = (await context.DralaDexRepository.GetAllAsync()).Data;
                }

                //Pre vsetky HORIZON spusti context
                foreach (var horizon in horizons)
                {
                    // Each horizon gets its own context, so repository calls and commits are
                    // scoped to that horizon's DralaDexId.
                    using (var context = _contextFactory.CreateContextForHorizon(horizon.Id, LanguageCode.EN_US))
                    {
                        await Invoke(context);
                    }
                }
                // Success is reported only after every horizon has been processed; an exception in
                // one horizon skips the remaining horizons for this pass.
                await host.ReportWorkStatus(Shared.WorkSchedules.WorkScheduleStatus.Success);
            }
            catch (OperationCanceledException e)
            {
                // Cancellation ends the method here, so the stop message below is logged only when
                // the loop condition sees the token cancelled.
                await host.ReportWorkStatus(Shared.WorkSchedules.WorkScheduleStatus.Cancelled);
                return;
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Person absent marking service error.");
                // The state is set to Crashed, yet the loop continues, so the next signal still
                // starts a new pass.
                host.SetState(HostedServiceState.Crashed, e.ToString());
                await host.TryReportWorkStatus(Shared.WorkSchedules.WorkScheduleStatus.Failed, e.ToString());

            }
        }

        _logger.LogInformation("Person absent marking service stopped.");
    }

    /// <summary>
    /// Works on one horizon's context, committing each stage before the next one reads data.
    /// </summary>
    private async Task Invoke(DAOContext context)
    {
        var inheritThePermissiosOfSubstitutedPerson = await context.Configuration.GetBoolValue(
            ConfigurationKey.InheritThePermissiosOfSubstitutedPerson);
        var absences = (await context.PersonAbsenceRepository.GetAllAsNoTrackingNotEndedAndStarted()).Data;

        // Collects deputies whose rights were added or removed, once each, for the access queues
        // at the end.
        var changedDeputyIds = new HashSet<Guid>();
        //Ziskaj IDcka vsetkych absentovanych
        foreach (var absence in absences)
        {
            if (inheritThePermissiosOfSubstitutedPerson && absence.SubstituteId != null)
            {
                //Transfer manager permissions to substitute
                var dm = new Pelbefen.Domain.Entities.Users.DeputyManager()
                {
                    Id = Guid.NewGuid(),
                    DralaDexId = context.DralaDexId,
                    ManagerId = absence.PersonId,
                     DeputyId = absence.SubstituteId,
                      IsTemporal = true
                };

                // Only a successful add is logged and marks the substitute as changed; a false
                // result leaves nothing to recalculate.
                var res =await context.DeputyManagerRepository.TryAddAsync(dm);
                if (res)
                {
                    _logger.LogInformation($"Added temporal deputy manager: {dm.DeputyId} for manager {dm.ManagerId}, manager absence starting from {absence.AbsenceStart.ToString()}, ending at {absence.AbsenceEnd?.ToShortDateString()??"not specified"}");
                    changedDeputyIds.Add(absence.SubstituteId.Value);
                }
            }
            //Vsetkym im daj "absent"
            await context.PersonDAORepository.SetAbsent(absence.PersonId, true);
        }

        // Commits the absent flags and new deputies before the clean-up stage reads the absent
        // person ids.
        await context.CommitAsync();

        //remove all that are not in absences
        var absentPersons = await context.PersonDAORepository.GetAllAbsentPersonIds();
        foreach (var personId in absentPersons)
        {
            // A person flagged absent who has no entry in absences is made present again, e.g. P
            // whose absence has ended.
            if (!absences.Any(x => x.PersonId == personId))
            {
                await context.PersonDAORepository.SetAbsent(personId, false);
            }
        }

        await context.CommitAsync();

        {
            // remove inherited deputy managers; with inheritance switched off, all of them are removed
            var deputyManagerAbsences = (await context.DeputyManagerRepository.GetAllTemporal(new Utilities.DataQueries.DataQuery())).Data;
            foreach (var absence in deputyManagerAbsences)
            {
                // A temporary deputy is kept only if inheritance is enabled and an active absence of its manager matches it.
                // Either both deputy and substitute are null, or both are set and equal. For
                // example, manager M with deputy D is removed once M's only active absence names
                // substitute E or no substitute.
                var add = inheritThePermissiosOfSubstitutedPerson && absences.Any(x => (x.PersonId == absence.ManagerId)
                                                                  && (
                                                                      ((
                                                                          (absence.DeputyId == null)
                                                                          && (x.SubstituteId == null))
                                                                         || (
                                                                             (x.SubstituteId != null)
                                                                             && (absence.DeputyId != null)
                                                                             && (x.SubstituteId == absence.DeputyId)
                                                                         ))));
                if (!add)
                {
                    _logger.LogInformation($"Removed temporal deputy manager: {absence.DeputyId} for manager {absence.ManagerId}, manager absence ended.");
					await context.DeputyManagerRepository.RemoveAsync(absence.Id);
					// A removed deputy row with a null DeputyId queues nobody.
					if (absence.DeputyId != null)
						changedDeputyIds.Add(absence.DeputyId.Value);
                }
            }
			await context.CommitAsync();
		}

        // Runs after all commits, so the queued users reflect the final deputy-manager state.
        foreach (var dep in changedDeputyIds)
        {
			await IssueAccessQueueHelper.AddUserToQueues(context, dep);
		}

	}
}
