/*
 * Removes an issue category and every category beneath it by soft-deleting each one. Handle loads
 * the category by id, and DeleteRecursive walks its children depth-first, so each child is marked
 * before its parent. A single CommitAsync at the end saves all the edits together. For each
 * removed category, when the configuration flag for updating categories across the entire
 * configuration is on, the configuration is also updated with that category's id and its parent
 * id.
 */
using AutoMapper;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueCategory.CommandHandlers;

public class RemoveIssueCategoryCommandHandler(
    DAOContext context,
    IMapper mapper,
    ICallingUserService userService,
    TranslationService translationService) : DeleteCommandHandler<RemoveIssueCategoryCommand, Domain.Entities.HelpDdesk.IssueCategory>(context, mapper)
{
    private readonly ICallingUserService userService = userService;
    private readonly TranslationService translationService = translationService;

    protected override ICRUDDAORepository<Domain.Entities.HelpDdesk.IssueCategory> GetCRUDDAORepository()
    {
        return _context.IssueCategoryRepository;
    }

    public override async Task<ICommandResult> Handle(RemoveIssueCategoryCommand request, CancellationToken cancellationToken)
    {
        // The lookup by id yields a collection, and only its first item is used as the root of the
        // removal.
        var issueCategory = (await GetCRUDDAORepository().GetAsync(request.Id, new DataQuery())).Data.FirstOrDefault();
        await DeleteRecursive(issueCategory);
        await _context.CommitAsync();
        return new CommandResult(request.Id);
    }

    private async Task DeleteRecursive(Domain.Entities.HelpDdesk.IssueCategory issueCategory)
    {
        // Children are fetched by parent id before the current category is marked. For a tree A >
        // B > C, C is marked first, then B, then A.
        var issueCategoryList = (await _context.IssueCategoryRepository.GetAllForParentAsync(
            issueCategory.Id)).Data;

        // A null child list counts as no children and ends the recursion at this level.
        if(issueCategoryList != null)
        {
            foreach (var item in issueCategoryList)
            {
                await DeleteRecursive(item);
            }
        }
        // The category is soft-deleted with the caller's id and saved through EditAsync instead of
        // being removed; Handle commits once, after the whole tree is done.
        issueCategory.SoftDelete(userService.UserId);
        await GetCRUDDAORepository().EditAsync(issueCategory);

        // A new IssueCategoryService is built for every category visited in the tree.
        var issueCategoryService = new IssueCategoryService(_context, mapper, translationService);

        // So far we need to update the whole configuration
        if(await _context.Configuration.GetBoolValue(ConfigurationKey.UpdateCategoriesInEntireConfigurationAfterChanged, defaultValue: false))
        {
            // The flag is read with a default of false, so the configuration is left untouched
            // when no entry exists; it is read again for each category.
            await issueCategoryService.UpdateCategoriesInConfiguration(IssueCategoryService.IssueCategoryCRUDAction.Remove, issueCategory.Id, parentCategoryId: issueCategory.ParentId);
        } 
    }
}
