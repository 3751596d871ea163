/*
 * Creates and edits help-desk service categories, which form a tree through ParentId and carry
 * translated name, description and full-path texts. Adding and editing both reject a name already
 * used under the same parent. They then save the category and renumber that parent's children 1,
 * 2, 3 and so on. A full path is built by walking up the parent chain, and an edit rebuilds the
 * paths of the whole subtree below the edited category. Private helpers rewrite a serialized
 * access-level parameter so that a category's place in an allowed list follows its parent.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.AccessLevels.Parameters;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ServiceCategory.Commands;
using Pelbefen.Web.DTO.HelpDesk.ServiceCategory.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.HelpDesk.Services
{
    public class ServiceCategoryService
    {
        private readonly IMapper mapper;
        private readonly TranslationService translationService;
        private DAOContext context;

        public ServiceCategoryService(DAOContext context, IMapper mapper, TranslationService translationService)
        {
            this.context = context;
            this.mapper = mapper;
            this.translationService = translationService;
        }

        #region Service Categories

        /// <summary>
        /// Selects which rule UpdateServiceCategories applies to an allowed-category list.
        /// </summary>
        public enum ServiceCategoryCRUDAction
        {
            AddNew,
            Update,
            Remove
        }

        public async Task<Guid> AddNewCategory(CreateServiceCategoryCommand c)
        {
            // The id is created first because the translation keys and the full-path key all embed
            // it.
            var id = Guid.NewGuid();
            var name = await translationService.AddOrUpdate(c.Name, $"ServiceCategory_{id}_Name");
            var description = await translationService.AddOrUpdate(c.Description, $"ServiceCategory_{id}_Description");
            // When a translation comes back null, the id already on the command is kept.
            c.NameId = name?.Id ?? c.NameId;
            c.DescriptionId = description?.Id ?? c.DescriptionId;

            // The duplicate check compares the name text in the context's user language against
            // categories under the new category's parent.
            var nameString = name?.GetText(context.UserLanguage);
            if (context.ServiceCategoryRepository.ExistsCategory(c.ParentId, nameString))
                throw new HttpConflictException($"Ticket category named {nameString} already exists in this path!");

            var category = new Domain.Entities.HelpDdesk.ServiceCategory()
            {
                Id = id,
                DralaDexId = context.DralaDexId,
                NameId = c.NameId,
                Name = Translation.FromDto(c.Name),
                DescriptionId = c.DescriptionId,
                Description = Translation.FromDto(c.Description),
                ParentId = c.ParentId,
                IconFileResourceId = c.IconFileResourceId,
                Icon = c.Icon,
                OrderIndex = c.OrderIndex,
                ExternalKey = c.ExternalKey
            };

            // Name and Description are needed only to build the full path. They are cleared before
            // saving, so the category is added with just NameId and DescriptionId set.
            category.FullPathName = await GenerateFullPathName(context, category);
            category.Name = null;
            category.Description = null;

            // saving process
            await context.ServiceCategoryRepository.AddAsync(category);
            await context.CommitAsync();


            // After the insert, the siblings are re-read and numbered 1..n in the order the
            // repository returns them, which closes gaps. For example, indexes 1, 2, 5 become 1,
            // 2, 3.
            var serviceCategories = (await context.ServiceCategoryRepository.GetAllForParentAsync(c.ParentId, false)).Data;
            int orderIndex = 0;
            foreach (var x in serviceCategories)
            {
                x.OrderIndex = ++orderIndex;
                await context.ServiceCategoryRepository.EditAsync(x);
            }
            await context.CommitAsync();

            return category.Id;
        }

        public async Task<DataAccessResult<Domain.Entities.HelpDdesk.ServiceCategory>> EditCategory(UpdateServiceCategoryCommand c)
        {
            // A conflict is raised only when a category with a different Id under the target
            // parent has the name. Saving a category under its own unchanged name therefore
            // passes.
            var name = c.Name?.GetText(context.UserLanguage);
            var existingCategories = context.ServiceCategoryRepository.GetAllWithName(c.ParentId, name);
            if (existingCategories.Result.Data.Any(x => x.Id != c.Id))
                throw new HttpConflictException($"Ticket category named {name} already exists in this path!");

            var query = new GetServiceCategoryListQuery();
            // The translation entries are loaded so they can be edited in place and so the full
            // path can be regenerated.
            query.AddWith("FullPathName.Entries").AddWith("Name.Entries").AddWith("Description.Entries");
            var categories = context.ServiceCategoryRepository.GetAsync(c.Id, query).Result;

            // The category is expected to exist. With no match, category is null and the next line
            // throws.
            var category = categories.Data.FirstOrDefault()!;
            category.Name.AssignFromDto(c.Name);
            // A category stored without a description gets a new translation created under its own
            // key instead of an in-place update.
            if (category.Description != null)
            {
                category.Description.AssignFromDto(c.Description);
            }
            else
            {
                var description = await translationService.AddOrUpdate(c.Description, $"ServiceCategory_{c.Id.ToString()}_Description");
                category.DescriptionId = description?.Id ?? category.DescriptionId;
                category.Description = description;
            }
            // This must be computed before ParentId and OrderIndex are overwritten. It is true
            // only when the parent is unchanged and the index grows, for example from 2 to 4.
            var movedDown = category.ParentId == c.ParentId && c.OrderIndex > category.OrderIndex;
            category.ParentId = c.ParentId;
            category.Icon = c.Icon;
            category.IconFileResourceId = c.IconFileResourceId;
            category.OrderIndex = c.OrderIndex;
            category.ExternalKey = c.ExternalKey;
            // The path is rebuilt after ParentId is set, so it follows the new parent chain.
            category.FullPathName.Assign(await GenerateFullPathName(context, category));

            await context.ServiceCategoryRepository.EditAsync(category);
            await context.CommitAsync();

            var serviceCategories = (await context.ServiceCategoryRepository.GetAllForParentAsync(c.ParentId, false)).Data;
            int orderIndex = 0;
            // On equal OrderIndex the edited category sorts first, or last when it moved to a lower
            // position among the same siblings, so it takes the requested position. Example: it
            // moves up to 2 while a sibling already holds 2, giving edited 2, old sibling 3.
            foreach (var x in serviceCategories.OrderBy(x => x.OrderIndex).ThenBy(x => x.Id == c.Id ? (movedDown ? 1 : -1) : 0))
            {
                x.OrderIndex = ++orderIndex;
                await context.ServiceCategoryRepository.EditAsync(x);
            }
            await context.CommitAsync();

            // Children's paths contain this category's name, so after a rename or move the whole
            // subtree below it is refreshed.
            await UpdateChildrenFullPathName(context, category);
            await context.CommitAsync();

            return new DataAccessResult<Domain.Entities.HelpDdesk.ServiceCategory>(category);
        }

        /// <summary>
        /// Walks the subtree depth-first and commits after every child, so n descendants cost n
        /// commits. The recursion ends at categories with no children.
        /// </summary>
        public static async Task UpdateChildrenFullPathName(DAOContext context, Domain.Entities.HelpDdesk.ServiceCategory category)
        {
            var serviceCategories = (await context.ServiceCategoryRepository.GetAllForParentAsync(category.Id, false)).Data;
            foreach (var child in serviceCategories)
            {
                child.FullPathName.Assign(await GenerateFullPathName(context, child));
                await context.ServiceCategoryRepository.EditAsync(child);
                await context.CommitAsync();
                await UpdateChildrenFullPathName(context, child);
            }
        }

        /// <summary>
        /// Collects names from the category up to the root, inserting each parent at the front. For
        /// root A, child B and category C, the English text is "A \ B \ C". A parent that cannot be
        /// loaded ends the walk early, so the path starts at the last category found.
        /// </summary>
        public static async Task<Translation> GenerateFullPathName(DAOContext context, Domain.Entities.HelpDdesk.ServiceCategory c)
        {
            var segments = new List<Translation> { c.Name };

            var parentId = c.ParentId;
            while (parentId != null)
            {
                var parent = (await context.ServiceCategoryRepository.GetAsync(parentId.Value, new DataQuery().AddWith("Name.Entries"))).Data.FirstOrDefault();
                if (parent != null)
                {
                    segments.Insert(0, parent.Name);
                    parentId = parent.ParentId;
                }
                else
                {
                    parentId = null;
                }
            }
            // English and Polish texts come from TextEn and TextPl. An extra PL_PL entry is added
            // from GetText, but only when the created translation has an Entries list.
            var nameEn = string.Join(" \\ ", segments.Select(x => x.TextEn));
            var namePl = string.Join(" \\ ", segments.Select(x => x.TextPl));
            var name = string.Join(" \\ ", segments.Select(x => x.GetText(LanguageCode.PL_PL)));
            var fullPathName = Translation.CreateSystem($"ServiceCategory_{c.Id}_FullPathName", nameEn, namePl);
            fullPathName.Entries?.Add(new TranslationEntryDO(name, LanguageCode.PL_PL));
            return fullPathName;
        }

        #endregion


        #region helper methods
        private string GetServiceCategoryAllowedParams(ServiceCategoryCRUDAction a, string p, Guid categoryId, Guid? parentCategoryId)
        {
            // Empty input, or JSON that deserializes to null, yields an empty string.
            if (String.IsNullOrEmpty(p))
                return String.Empty;

            var param = JsonConvert.DeserializeObject<ServiceCategoryDataAccessLevelParams>(p);
            if (param == null)
                return String.Empty;

            // A missing list becomes empty, so the update rules below can run without null checks.
            param.AllowedServiceCategories ??= new List<Guid>();

            UpdateServiceCategories(a, categoryId, parentCategoryId, param.AllowedServiceCategories);

            // Only these two fields are written back, so any other properties in the input JSON
            // are dropped.
            var parAsStr = JsonConvert.SerializeObject(
                    new
                    {
                        AllowedServiceCategories = param.AllowedServiceCategories,
                        AnyServiceCategory = param.AnyServiceCategory
                    });

            return parAsStr;
        }

        /// <summary>
        /// Keeps membership inherited from the parent. An added category joins when its parent is
        /// listed, and a removed one leaves. An updated one joins or leaves to match whether its
        /// new parent is listed. A null parentCategoryId never matches a listed Guid, and Remove
        /// drops only the first occurrence of a duplicated id.
        /// </summary>
        private void UpdateServiceCategories(ServiceCategoryCRUDAction a, Guid categoryId, Guid? parentCategoryId, List<Guid> categoryIds)
        {
            if (a == ServiceCategoryCRUDAction.AddNew)
                if (categoryIds.Any(x => x == parentCategoryId))
                    categoryIds.Add(categoryId);

            if (a == ServiceCategoryCRUDAction.Remove)
                if (categoryIds.Any(x => x == categoryId))
                    categoryIds.Remove(categoryId);

            if (a == ServiceCategoryCRUDAction.Update)
            {
                if (categoryIds.Any(x => x == parentCategoryId) && !categoryIds.Any(x => x == categoryId))
                    categoryIds.Add(categoryId);
                else if (!categoryIds.Any(x => x == parentCategoryId) && categoryIds.Any(x => x == categoryId))
                    categoryIds.Remove(categoryId);
            }
        }
        #endregion
    }
}
