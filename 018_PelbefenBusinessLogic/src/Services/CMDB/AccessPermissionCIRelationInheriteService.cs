/*
 * Builds and maintains the access-permission relations that configuration items receive through
 * group membership. InheriteIfRequired inspects a changed relation and routes to InheriteForPerson
 * or InheriteForUserGroup; the latter re-runs InheriteForPerson for every member it finds.
 * InheriteForPerson copies each group's access-permission relations onto the item, refreshes
 * attributes of copies already marked as inherited, and disables inherited copies that no group
 * still grants. Attribute values are converted into manipulation DTOs, with repeated attributes
 * merged, before attributeService.Map applies them. All work runs on the shared DAOContext, and
 * each new relation is committed on its own before rules are invoked for it.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Services.CMDB
{
    public class AccessPermissionCIRelationInheriteService
    {
        readonly DAOContext context;
        private readonly ICallingUserService callingUserService;
        private readonly AttributeService attributeService;
        private readonly IServiceProvider serviceProvider;
        public AccessPermissionCIRelationInheriteService(DAOContext context,IServiceProvider serviceProvider, AttributeService attributeService)
        {
            this.context = context;
            this.attributeService = attributeService;
            // Resolved from the provider rather than injected; GetService yields null when nothing
            // is registered, and the value is only read when an inherited relation is disabled.
            this.callingUserService = serviceProvider.GetService<ICallingUserService>();
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Both checks are independent, so one call can sync a single person and also every member
        /// of a group when the item is a user group and the relation is an access permission.
        /// </summary>
        public async Task InheriteIfRequired(Guid configurationItemId, Guid configurationItemTypeId, Guid relationTypeId)
        {
            var userGroupCITypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.UserGroup);
            var isMemberOfContainsRelationTypeId = await context.CIRelationTypesRepository.GetRelationIdByCode(SystemCIRelationCode.CIRelation_Is_Member_Of_Contains);
            var isAccessPermissionRelationType = await context.CIRelationTypesRepository.IsAccessPermissionRelationType(relationTypeId);

            if (relationTypeId == isMemberOfContainsRelationTypeId)
            {
                await InheriteForPerson(configurationItemId);
            }

            if (configurationItemTypeId == userGroupCITypeId && isAccessPermissionRelationType)
            {
                await InheriteForUserGroup(configurationItemId);
            }
        }

        public async Task InheriteForPerson(Guid configurationItemId)
        {
            var isMemberOfContainsRelationTypeId = await context.CIRelationTypesRepository.GetRelationIdByCode(SystemCIRelationCode.CIRelation_Is_Member_Of_Contains);
            // Ids returned here over the member-of relation type are treated as the groups whose
            // permissions flow to the item; Value throws if the member-of relation code was not
            // found.
            var allParentsIds = await context.CIRelationRepository.GetAllChildIdsForParent(configurationItemId, isMemberOfContainsRelationTypeId.Value);

            List<CIRelation> _accessPermissionRelations = new List<CIRelation>();
            foreach (var parentsId in allParentsIds)
            {
                var accessPermissionRelations = await context.CIRelationRepository.GetAccessPermissionRelationsWithAttributes(parentsId, false);

                foreach (var accessPermissionR in accessPermissionRelations)
                {
                    // Looks for an existing relation between the same target and the item with the
                    // same relation type, so a permission granted by two groups produces only one
                    // inherited relation.
                    var relationId = await context.CIRelationRepository.GetCIRelationId(accessPermissionR.ChildCIId, configurationItemId, accessPermissionR.RelationTypeId);

                    if (relationId == null)
                    {
                        var newRelation = await GetNewPersonHasAccessRelation(configurationItemId, accessPermissionR);
                        await context.CIRelationRepository.AddAsync(newRelation);

                        // Each new relation is committed on its own, and rules for
                        // AddedNewCIRelation run only when the commit reported written rows; the
                        // rules receive a stub carrying just the new Id.
                        if (await context.CommitAsync() != 0)
                        {
                            await new RulesInvoker(EventType.AddedNewCIRelation, new CIRelation { Id = newRelation.Id }, context, serviceProvider).Invoke();
                        }
                    }
                    else if (await context.CIRelationRepository.IsInheritedFromUserGroup(relationId.Value))
                    {
                        // The existing relation is reloaded with its attribute values so Map
                        // overwrites them with the group's current values; relations not flagged
                        // as inherited from a user group are left untouched.
                        var dq1 = new DataQuery()
                            .AddWith(nameof(accessPermissionR.AttributeValues));
                        var relations = await context.CIRelationRepository.GetAsync(relationId.Value, dq1);
                        var newRelation = relations.Data.FirstOrDefault();

                        await attributeService.Map(newRelation, GetAttributeValuesToManipulationList(accessPermissionR.AttributeValues));
                        await context.CIRelationRepository.EditAsync(newRelation);
                        await context.CommitAsync();
                    }
                }
                // Every group relation is kept, whether or not it led to a change, so the cleanup
                // loop below can tell which inherited relations are still backed by some group.
                _accessPermissionRelations.AddRange(accessPermissionRelations);
            }

            var inheritedAccessPermissionRelations = await context.CIRelationRepository.GetAccessPermissionRelationsWithAttributes(configurationItemId, true);

            foreach (var inheritedAccessPermissionRelation in inheritedAccessPermissionRelations)
            {
                // An inherited relation is disabled only when no group relation has the same
                // target and relation type; for example, if the item left the only group granting
                // access to a printer, that inherited printer relation is disabled.
                if (await context.CIRelationRepository.IsInheritedFromUserGroup(inheritedAccessPermissionRelation.Id)
                    && !_accessPermissionRelations.Any(x => x.ChildCIId == inheritedAccessPermissionRelation.ChildCIId && x.RelationTypeId == inheritedAccessPermissionRelation.RelationTypeId))
                {
                    await context.CIRelationRepository.DisableAsync(inheritedAccessPermissionRelation.Id, callingUserService.UserId, callingUserService.IdentityId);
                }
            }
        }

        public async Task InheriteForUserGroup(Guid configurationItemId)
        {
            var isMemberOfContainsRelationTypeId = await context.CIRelationTypesRepository.GetRelationIdByCode(SystemCIRelationCode.CIRelation_Is_Member_Of_Contains);
            // Ids found here are treated as the group's members; each one is fully resynced, which
            // also disables permissions the group no longer grants.
            var allChildIds = await context.CIRelationRepository.GetAllParentIdsForChild(configurationItemId, isMemberOfContainsRelationTypeId.Value);

            foreach (var childId in allChildIds)
            {
                await InheriteForPerson(childId);
            }
        }

        /// <summary>
        /// Builds the inherited copy in memory with a fresh Id, the context's DralaDexId, the item
        /// as parent, the group relation's target as child, the same relation type and
        /// InheritedFromUserGroup set.
        /// </summary>
        private async Task<CIRelation> GetNewPersonHasAccessRelation(Guid personConfigurationItemId, CIRelation r)
        {
            var result = new CIRelation();
            result.Id = Guid.NewGuid();
            result.DralaDexId = context.DralaDexId;
            result.ParentCIId = personConfigurationItemId;
            result.ChildCIId = r.ChildCIId;
            result.RelationTypeId = r.RelationTypeId;
            result.InheritedFromUserGroup = true;

            // Map is skipped when the group relation has no attribute values, leaving the new
            // relation without attributes.
            if (r.AttributeValues != null && r.AttributeValues.Count > 0)
            {
                await attributeService.Map(result, GetAttributeValuesToManipulationList(r.AttributeValues));
            }
            return result;
        }

        /// <summary>
        /// Merges entries sharing an AttributeId into one DTO; for dictionary values d1, d2, d3 on
        /// one attribute the first becomes DictionaryValueId d1, the second turns it into the list
        /// [d1, d2], and the third appends to give [d1, d2, d3].
        /// </summary>
        private List<AttributeValueForManipulationDto> GetAttributeValuesToManipulationList(List<CIRelationAttributeValue> values)
        {
            var result = new List<AttributeValueForManipulationDto>();

            foreach (var v in values)
            {
                // For repeated attributes only dictionary and string values are merged; bit, date,
                // decimal and numeric values from later entries are dropped and the first entry's
                // values stay.
                if (result.Any(x => x.AttributeId == v.AttributeId))
                {
                    var oldV = result.Where(x => x.AttributeId == v.AttributeId).First();
                    if (oldV.DictionaryValueId != null)
                    {
                        oldV.DictionaryValueIds ??= new List<Guid>();
                        oldV.DictionaryValueIds.Add(oldV.DictionaryValueId.Value);
                    }

                    if (!string.IsNullOrEmpty(oldV.StringValue))
                    {
                        oldV.StringValueList ??= new List<string>();
                        oldV.StringValueList.Add(oldV.StringValue);
                    }
                    oldV.StringValue = null;
                    oldV.DictionaryValueId = null;

                    // The first single value is moved into the list above before it is cleared;
                    // the second and later values are appended here.
                    if (v.DictionaryValueId != null)
                    {
                        oldV.DictionaryValueIds ??= new List<Guid>();
                        oldV.DictionaryValueIds.Add(v.DictionaryValueId.Value);
                    }

                    if (!string.IsNullOrEmpty(v.StringValue))
                    { 
                        oldV.StringValueList ??= new List<string>();
                        oldV.StringValueList.Add(v.StringValue);
                    }
                }
                else
                {
                    result.Add(GetAttributeValueToManipulation(v));
                }

            }
            return result;
        }

        /// <summary>
        /// Copies one stored attribute value field by field into the DTO shape that
        /// attributeService.Map takes, casting the data type to int.
        /// </summary>
        private AttributeValueForManipulationDto GetAttributeValueToManipulation(CIRelationAttributeValue v)
        {
            return new AttributeValueForManipulationDto
            {
                DataType = (int)v.DataType,
                BitValue = v.BitValue,
                DateTimeValue = v.DateTimeValue,
                DecimalValue = v.DecimalValue,
                NumericValue = v.NumericValue,
                StringValue = v.StringValue,
                StringValueList = v.StringValueList,
                DictionaryValueId = v.DictionaryValueId,
                DictionaryValueIds = v.DictionaryValueIds,
                AttributeId = v.AttributeId,
            };
        }
    }
}
