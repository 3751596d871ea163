/*
 * Updates a task scheduler definition, then clears the scheduling state of every rule definition
 * linked to it. After the shared update, each linked rule definition has
 * LastScheduledExecutionDate reset to null. The queued scheduled-rule entries for those rules are
 * then removed. All these changes are saved together by one CommitAsync at the end.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core.TaskScheduler;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Task = System.Threading.Tasks.Task;

namespace Pelbefen.BusinessLogic.CMDB.TaskSchedulerDefinition.CommandHandlers;

using Pelbefen.Web.DTO.CMDB.TaskSchedulerDefinition.Commands;

/// <summary>
/// Handler for the <see cref="UpdateTaskSchedulerDefinitionCommand"/>, which updates a TaskSchedulerDefinition in the database.
/// </summary>
internal class UpdateTaskSchedulerDefinitionCommandHandler : UpdateCommandHandler<UpdateTaskSchedulerDefinitionCommand, Domain.Entities.Core.TaskScheduler.TaskSchedulerDefinition> {
	public UpdateTaskSchedulerDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper) { }

	/// <summary>
	/// Gets the CRUD DAO repository for the TaskSchedulerDefinition entity.
	/// </summary>
	/// <returns>The CRUD DAO repository for the entity.</returns>
	protected override ICRUDDAORepository<Domain.Entities.Core.TaskScheduler.TaskSchedulerDefinition> GetCRUDDAORepository() {
		return _context.TaskSchedulerDefinition;
	}

	public override async Task<Web.DTO.Common.Commands.ICommandResult> Handle(UpdateTaskSchedulerDefinitionCommand request, CancellationToken cancellationToken) {
		var result = await base.Handle(request, cancellationToken);

		// ScheduledRuleQueue for affected RuleDefinitions are removed.
		var ruleDefinitions = (await _context.RuleDefinitionRepository.GetAllByScheduler(request.Id)).Data;
		// The ids are collected up front because the queue query below takes the whole set at
		// once.
		var ruleIds = ruleDefinitions.Select(x => x.Id).ToList();
		foreach (var rd in ruleDefinitions) {
			// Resetting this to null leaves the rule with no recorded scheduled execution date.
			rd.LastScheduledExecutionDate = null;
			await _context.RuleDefinitionRepository.EditAsync(rd);
		}

		// The cutoff is ten years after the current local time rather than the current time, so
		// entries queued far ahead are returned as well as those due now.
		var toRemove = (await _context.ScheduledRuleQueueRepository.GetAllToExecuteForRuleDefinitions(DateTime.Now.AddYears(10), ruleIds)).Data;
		foreach (var q in toRemove) {
			await _context.ScheduledRuleQueueRepository.RemoveAsync(q.Id);
		}

		// A single commit saves the rule edits and queue removals made above.
		await _context.CommitAsync();

		// The base result is returned unchanged. The cleanup above runs whatever status that
		// result holds.
		return result;
	}
}
