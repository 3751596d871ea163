/*
 * Links to an issue the configuration items that a chosen person holds access-permission relations
 * to. The person is the issue author when the setting is 0 and the reporter when it is 1. Null or
 * other values do nothing. Each child configuration item not already related becomes a relation
 * under the issue configuration-items attribute, copying the relation's attribute values. All
 * additions are committed once.
 */
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions
{
   public class AddPersonAccessPermissionListToIssueActionParams
   {
      /// <summary>
      /// 0 selects the issue author, 1 the reporter; null or other values make the action a no-op.
      /// </summary>
      public int? PersonAssignToIssueInContext { get; set; }
   }
   public class AddPersonAccessPermissionListToIssueAction : IssueAction, IRuleAction
   {
      /// <summary>
      /// Defaults to false; AddToQueueAsync throws NotSupportedException.
      /// </summary>
      public bool IsQueuable { get; set; }

      protected AddPersonAccessPermissionListToIssueActionParams _params
      {
         get; private set;
      }



      public AddPersonAccessPermissionListToIssueAction(Guid issueId, AddPersonAccessPermissionListToIssueActionParams _params, DAOContext context) : base(issueId, context)
      {
         this._params = _params;
      }

      public Task AddToQueueAsync()
      {
         throw new NotSupportedException();
      }

      public async Task DoActionAsync()
      {
         if (_params.PersonAssignToIssueInContext == null)
            return;

         Guid? personId = null;
         if (_params.PersonAssignToIssueInContext == 0)
            personId = await context.IssueRepository.GetIssueAuthorId(issueId);
         else if (_params.PersonAssignToIssueInContext == 1)
            personId = await context.IssueRepository.GetIssueReporterId(issueId);

         if (personId == null)
            return;

         var configurationItemsAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.IssueConfigurationItems);

         var relationDataArray = await context.CIRelationRepository.GetAccessPermissionRelationsWithAttributesForPerson(personId.Value);

         foreach (var relation in relationDataArray)
         {
            // Skips configuration items already related to the issue, so repeated runs add no
            // duplicate links.
            if (await context.IssueRelationRepository.ExistsIssueConfigurationItemRelation(issueId, relation.ChildCIId))
               continue;

            var relatedCI = new IssueRelation()
            {
               IssueId = issueId,
               ConfigurationItemId = relation.ChildCIId,
               CreatedDate = DateTime.UtcNow,
               AttributeId = configurationItemsAttributeId,
               ExistingAccessPermissionRelation = true

            };

            foreach (var attributeValue in relation.AttributeValues)
               relatedCI.AttributeValues.Add(new IssueRelationAttributeValue(attributeValue));

            await context.IssueRelationRepository.AddAsync(relatedCI);

         }
         // A single commit covers all added relations and runs even when none were added.
         await context.CommitAsync();
      }
   }

}
