/*
 * Adds a person absence built from the date and person attributes of an issue. It reads the start
 * and end date-times, then resolves the configured person and substitute attributes through their
 * system codes. It creates the absence only when the repository reports none existing for that
 * person, start and end. Any missing date, system code or person ends the action silently. The
 * action cannot be queued.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.PersonAbsences;
using Pelbefen.Shared;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
   /// <summary>
   /// Each id names an attribute definition on the issue that supplies one value of the absence,
   /// except AbsenceTypeId, which is copied directly.
   /// </summary>
   public class AddPersonAbsenceBasedOnIssueActionParams
   {
      public Guid AbsenceTypeId { get; set; }
      public Guid PersonAttributeId { get; set; }
      public Guid AbsenceStartAtributeId { get; set; }
      public Guid AbsenceEndAttributeId { get; set; }
      public Guid SubstitutePersonAttributeId { get; set; }
   }
   public class AddPersonAbsenceBasedOnIssueAction : IssueAction, IRuleAction
   {
      private AddPersonAbsenceBasedOnIssueActionParams _params;
      private readonly ICallingUserService callingUserService;

      /// <summary>
      /// Defaults to false, matching AddToQueueAsync throwing NotSupportedException.
      /// </summary>
      public bool IsQueuable { get; set; }

      public AddPersonAbsenceBasedOnIssueAction(Guid issueId, AddPersonAbsenceBasedOnIssueActionParams @params, DAOContext context, ICallingUserService callingUserService) : base(issueId, context)
      {
         this._params = @params;
         this.callingUserService = callingUserService;
      }

      public Task AddToQueueAsync()
      {
         throw new NotSupportedException();
      }

      public async Task DoActionAsync()
      {
         var absenceStart = await context.IssueRepository.GetDateTimeAttributeValue(issueId, _params.AbsenceStartAtributeId);
         var absenceEnd = await context.IssueRepository.GetDateTimeAttributeValue(issueId, _params.AbsenceEndAttributeId);

         // Both dates must be set; otherwise no absence is created and no error is raised.
         if (absenceStart == null || absenceEnd == null)
            return;

         var personAttributeSystemCode = await context.AttributeDefinitionDAORepository.GetAttributeSystemCode(_params.PersonAttributeId);
         if (personAttributeSystemCode == null)
            return;

         // The substitute attribute must also resolve to a system code, although the substitute
         // value itself may be null.
         var substitutePersonAttributeSystemCode = await context.AttributeDefinitionDAORepository.GetAttributeSystemCode(_params.SubstitutePersonAttributeId);
         if (substitutePersonAttributeSystemCode == null)
            return;

         var personId = await GetPersonAttributeValue(issueId, _params.PersonAttributeId, personAttributeSystemCode.Value);
         if (personId == null)
            return;

         // A null result is allowed and leaves the absence without a substitute.
         var substituteId = await GetPersonAttributeValue(issueId, _params.SubstitutePersonAttributeId, substitutePersonAttributeSystemCode.Value);

         var absence = new PersonAbsence
         {
            PersonId = personId.Value,
            AbsenceStart = absenceStart.Value,
            AbsenceEnd = absenceEnd.Value,
            AbsenceTypeId = _params.AbsenceTypeId,
            SubstituteId = substituteId
         };

         // Records the user name of the calling login as the creator.
         absence.CreatedBy = await context.UserLoginRepository.GetUserNameById(callingUserService.LoginId);

         // Adds and commits only when no matching absence exists, so re-running the rule does not
         // duplicate it.
         if (! await context.PersonAbsenceRepository.Exists(absence.PersonId, absence.AbsenceStart, absenceEnd))
         {
            await context.PersonAbsenceRepository.AddAsync(absence);
            await context.CommitAsync();
         }
      }

      /// <summary>
      /// Reporter-coded attributes return the issue's reporter. Issue-persons attributes return
      /// that attribute's value. Any other code returns null, which stops DoActionAsync when it is
      /// the main person attribute.
      /// </summary>
      private async Task<Guid?> GetPersonAttributeValue(Guid issueId, Guid attributeId, Guid attributeCode)
      {
         if (attributeCode == SystemAttributeCode.IssueReporter)
         {
            return await context.IssueRepository.GetIssueReporterId(issueId);
         }
         if (attributeCode == SystemAttributeCode.IssuePersons)
         {
            return await context.IssueRepository.GetIssuePersonsAttributeValue(issueId, attributeId);
         }
         return null;
      }
   }
}
