using AutoMapper;
using Kendo.Mvc.UI;
using Microsoft.EntityFrameworkCore;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.DataAccess.Entities.Models.Translations;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.HelpDesk.Issue;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Threading.Tasks;

namespace Pelbefen.DataAccess.Core.Repositories
{
    public partial class IssueDAORepository : CRUDDAORepository<Pelbefen.Domain.Entities.HelpDdesk.Issue, Pelbefen.DataAccess.Entities.Models.IssueEF>
    {
        public async Task<AccessPermissionCompareDto> GetAccessPermissionByPersonComparingAsync(Guid issueId)
        {

            var result = new AccessPermissionCompareDto
            {
                ConfigurationItems = new List<AccessPermissionCompareCIDto>()
            };

            var issue = await this.GetIssueAsNoTracking(issueId);
            // The service recipient takes precedence. The reporter is used only when no recipient
            // is set.
            var personId = issue.ServiceRecipientId ?? issue.ReporterId;
            // Without a person there is nothing to compare, so an empty result is returned rather
            // than null.
            if (!personId.HasValue)
            {
                return result;
            }

            // The person's own configuration item is the parent side of the access relations
            // loaded below.
            var personCIId = await this._context.ConfigurationItem.FirstOrDefaultAsync(x => x.PersonId == personId);

            // Only ticket relations that point to a configuration item through an attribute whose
            // relation type is marked as an access permission are compared. Labels, dictionary
            // values and approvals are loaded eagerly because the loops below read them without
            // further queries.
            var issueRelations = await this._context.IssueRelation
                .Where(x => x.IssueId.HasValue && x.IssueId == issueId && x.ConfigurationItemId.HasValue && x.AttributeId.HasValue
                    && x.Attribute.CIRelationTypeId.HasValue && x.Attribute.CIRelationType.AccessPermissionType && x.ConfigurationItemId.HasValue)
                .Include(x => x.ConfigurationItem)
                .Include(x => x.Attribute)
                .Include(x => x.AttributeValues)
                .ThenInclude(x => x.Definition)
                .ThenInclude(x => x.Label)
                .ThenInclude(x => x.Entries)
                .Include(x => x.AttributeValues)
                .ThenInclude(x => x.DictionaryValue)
                .Include(x => x.IssueApprovalRelations)
                .ThenInclude(x => x.IssueApproval)
                .ToListAsync();

            // An empty request yields an empty result, and the relation-type lookup below relies
            // on at least one relation.
            if (!issueRelations.Any())
            {
                return result;
            }

            // The relation type is taken from the first issue relation only, so every item
            // compared here is matched under that one type. Only enabled relations from the
            // person's configuration item to items named in the ticket are loaded.
            var personCIRelations = await this._context.ConfigurationItemRelation
                .Where(x => x.ConfigurationItemRelationTypeId == issueRelations.FirstOrDefault().Attribute.CIRelationTypeId &&
                    x.ParentConfigurationItemId == personCIId.Id && x.Disabled == false &&
                     issueRelations.Select(y => y.ConfigurationItemId.Value).Contains(x.ChildConfigurationItemId))
                .Include(x => x.ChildConfigurationItem)
                .Include(x => x.AttributeValues)
                .ThenInclude(x => x.Definition)
                .ThenInclude(x => x.Label)
                .ThenInclude(x => x.Entries)
                .Include(x => x.AttributeValues)
                .ThenInclude(x => x.DictionaryValue)
                .ToListAsync();

            // Approvals with no relation to a specific item apply to the whole ticket, so they are
            // added to the approval list of every item below.
            var approvalRelations = await this._context.IssueApproval.Where(x => x.IssueId == issueId && !x.IssueApprovalRelation.Any()).ToListAsync();

            // Each access the person already holds becomes one compared item. It starts as Changed
            // and is narrowed after its attributes are compared.
            foreach (var personRelation in personCIRelations)
            {
                var compareRelation = new AccessPermissionCompareCIDto()
                {
                    ConfigurationItemId = personRelation.ChildConfigurationItemId,
                    ConfigurationItemName = string.IsNullOrEmpty(personRelation.ChildConfigurationItem.DisplayValue) ?
                        personRelation.ChildConfigurationItem.Name : personRelation.ChildConfigurationItem.DisplayValue,
                    ChangeStatus = AccessPermissinoStatus.Changed,
                    AttributeValues = new List<AccessPermissionCompareCIAttributeValueDto>(),
                };

                // Pairs the held relation with the ticket's request for the same configuration
                // item. The first match wins if several relations name that item.
                var issueRelation = issueRelations.FirstOrDefault(x => x.ConfigurationItemId == personRelation.ChildConfigurationItemId);
                var approval = issueRelation.IssueApprovalRelations.Select(x => x.IssueApproval).ToList();
                approval.AddRange(approvalRelations);

                // Approval status combines the item's own approvals with the ticket-wide ones
                // collected above.
                compareRelation.ApprovalStatus = GetAccessPermissionCompareCIApprovalStatus(approval);
                var corespondentAttVals = new List<Guid>();

                foreach (var personRelationAttVal in personRelation.AttributeValues)
                {
                    var compareRelationAttVal = new AccessPermissionCompareCIAttributeValueDto
                    {
                        DefinitionId = personRelationAttVal.DefinitionId,
                        Label = personRelationAttVal.Definition.Label.Entries.FirstOrDefault(x => x.LanguageCode == LanguageManager.GetCurretnLanguageCode()).Text,
                        AttributeName = personRelationAttVal.Definition.Name,
                        CurrentRelationValue = GetAttributeValue(personRelationAttVal),
                        ChangeStatus = AccessPermissinoStatus.Changed,
                    };

                    var attributeValues = issueRelation != null ? issueRelation.AttributeValues.Where(x => x.DefinitionId == personRelationAttVal.DefinitionId) : null;

                    // Scalar types match the first requested value with the same definition.
                    // Dictionary attributes match only when the same dictionary entry is
                    // requested. So a different entry leaves the held one Removed and the
                    // requested one New, instead of Changed.
                    var att = personRelationAttVal.DataType switch
                    {
                        AttributeDataType.Date or AttributeDataType.DateTime or AttributeDataType.Number or AttributeDataType.Text or AttributeDataType.Email =>
                            attributeValues?.FirstOrDefault(),
                        AttributeDataType.Dictionary =>
                            attributeValues?.FirstOrDefault(x => x.DictionaryValueId == personRelationAttVal.DictionaryValueId),
                        _ =>
                            attributeValues?.FirstOrDefault(x => x.DefinitionId == personRelationAttVal.DefinitionId && x.DictionaryValueId.HasValue == x.DictionaryValueId.HasValue),
                    };

                    if (att != null)
                    {
                        // Matched requested values are recorded by id so the pass below reports
                        // only the unmatched ones as New.
                        corespondentAttVals.Add(att.Id);
                        compareRelationAttVal.Value = att.GetValue()?.ToString() ?? string.Empty;
                        if (att.DataType == AttributeDataType.Dictionary)
                        {
                            // For dictionary attributes the displayed entry text replaces the raw
                            // value, so the comparison with CurrentRelationValue is made on text.
                            compareRelationAttVal.Value = att.DictionaryValue.Value;
                        }
                        if (compareRelationAttVal.CurrentRelationValue == compareRelationAttVal.Value)
                        {
                            compareRelationAttVal.ChangeStatus = AccessPermissinoStatus.Equal;
                        }
                        else
                        {
                            compareRelationAttVal.ChangeStatus = AccessPermissinoStatus.Changed;
                        }
                    }
                    else
                    {
                        // A held value with no requested counterpart is reported as Removed.
                        compareRelationAttVal.ChangeStatus = AccessPermissinoStatus.Removed;
                    }

                    compareRelation.AttributeValues.Add(compareRelationAttVal);
                }

                // Any requested value that no held value matched counts as newly requested. When
                // there is no issue relation, the empty collection means nothing is added.
                var corespondentRelAttVal = (issueRelation != null ? issueRelation.AttributeValues.Where(x => !corespondentAttVals.Contains(x.Id)) : null) ?? [];
                foreach (var att in corespondentRelAttVal)
                {
                    var compareRelationAttVal = new AccessPermissionCompareCIAttributeValueDto
                    {
                        DefinitionId = att.DefinitionId,
                        Label = att.Definition.Label.Entries.FirstOrDefault(x => x.LanguageCode == LanguageManager.GetCurretnLanguageCode()).Text,
                        AttributeName = att.Definition.Name,
                        CurrentRelationValue = null,
                        Value = GetAttributeValue(att),
                        ChangeStatus = AccessPermissinoStatus.New,
                    };

                    compareRelation.AttributeValues.Add(compareRelationAttVal);
                }

                // The item status follows its attributes only when they all agree. A mix of
                // statuses keeps the initial Changed. An item with no attribute values satisfies
                // the first All and becomes Equal.
                if (compareRelation.AttributeValues.All(x => x.ChangeStatus == AccessPermissinoStatus.Equal))
                {
                    compareRelation.ChangeStatus = AccessPermissinoStatus.Equal;
                }
                else if (compareRelation.AttributeValues.All(x => x.ChangeStatus == AccessPermissinoStatus.New))
                {
                    compareRelation.ChangeStatus = AccessPermissinoStatus.New;
                }
                else if (compareRelation.AttributeValues.All(x => x.ChangeStatus == AccessPermissinoStatus.Removed))
                {
                    compareRelation.ChangeStatus = AccessPermissinoStatus.Removed;
                }

                result.ConfigurationItems.Add(compareRelation);
            }

            // Requested items not owned by the person are reported as wholly new, with every
            // attribute New and no current value.
            var newCompareRelation = issueRelations.Where(x => x.ConfigurationItem.ParentPersonId != personId);
            foreach (var issueRelation in newCompareRelation)
            {
                // Items without a configuration item id are skipped, since they cannot be shown or
                // matched.
                if (issueRelation.ConfigurationItemId.HasValue)
                {
                    var newRelation = new AccessPermissionCompareCIDto()
                    {
                        ConfigurationItemId = issueRelation.ConfigurationItemId.Value,
                        ConfigurationItemName = string.IsNullOrEmpty(issueRelation.ConfigurationItem.DisplayValue) ?
                            issueRelation.ConfigurationItem.Name : issueRelation.ConfigurationItem.DisplayValue,
                        AttributeValues = new List<AccessPermissionCompareCIAttributeValueDto>(),
                        ChangeStatus = AccessPermissinoStatus.New,
                    };

                    var approval = issueRelation.IssueApprovalRelations.Select(x => x.IssueApproval).ToList();
                    approval.AddRange(approvalRelations);

                    newRelation.ApprovalStatus = GetAccessPermissionCompareCIApprovalStatus(approval);

                    foreach (var att in issueRelation.AttributeValues)
                    {
                        var compareRelationAttVal = new AccessPermissionCompareCIAttributeValueDto
                        {
                            DefinitionId = att.DefinitionId,
                            Label = att.Definition.Label.Entries.FirstOrDefault(x => x.LanguageCode == LanguageManager.GetCurretnLanguageCode()).Text,
                            AttributeName = att.Definition.Name,
                            CurrentRelationValue = null,
                            Value = GetAttributeValue(att),
                            ChangeStatus = AccessPermissinoStatus.New,
                        };

                        newRelation.AttributeValues.Add(compareRelationAttVal);
                    }

                    result.ConfigurationItems.Add(newRelation);
                }
            }

            return result;
        }
    }
}
