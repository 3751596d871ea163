/*
 * Manages help desk issue categories: creating and editing them, keeping sibling order and full
 * path names current, and rewriting the category id lists stored in conditions and access levels.
 * AddNewCategory and EditCategory store translations, rebuild the relation rows, compute the path
 * name with GenerateFullPathName, commit, and then renumber the siblings. EditCategory also passes
 * the new path down to all descendants through UpdateChildrenFullPathName.
 * UpdateCategoriesInConfiguration loads each condition and access level record and runs its JSON
 * value through a helper that applies UpdateIssueCategories. All work goes through the shared
 * DAOContext, which is committed in several stages.
 */
using AutoMapper;
using Microsoft.Data.SqlClient;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Extensions;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleConditions;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.HelpDesk.Workflows;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.Services
{
    using IssueCategory = Pelbefen.Domain.Entities.HelpDdesk.IssueCategory;
    public class IssueCategoryService
    {
        /// <summary>
        /// Chooses how UpdateIssueCategories changes an id list. AddNew adds the category when its
        /// parent is listed, Remove drops the category, and Update makes the category's membership
        /// follow its parent's.
        /// </summary>
        public enum IssueCategoryCRUDAction
        {
            AddNew,
            Update,
            Remove
        }

        /// <summary>
        /// Shared unit of work. It supplies the repositories, the user's language for the duplicate
        /// name checks, the DralaDexId stamped on every new row, and CommitAsync.
        /// </summary>
        private DAOContext context;
        private readonly IMapper mapper;
        /// <summary>
        /// Stores the name and description translations under keys built from the category id.
        /// </summary>
        private readonly TranslationService translationService;

        public IssueCategoryService(DAOContext context, IMapper mapper, TranslationService translationService)
        {
            this.context = context;
            this.mapper = mapper;
            this.translationService = translationService;
        }

        /// <summary>
        /// Returns the new category's id. Throws HttpConflictException when the duplicate check
        /// finds the name under the same parent and issue type.
        /// </summary>
        public async Task<Guid> AddNewCategory(CreateIssueCategoryCommand c)
        {
            // The id is created before anything is saved, so the translation keys such as
            // IssueCategory_{id}_Name and every relation row below can refer to it.
            var tid = Guid.NewGuid();
            var nsl = await translationService.AddOrUpdate(c.Name, $"IssueCategory_{tid}_Name");
            var dsl = await translationService.AddOrUpdate(c.Description, $"IssueCategory_{tid}_Description");
            // If AddOrUpdate returns null, the NameId or DescriptionId already on the command is
            // kept.
            c.NameId = nsl != null ? nsl.Id : c.NameId;
            c.DescriptionId = dsl != null ? dsl.Id : c.DescriptionId;
            // This is the name in the current user's language, and it is what the duplicate check
            // compares. It is null when no name translation came back.
            var name = nsl?.GetText(context.UserLanguage);

            if (context.IssueCategoryRepository.ExistsCategory(c.ParentId, name, c.IssueTypeId))
            {
                throw new HttpConflictException($"Ticket category named {name} already exists in this path!");
            }
            // Name and Description are filled from the DTOs only so GenerateFullPathName can read
            // this category's own segment before anything is saved. They are cleared again further
            // down.
            var category = new IssueCategory { Id = tid, DralaDexId = context.DralaDexId, NameId = c.NameId, Name = Translation.FromDto(c.Name), DescriptionId = c.DescriptionId, Description = Translation.FromDto(c.Description), ParentId = c.ParentId, IconFileResourceId = c.IconFileResourceId, Icon = c.Icon, IssueTypeId = c.IssueTypeId, IssueNumberMask = c.IssueNumberMask, IssueChangeNumberMask = c.IssueChangeNumberMask, OrderIndex = c.OrderIndex, ExternalKey = c.ExternalKey, RedirectLinkURL = c.RedirectLinkURL, AnnouncementId = c.AnnouncementId, SystemCategoryCode = c.SystemCategoryCode };
            // Each non-null id list becomes one IssueCategoryRelationDO per id, and each row sets
            // exactly one target column. A null list adds nothing.
            if (c.ConnectedKnowledgeBaseIds != null)
            {
                foreach (var knowledgeBaseId in c.ConnectedKnowledgeBaseIds)
                {
                    await context.IssueCategoryRelation.AddAsync(new IssueCategoryRelationDO { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, IssueCategoryId = category.Id, KnowledgeBaseId = knowledgeBaseId });
                }
            }

            if (c.ConnectedKnowledgeBaseCategoryIds != null)
            {
                foreach (var knowledgeBaseCategoryId in c.ConnectedKnowledgeBaseCategoryIds)
                {
                    await context.IssueCategoryRelation.AddAsync(new IssueCategoryRelationDO { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, IssueCategoryId = category.Id, KnowledgeBaseCategoryId = knowledgeBaseCategoryId });
                }
            }

            if (c.CustomPriorityIds != null)
            {
                foreach (var priorityId in c.CustomPriorityIds)
                {
                    await context.IssueCategoryRelation.AddAsync(new IssueCategoryRelationDO { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, IssueCategoryId = category.Id, IssuePriorityId = priorityId });
                }
            }

            if (c.CustomStatusIds != null)
            {
                foreach (var statusId in c.CustomStatusIds)
                {
                    await context.IssueCategoryRelation.AddAsync(new IssueCategoryRelationDO { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, IssueCategoryId = category.Id, IssueStatusId = statusId });
                }
            }

            if (c.TagIds != null)
            {
                foreach (var tagId in c.TagIds)
                {
                    await context.IssueCategoryRelation.AddAsync(new IssueCategoryRelationDO { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, IssueCategoryId = category.Id, TagId = tagId });
                }
            }

            // The last path segment comes from the unsaved in-memory Name. The ancestor segments
            // are loaded from the repository.
            category.FullPathName = await GenerateFullPathName(context, category);
            // The translation objects are dropped after the path is built, so the entity is saved
            // carrying only NameId and DescriptionId, which point at the translations already
            // stored through translationService.
            category.Name = null;
            category.Description = null;

            await context.IssueCategoryRepository.AddAsync(category);
            // The first commit makes the new row visible to the sibling query below.
            await context.CommitAsync();

            // Gets the siblings that share the parent and issue type.
            var issueCategories = (await context.IssueCategoryRepository.GetAllForParentAsync(c.ParentId, c.IssueTypeId, false)).Data;

            var orderIndex = 0;

            // Each returned sibling gets its position in the list, so three siblings holding 1, 5
            // and 5 become 1, 2 and 3.
            foreach (var issueCategory in issueCategories)
            {
                issueCategory.OrderIndex = ++orderIndex;
                await context.IssueCategoryRepository.EditAsync(issueCategory);
            }

            await context.CommitAsync();
            return category.Id;
        }

        /// <summary>
        /// Updates an existing category from the command and returns it. It replaces all of the
        /// category's relations, rebuilds its path and its descendants' paths, and renumbers its
        /// new siblings.
        /// </summary>
        public async Task<DataAccessResult<IssueCategory>> EditCategory(UpdateIssueCategoryCommand c)
        {
            var name = c.Name?.GetText(context.UserLanguage);
            // A match on the category's own Id is ignored, so saving a category without renaming
            // it does not raise a conflict.
            if ((await context.IssueCategoryRepository.GetAllWithName(c.ParentId, name, c.IssueTypeId)).Data.Any(x => x.Id != c.Id))
            {
                throw new HttpConflictException($"Ticket category named {name} already exists in this path!");
            }

            // The translation entries are loaded so Name, Description and FullPathName can be
            // changed in place and keep their ids.
            var category = (await context.IssueCategoryRepository.GetAsync(c.Id, new GetIssueCategoryListQuery().AddWith("FullPathName.Entries").AddWith("Name.Entries").AddWith("Description.Entries"))).Data.FirstOrDefault();

            category.Name.AssignFromDto(c.Name);
            // An existing description is overwritten. A category without one gets a new
            // translation keyed IssueCategory_{Id}_Description, which is then linked to it.
            if (category.Description != null)
            {
                category.Description.AssignFromDto(c.Description);
            }
            else
            {
                var translation = await translationService.AddOrUpdate(c.Description, $"IssueCategory_{c.Id}_Description");
                category.DescriptionId = translation.Id;
                category.Description = translation;
            }
            // Worked out before the fields are overwritten. It is true only when the category
            // stays under the same parent and issue type and its OrderIndex grows, for example
            // from 2 to 4. Moving to another parent gives false.
            var movedDown = category.ParentId == c.ParentId && category.IssueTypeId == c.IssueTypeId && c.OrderIndex > category.OrderIndex;
            category.ParentId = c.ParentId;
            category.Icon = c.Icon;
            category.IconFileResourceId = c.IconFileResourceId;
            category.IssueTypeId = c.IssueTypeId;
            category.IssueNumberMask = c.IssueNumberMask;
            category.IssueChangeNumberMask = c.IssueChangeNumberMask;
            category.OrderIndex = c.OrderIndex;
            category.ExternalKey = c.ExternalKey;
            category.RedirectLinkURL = c.RedirectLinkURL;
            category.AnnouncementId = c.AnnouncementId;
            category.SystemCategoryCode = c.SystemCategoryCode;

            // Every existing relation row is deleted and rebuilt from the command. A null list on
            // the command therefore removes all relations of that kind.
            var existingAssociations = await context.IssueCategoryRelation.GetAllForIssueCategoryAsync(category.Id);

            foreach (var association in existingAssociations.Data)
            {
                await context.IssueCategoryRelation.RemoveAsync(association.Id);
            }

            if (c.ConnectedKnowledgeBaseIds != null)
            {
                foreach (var knowledgeBaseId in c.ConnectedKnowledgeBaseIds)
                {
                    await context.IssueCategoryRelation.AddAsync(new IssueCategoryRelationDO { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, IssueCategoryId = category.Id, KnowledgeBaseId = knowledgeBaseId });
                }
            }

            if (c.ConnectedKnowledgeBaseCategoryIds != null)
            {
                foreach (var knowledgeBaseCategoryId in c.ConnectedKnowledgeBaseCategoryIds)
                {
                    await context.IssueCategoryRelation.AddAsync(new IssueCategoryRelationDO { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, IssueCategoryId = category.Id, KnowledgeBaseCategoryId = knowledgeBaseCategoryId });
                }
            }

            if (c.CustomPriorityIds != null)
            {
                foreach (var priorityId in c.CustomPriorityIds)
                {
                    await context.IssueCategoryRelation.AddAsync(new IssueCategoryRelationDO { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, IssueCategoryId = category.Id, IssuePriorityId = priorityId });
                }
            }

            if (c.CustomStatusIds != null)
            {
                foreach (var statusId in c.CustomStatusIds)
                {
                    await context.IssueCategoryRelation.AddAsync(new IssueCategoryRelationDO { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, IssueCategoryId = category.Id, IssueStatusId = statusId });
                }
            }

            if (c.TagIds != null)
            {
                foreach (var tagId in c.TagIds)
                {
                    await context.IssueCategoryRelation.AddAsync(new IssueCategoryRelationDO { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, IssueCategoryId = category.Id, TagId = tagId });
                }
            }

            // Configuration item relations are rebuilt the same way as the other kinds.
            if (c.ConfigurationItemIds != null)
            {
                foreach (var configurationItemId in c.ConfigurationItemIds)
                {
                    await context.IssueCategoryRelation.AddAsync(new IssueCategoryRelationDO { Id = Guid.NewGuid(), DralaDexId = context.DralaDexId, IssueCategoryId = category.Id, ConfigurationItemId = configurationItemId });
                }
            }

            // The path is rebuilt from the new parent chain. Assign writes it into the existing
            // FullPathName translation, so that translation's id stays the same.
            var pathname = await GenerateFullPathName(context, category);
            category.FullPathName.Assign(pathname);

            await context.IssueCategoryRepository.EditAsync(category);
            await context.CommitAsync();

            // Gets the siblings under the new parent and issue type.
            var issueCategories = (await context.IssueCategoryRepository.GetAllForParentAsync(c.ParentId, c.IssueTypeId, false)).Data;

            var orderIndex = 0;

            // Sorts by the stored OrderIndex, and on a tie puts the edited category first, or last
            // when it moved to a lower position among the same siblings. For example, if the edited
            // category moves up to 2 and a sibling already holds 2, the edited one becomes 2 and
            // the sibling is pushed to 3. The loop then renumbers all siblings as 1..n with no gaps.
            foreach (var issueCategory in issueCategories.OrderBy(x => x.OrderIndex).ThenBy(x => x.Id == c.Id ? (movedDown ? 1 : -1) : 0))
            {
                issueCategory.OrderIndex = ++orderIndex;
                await context.IssueCategoryRepository.EditAsync(issueCategory);
            }

            // The commit must come before the cascade, because GenerateFullPathName reloads
            // ancestors from the repository and has to see this category's new name and parent.
            await context.CommitAsync();
            await UpdateChildrenFullPathName(context, category);
            await context.CommitAsync();

            return new DataAccessResult<IssueCategory>(category);
        }

        /// <summary>
        /// Updates every stored category selection after a category is added, edited or removed.
        /// Examples are making a new child of a selected parent selected too, or dropping a removed
        /// category. Each record is read and then written back through the repository method for
        /// its type.
        /// </summary>
        public async Task UpdateCategoriesInConfiguration(IssueCategoryService.IssueCategoryCRUDAction action, Guid categoryId, Guid? parentCategoryId, Guid? oldParentCategoryId = null)
        {
            // Only conditions of the IssueCategory type are fetched. Each stored right operand is
            // rewritten by GetCategoryConditionParams.
            var ruleConditionDefinitions = await context.RuleConditionDefinitionRepository.GetAllWithConditionType((int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCategory);

            foreach (var ruleCondition in ruleConditionDefinitions)
            {
                await context.RuleConditionDefinitionRepository.EditRightOperandValue(ruleCondition.Id, this.GetCategoryConditionParams(action, ruleCondition.RightOperandValue, categoryId, parentCategoryId));
            }

            var slaConditions = await context.SLAConditionRepository.GetAllWithConditionType((int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCategory);

            foreach (var slaCondition in slaConditions)
            {
                await context.SLAConditionRepository.EditRightOperandValue(slaCondition.Id, this.GetCategoryConditionParams(action, slaCondition.RightOperandValue, categoryId, parentCategoryId));
            }

            var formDefinitionConditions = await context.FormDefinitionCondition.GetAllWithConditionType((int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCategory);

            foreach (var formDefinitionCondition in formDefinitionConditions)
            {
                await context.FormDefinitionCondition.EditRightOperandValue(formDefinitionCondition.Id, this.GetCategoryConditionParams(action, formDefinitionCondition.RightOperandValue, categoryId, parentCategoryId));
            }

            var formAttributeConditions = await context.FormAttributeConditionRepository.GetAllWithConditionType((int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCategory);

            foreach (var formAttributeCondition in formAttributeConditions)
            {
                await context.FormAttributeConditionRepository.EditRightOperandValue(formAttributeCondition.Id, this.GetCategoryConditionParams(action, formAttributeCondition.RightOperandValue, categoryId, parentCategoryId));
            }

            var workflowConditions = await context.WorkflowConditionRepository.GetAllWithConditionType((int)Pelbefen.Shared.Helpdesk.RuleConditionType.IssueCategory);

            foreach (var workflowCondition in workflowConditions)
            {
                await context.WorkflowConditionRepository.EditRightOperandValue(workflowCondition.Id, this.GetCategoryConditionParams(action, workflowCondition.RightOperandValue, categoryId, parentCategoryId));
            }

            // Access levels keep their category lists in AccessGranted. Each of the two access
            // level types has its own JSON shape and its own helper.
            var issueCategoryAccessLevels = await context.UserConditionalDataAccessLevelRepository.GetAllWithAccessLevelType(DataAccessLevelType.IssueCategoryDataAccessLevel);

            foreach (var dataAccessLevel in issueCategoryAccessLevels)
            {
                await context.UserConditionalDataAccessLevelRepository.EditAccessGranted(dataAccessLevel.Id, this.GetIssueCategoryAllowedParams(action, dataAccessLevel.AccessGranted, categoryId, parentCategoryId));
            }

            var issueWithCategoryAccessLevels = await context.UserConditionalDataAccessLevelRepository.GetAllWithAccessLevelType(DataAccessLevelType.IssueWithCategoryDataAccessLevel);

            foreach (var dataAccessLevel in issueWithCategoryAccessLevels)
            {
                await context.UserConditionalDataAccessLevelRepository.EditAccessGranted(dataAccessLevel.Id, this.GetIssueWithCategoriesAllowedParams(action, dataAccessLevel.AccessGranted, categoryId, parentCategoryId));
            }

            // Report filters change only when the parent changed. With the defaults, a root
            // category (both values null) skips this step, while a new child passes its parent
            // against a null old parent and runs it.
            if (parentCategoryId != oldParentCategoryId)
            {
                foreach (var report in (await context.ReportDefinitionRepository.GetAllAsNoTrackingAsync()).Data)
                {
                    await context.ReportDefinitionRepository.UpdateFilterCategories(report.Id, categoryId, parentCategoryId, oldParentCategoryId);
                }
            }

            // This runs whenever any issue-with-category access level exists, whether or not its
            // list changed. It queues the agents and non-agents who logged in within the last
            // seven days, measured from local time.
            if (issueWithCategoryAccessLevels.Count > 0)
            {
                await new IssueCategoryUserAccessService(context).AddAllAgentsAndNonAgentsLoggedInSinceToQueue(DateTime.Now.AddDays(-7));
            }
        }

        /// <summary>
        /// Walks the subtree depth first. Each child's path is rebuilt, saved and committed before
        /// that child's own children are handled, so deeper levels read their ancestors' committed
        /// names.
        /// </summary>
        public static async Task UpdateChildrenFullPathName(DAOContext context, IssueCategory category)
        {
            var issueCategories = (await context.IssueCategoryRepository.GetAllForParentAsync(category.Id, null, false)).Data;

            foreach (var child in issueCategories)
            {
                // Only the Entries are replaced, so each child keeps its existing FullPathName
                // translation record.
                child.FullPathName.Entries = (await GenerateFullPathName(context, child)).Entries;
                await context.IssueCategoryRepository.EditAsync(child);
                await context.CommitAsync();
                await UpdateChildrenFullPathName(context, child);
            }
        }

        /// <summary>
        /// Builds the path from the root down to c by following ParentId. For example, Hardware,
        /// then Printers, then Toner gives "Hardware \ Printers \ Toner" in each language. The walk
        /// stops at the first ancestor that cannot be loaded. c.Name must be set. The result is a
        /// new system translation keyed IssueCategory_{Id}_FullPathName.
        /// </summary>
        public static async Task<Translation> GenerateFullPathName(DAOContext context, IssueCategory c)
        {
            List<Translation> segments = [c.Name];
            var parentCategory = c.ParentId;
            while (parentCategory != null)
            {
                // Each ancestor costs one query, and only its Name entries are loaded.
                var category = (await context.IssueCategoryRepository.GetAsync((Guid)parentCategory, new DataQuery().AddWith("Name.Entries"))).Data.FirstOrDefault();
                if (category != null)
                {
                    // Inserting at the front keeps the root first, because the walk goes upward.
                    segments.Insert(0, category.Name);
                    parentCategory = category.ParentId;
                }
                else
                {
                    parentCategory = null;
                }
            }

            // Each of the seven languages is joined separately from the matching text of every
            // segment.
            return Translation.CreateSystem($"IssueCategory_{c.Id}_FullPathName", string.Join(" \\ ", segments.Select(x => x.TextEn)), string.Join(" \\ ", segments.Select(x => x.TextPl)), string.Join(" \\ ", segments.Select(x => x.TextDe)), string.Join(" \\ ", segments.Select(x => x.TextEs)), string.Join(" \\ ", segments.Select(x => x.TextFr)), string.Join(" \\ ", segments.Select(x => x.TextVi)), string.Join(" \\ ", segments.Select(x => x.TextNl)));
        }

        /// <summary>
        /// A null or empty stored value comes back as an empty string. Otherwise the JSON is
        /// parsed, its IssueCategoryIds list is changed in place, and only that list is written
        /// back.
        /// </summary>
        private string GetCategoryConditionParams(IssueCategoryCRUDAction action, string p, Guid categoryId, Guid? parentCategoryId)
        {
            if (string.IsNullOrEmpty(p))
            {
                return string.Empty;
            }

            var conditionParams = JsonConvert.DeserializeObject<IssueCategoryConditionParams>(p);
            this.UpdateIssueCategories(action, categoryId, parentCategoryId, conditionParams.IssueCategoryIds);

            return JsonConvert.SerializeObject(new IssueCategoryConditionParams { IssueCategoryIds = conditionParams.IssueCategoryIds });
        }

        private string GetIssueCategoryAllowedParams(IssueCategoryCRUDAction action, string p, Guid categoryId, Guid? parentCategoryId)
        {
            if (string.IsNullOrEmpty(p))
            {
                return string.Empty;
            }

            // The JSON literal null deserializes to null, which also gives an empty string.
            var dataAccessLevelParameters = JsonConvert.DeserializeObject<IssueCategoryDataAccessLevelParams>(p);
            if (dataAccessLevelParameters == null)
            {
                return string.Empty;
            }

            // A missing list is replaced with an empty one so UpdateIssueCategories can add to it.
            // Only the list and AnyIssueCategory are written back.
            dataAccessLevelParameters.AllowedIssueCategories ??= [];
            UpdateIssueCategories(action, categoryId, parentCategoryId, dataAccessLevelParameters.AllowedIssueCategories);

            return JsonConvert.SerializeObject(new { dataAccessLevelParameters.AllowedIssueCategories, dataAccessLevelParameters.AnyIssueCategory });
        }

        private string GetIssueWithCategoriesAllowedParams(IssueCategoryCRUDAction action, string p, Guid categoryId, Guid? parentCategoryId)
        {
            if (string.IsNullOrEmpty(p))
            {
                return string.Empty;
            }

            var dataAccessLevelParameters = JsonConvert.DeserializeObject<IssueWithCategoriesDataAccessLevelParams>(p);
            if (dataAccessLevelParameters == null)
            {
                return string.Empty;
            }

            // Same as above, except AnyCategory and NoCategory are the flags kept next to the
            // list.
            dataAccessLevelParameters.AllowedIssueCategories ??= [];
            UpdateIssueCategories(action, categoryId, parentCategoryId, dataAccessLevelParameters.AllowedIssueCategories);

            return JsonConvert.SerializeObject(new { dataAccessLevelParameters.AllowedIssueCategories, dataAccessLevelParameters.AnyCategory, dataAccessLevelParameters.NoCategory });
        }

        /// <summary>
        /// Changes categoryIds in place. A null parentCategoryId never matches a Guid in the list,
        /// so an AddNew for a root category adds nothing.
        /// </summary>
        private void UpdateIssueCategories(IssueCategoryCRUDAction action, Guid categoryId, Guid? parentCategoryId, List<Guid> categoryIds)
        {
            if (action == IssueCategoryCRUDAction.AddNew && categoryIds.Any(x => x == parentCategoryId))
            {
                categoryIds.Add(categoryId);
            }

            // List.Remove drops only the first occurrence of the id.
            if (action == IssueCategoryCRUDAction.Remove && categoryIds.Any(x => x == categoryId))
            {
                categoryIds.Remove(categoryId);
            }

            // Membership follows the parent. With the list [P], a category moved under P is added.
            // With the list [C], if C moves under a parent that is not listed, C is removed. When
            // both or neither are listed, nothing changes.
            if (action == IssueCategoryCRUDAction.Update )
            {
                if (categoryIds.Any(x => x == parentCategoryId) && !categoryIds.Any(x => x == categoryId))
                {
                    categoryIds.Add(categoryId);
                }
                else if (!categoryIds.Any(x => x == parentCategoryId) && categoryIds.Any(x => x == categoryId))
                {
                    categoryIds.Remove(categoryId);
                }
            }
        }
    }
}
