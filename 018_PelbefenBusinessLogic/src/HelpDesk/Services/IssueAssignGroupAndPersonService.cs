/*
 * Assigns an assignee group and/or an assignee person to one issue, whose id is fixed when the
 * service is built, by running a rule action for each value the command supplies. The group action
 * runs before the person action. The old group is read before either action, so it can tell
 * whether the group is actually changing. When a person is given and the group changes, both
 * actions get a final flag of false, and the group-assigned rules are then invoked once after both
 * actions finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.HelpDesk.Issue.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.Services;

public class IssueAssignGroupAndPersonService
{
   private readonly DAOContext        context;
   private readonly IServiceProvider  serviceProvider;
   private readonly ICallingUserService callingUserService;
   /// <summary>
   /// Every repository call, action and rules invocation below targets this one issue.
   /// </summary>
   private readonly Guid              issueId;

   public IssueAssignGroupAndPersonService(
      DAOContext context,
      IServiceProvider serviceProvider,
      ICallingUserService callingUserService,
      Guid issueId)
   {
      this.context            = context;
      this.serviceProvider    = serviceProvider;
      this.callingUserService = callingUserService;
      this.issueId            = issueId;
   }

   public async Task AssignAsync(AssignAssigneeGroupToIssueCommand command)
   {
      // Example: old group A and command group B with a person gives groupChanged true. The same
      // group A, or B with no person, gives false.
      var oldGroupId = await context.IssueRepository.GetIssueAssigneeGroupId(issueId);

      // Detect whether a person is given and the group is being changed — captured BEFORE
      // any action runs so that the snapshot of the old state is accurate.
      bool groupChanged = command.AssigneePersonId.HasValue
                       && command.AssigneeGroupId.HasValue
                       && oldGroupId != command.AssigneeGroupId;

      // With no group in the command, the group action is skipped and the issue's group is left as
      // it is.
      if (command.AssigneeGroupId != null)
      {
         var action = new AssignAssigneeGroupToIssueAction(
            issueId,
            new AssignAssigneeGroupToIssueActionParams
            {
               AssigneeGroupId = command.AssigneeGroupId
            },
            context,
            callingUserService,
            serviceProvider,
            !groupChanged);
         await action.DoActionAsync();
      }

      if (command.AssigneePersonId != null)
      {
         // The assignee relation context is looked up by its system code, and the first match's Id
         // is used below.
         var personContextResult = await context.IssueRelationContextRepository
            .GetBySystemCodeAsync(IssuePersonRelationContextCode.Assignee);

         var personContext = personContextResult.Data.FirstOrDefault();

         // The list always holds one id, and AddNext is passed through to decide whether this
         // person is added alongside existing assignees.
         var action = new AssignPersonListToIssueAction(
            issueId,
            new AssignPersonListToIssueActionParams
            {
               PersonIds              = new List<Guid> { command.AssigneePersonId.Value },
               RelationContextId      = personContext!.Id,
               AddAnotherAssigneePerson = command.AddNext
            },
            context,
            callingUserService,
            serviceProvider,
            !groupChanged);
         await action.DoActionAsync();
      }

      // When both person and group are changed, fire the group-changed rules once.
      if (groupChanged)
      {
         // The issue stub carries only its Id.
         var rulesInvoker = new RulesInvoker(
            EventType.AssignedAssigneeGroupToIssue,
            new Issue { Id = issueId },
            context,
            serviceProvider);

         await rulesInvoker.Invoke();
      }
   }
}
