/*
 * Creates a service category by delegating to a ServiceCategoryService. That service is built per
 * request from the context, the mapper and the translation service. The value returned by
 * AddNewCategory is wrapped in a CommandResult, and exceptions are turned into error results
 * rather than thrown.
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

public class CreateServiceCategoryCommandHandler : CreateCommandHandler<CreateServiceCategoryCommand, Domain.Entities.HelpDdesk.ServiceCategory>
{
    private readonly TranslationService translationService;

    public CreateServiceCategoryCommandHandler(DAOContext context, IMapper mapper,
                                               TranslationService translationService) : base(context, mapper)
    {
        this.translationService = translationService;
    }

    protected override ICRUDDAORepository<Domain.Entities.HelpDdesk.ServiceCategory> GetCRUDDAORepository() => _context.ServiceCategoryRepository;


    public override async Task<ICommandResult> Handle(CreateServiceCategoryCommand request, CancellationToken cancellationToken)
    {
        ServiceCategoryService serviceCategoryService = new(_context, mapper, translationService);
        try
        {
            return new CommandResult(await serviceCategoryService.AddNewCategory(request));
        }
        catch (HttpException httpException)
        {
            // The HttpException's HResult is cast directly to ResultStatus, so the status reported
            // is whatever that number maps to.
            return new CommandResult((ResultStatus)httpException.HResult, httpException.Message);
        }
        catch (Exception ex)
        {
            // Any other failure becomes InternalServerError carrying the exception message.
            return new CommandResult(ResultStatus.InternalServerError, ex.Message);
        }
    }
}
