/*
 * Keeps knowledge base access levels in line with changes to the category tree. For each user
 * conditional access level of type KnowledgeBaseDataAccessLevel, the JSON in AccessGranted is
 * parsed. Its allowed category list is then adjusted for one added, updated or removed category
 * and written back through EditAccessGranted. A category follows its parent: it is allowed when
 * its parent is allowed.
 */
using AutoMapper;
using Newtonsoft.Json;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UserConditionalDataAccessLevel = Pelbefen.Domain.Entities.AccessLevels.UserConditionalDataAccessLevel;

namespace Pelbefen.BusinessLogic.HelpDesk.Services
{
    public class KnowledgeBaseCategoryService
    {
        private DAOContext context;
        private readonly IMapper mapper;

        public KnowledgeBaseCategoryService(DAOContext context, IMapper mapper)
        {
            this.context = context;
            this.mapper = mapper;
        }

        public async Task UpdateCategoriesInConfiguration(KBCategoryCRUDAction a, Guid categoryId, Guid? parentCategoryId, Guid? oldParentCategoryId)
        {
            List<UserConditionalDataAccessLevel> userConDataAccessLevels = await context.UserConditionalDataAccessLevelRepository
                .GetAllWithAccessLevelType(DataAccessLevelType.KnowledgeBaseDataAccessLevel);

            foreach (UserConditionalDataAccessLevel udaLevel in userConDataAccessLevels)
            {
                await context.UserConditionalDataAccessLevelRepository
                .EditAccessGranted(udaLevel.Id, GetKBCategoryAllowedParams(a, udaLevel.AccessGranted, categoryId, parentCategoryId));

            }
        }

        /// <summary>
        /// Null or empty JSON, or JSON that parses to null, becomes an empty string, and that empty
        /// string is what gets written back. Otherwise only the five listed properties are
        /// serialized.
        /// </summary>
        private string GetKBCategoryAllowedParams(KBCategoryCRUDAction a, string p, Guid categoryId, Guid? parentCategoryId)
        {
            if (String.IsNullOrEmpty(p))
            {
                return String.Empty;
            }

            KnowledgeBaseWithCategoriesDataAccessLevelParams kbCatDALevelParams = JsonConvert.DeserializeObject<KnowledgeBaseWithCategoriesDataAccessLevelParams>(p);
            if (kbCatDALevelParams == null)
            {
                return String.Empty;
            }

            // A missing list becomes an empty one, so an add never fails on null and the written
            // JSON holds [] rather than null.
            kbCatDALevelParams.AllowedKnowledgeBaseCategoryIds ??= new List<Guid>();
            UpdateKBCategories(a, categoryId, parentCategoryId, kbCatDALevelParams.AllowedKnowledgeBaseCategoryIds);

            return JsonConvert.SerializeObject(new
            {
                kbCatDALevelParams.AllowedKnowledgeBaseCategoryIds,
                kbCatDALevelParams.AllowedKnowledgeBaseIds,
                kbCatDALevelParams.AnyKnowledgeBase,
                kbCatDALevelParams.AllKnowledgeBaseCategory,
                kbCatDALevelParams.IgnoreEligibleUserConditionalGroups
            });
        }

        /// <summary>
        /// Example: allowed [P] and new category C under P gives [P, C]. A new root category has a
        /// null parent, matches no Guid and so is never added.
        /// </summary>
        private void UpdateKBCategories(KBCategoryCRUDAction a, Guid categoryId, Guid? parentCategoryId, List<Guid> categoryIds)
        {
            if (a == KBCategoryCRUDAction.AddNew && categoryIds.Any(x => x == parentCategoryId))
            {
                categoryIds.Add(categoryId);
            }

            if (a == KBCategoryCRUDAction.Remove && categoryIds.Any(x => x == categoryId))
            {
                // List.Remove removes only the first matching id, so if the id appears twice, one
                // copy remains.
                categoryIds.Remove(categoryId);
            }

            // On a move, C under an allowed parent is added if missing and C under a parent that
            // is not allowed is removed. Otherwise the list stays as it is.
            if (a == KBCategoryCRUDAction.Update)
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

        public enum KBCategoryCRUDAction
        {
            AddNew,
            Update,
            Remove
        }
    }
}
