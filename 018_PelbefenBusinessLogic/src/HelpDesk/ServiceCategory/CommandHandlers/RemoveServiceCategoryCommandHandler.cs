/*
 * Soft-deletes a service category together with all of its descendants, then commits once. Handle
 * loads the requested category, and RecursiveDelete walks its children depth-first. Each category
 * is marked deleted with the calling user's id and passed to EditAsync. No row is physically
 * removed.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ServiceCategory.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.ServiceCategory.CommandHandlers;

public class RemoveServiceCategoryCommandHandler : DeleteCommandHandler<RemoveServiceCategoryCommand, Domain.Entities.HelpDdesk.ServiceCategory>
{
    private readonly ICallingUserService userService;
    private readonly TranslationService translationService;

    public RemoveServiceCategoryCommandHandler(DAOContext context, IMapper mapper, ICallingUserService userService,
                                               TranslationService translationService) : base(context, mapper)
    {
        this.userService = userService;
        this.translationService = translationService;
    }

    protected override ICRUDDAORepository<Domain.Entities.HelpDdesk.ServiceCategory> GetCRUDDAORepository() => _context.ServiceCategoryRepository;

    public override async Task<ICommandResult> Handle(RemoveServiceCategoryCommand request, CancellationToken cancellationToken)
    {
        var allCategory = await GetCRUDDAORepository().GetAsync(request.Id, new DataQuery());

        Domain.Entities.HelpDdesk.ServiceCategory mid = allCategory.Data.FirstOrDefault();
        // The whole tree is edited before the single commit below, so all changes are saved
        // together.
        await RecursiveDelete(mid);

        await _context.CommitAsync();
        return new CommandResult(request.Id);
    }


    /// <summary>
    /// Post-order walk: for A with child B and grandchild C, the edits happen in the order C, B, A.
    /// </summary>
    private async Task RecursiveDelete(Domain.Entities.HelpDdesk.ServiceCategory serviceCategory)
    {
        // Each level reloads the category with InverseParent included so that Children is
        // populated. The edit below is still applied to the instance that was passed in.
        var ser = await _context.ServiceCategoryRepository.GetAsync(serviceCategory.Id, new DataQuery().AddWith("InverseParent"));

        var villain = ser.Data.FirstOrDefault();

        if (villain.Children is not null)
        {
            foreach (var item in villain.Children)
            {
                await RecursiveDelete(item);
            }
        }

        // userService.UserId is recorded as the deleting user.
        serviceCategory.SoftDelete(userService.UserId);
        await GetCRUDDAORepository().EditAsync(serviceCategory);
    }
}
