/*
 * Updates a service category by delegating to ServiceCategoryService.EditCategory. That service is
 * built per request from the context, the mapper and the translation service. Its return value is
 * wrapped in a CommandResult. An HttpException becomes a result whose status is cast from its
 * HResult, and any other exception becomes InternalServerError with its message.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ServiceCategory.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.ServiceCategory.CommandHandlers;

public class UpdateServiceCategoryCommandHandler : UpdateCommandHandler<UpdateServiceCategoryCommand, Domain.Entities.HelpDdesk.ServiceCategory>
{
    private readonly TranslationService translationService;

    public UpdateServiceCategoryCommandHandler(DAOContext context, IMapper mapper,
                                               TranslationService translationService) : base(context, mapper)
    {
        this.translationService = translationService;
    }

    protected override ICRUDDAORepository<Domain.Entities.HelpDdesk.ServiceCategory> GetCRUDDAORepository() => _context.ServiceCategoryRepository;

    public override async Task<ICommandResult> Handle(UpdateServiceCategoryCommand request, CancellationToken cancellationToken)
    {
        var newParentId = await _context.ServiceCategoryRepository.GetParentCategoryId(request.Id);
        // A new service instance is created on every call; it shares this handler's context.
        ServiceCategoryService serviceCategoryService = new(_context, mapper, translationService);
        try
        {
            return new CommandResult(await serviceCategoryService.EditCategory(request));
        }
        catch (HttpException httpException)
        {
            // The catch order matters: HttpException must precede the general Exception catch.
            return new CommandResult((ResultStatus)httpException.HResult, httpException.Message);
        }
        catch (Exception ex)
        {
            return new CommandResult(ResultStatus.InternalServerError, ex.Message);
        }
    }
}
