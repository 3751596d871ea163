/*
 * Edits a location structure by handing the whole request to LocationStructureService.EditLocation
 * and wrapping what it returns. The error handling matches the create and remove handlers. An
 * HttpException's HResult is cast to the result status, with its message kept. Any other exception
 * yields InternalServerError with its message, so failures come back as results, not throws.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.LocationStructure.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Core.LocationStructure.CommandHandlers;

public class UpdateLocationStructureCommandHandler : UpdateCommandHandler<UpdateLocationStructureCommand, Domain.Entities.Organizations.LocationStructure>
{
    private readonly ICallingUserService callingUserService;

    public UpdateLocationStructureCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider) : base(context, mapper, serviceProvider)
    {
        // GetService returns null when ICallingUserService is not registered.
        this.callingUserService = serviceProvider.GetService<ICallingUserService>();
    }

    protected override ICRUDDAORepository<Domain.Entities.Organizations.LocationStructure> GetCRUDDAORepository()
    {
        return _context.LocationStructureRepository;
    }

    public override async Task<ICommandResult> Handle(UpdateLocationStructureCommand request, CancellationToken cancellationToken)
    {
        var locationStructureService = new LocationStructureService(_context, callingUserService, iss);
        try
        {
            // The service does the validation and saving; this handler only wraps its return
            // value.
            var res = await locationStructureService.EditLocation(request);
            return new CommandResult(res);
        }
        catch (HttpException io)
        {
            // The status is the exception's HResult cast straight to ResultStatus.
            return new CommandResult((Pelbefen.Utilities.ResultStatus)io.HResult, io.Message);
        }
        catch (Exception e)
        {
            return new CommandResult(Pelbefen.Utilities.ResultStatus.InternalServerError, e.Message);
        }
    }
}
