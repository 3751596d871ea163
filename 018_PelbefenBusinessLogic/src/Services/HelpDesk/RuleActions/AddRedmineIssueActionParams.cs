/*
 * Carries the settings of a Redmine issue rule action: tracker, project and subject as strings,
 * plus a duplicate-prevention switch and a unique field name.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
   public class AddRedmineIssueActionParams
   {
      public string TrackerId { get; set; }
      public string Subject { get; set; }
      public string ProjectId { get; set; }

      public bool PreventDuplicates { get; set; }
      public string UniqueFieldName { get; set; }
   }
}
