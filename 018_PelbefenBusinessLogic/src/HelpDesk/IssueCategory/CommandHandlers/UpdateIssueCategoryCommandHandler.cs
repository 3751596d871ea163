/*
 * Updates an issue category through IssueCategoryService. When the category has moved to a
 * different parent, it also updates the configuration. The old parent id is read before the edit
 * so that the move can be detected afterwards. Errors from the edit or from the configuration
 * update become CommandResults: an HttpException keeps its HResult as the status, and any other
 * exception becomes 500; both carry the exception message.
 */
using AutoMapper;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Commands;
using Microsoft.AspNetCore.Http;

namespace Pelbefen.BusinessLogic.HelpDesk.IssueCategory.CommandHandlers;

public class UpdateIssueCategoryCommandHandler(
    DAOContext context,
    IMapper mapper,
    TranslationService translationService) : UpdateCommandHandler<UpdateIssueCategoryCommand, Domain.Entities.HelpDdesk.IssueCategory>(context, mapper)
{
    private readonly TranslationService translationService = translationService;

    protected override ICRUDDAORepository<Domain.Entities.HelpDdesk.IssueCategory> GetCRUDDAORepository()
    {
        return _context.IssueCategoryRepository;
    }

    public override async Task<ICommandResult> Handle(UpdateIssueCategoryCommand request, CancellationToken cancellationToken)
    {
        // Read before EditCategory so that the previous parent is known when it is compared with
        // request.ParentId.
        var oldParentCategoryId = await _context.IssueCategoryRepository.GetParentCategoryId(request.Id);

        var issueCategoryService = new IssueCategoryService(_context, mapper, translationService);

        try
        {
            var result = new CommandResult(await issueCategoryService.EditCategory(request));

            // needed for updating the categories in the configuration if they are changed (Category/SubCategory can be moved to different parent Category/SubCategory)
            if(oldParentCategoryId != request.ParentId && await _context.Configuration.GetBoolValue(ConfigurationKey.UpdateCategoriesInEntireConfigurationAfterChanged, defaultValue: false))
            {
                // For example, moving a category from parent P1 to P2 passes P2 as the new parent
                // and P1 as the old one. When ParentId is unchanged, the configuration flag is not
                // read at all.
                await issueCategoryService.UpdateCategoriesInConfiguration(IssueCategoryService.IssueCategoryCRUDAction.Update, request.Id, request.ParentId, oldParentCategoryId);
            }
            return result;
        }
        catch (HttpException ex)
        {
            // The exception's HResult is cast directly to the status, so it is expected to hold an
            // HTTP-style status code.
            return new CommandResult((ResultStatus)ex.HResult, ex.Message);
        }
        catch (Exception ex)
        {
            // Any other failure is reported as 500 and carries the exception message unchanged.
            return new CommandResult((ResultStatus)StatusCodes.Status500InternalServerError, ex.Message);
        }
    }
}
