/*
 * Uploads a file as a new FileResource for a tenant. It resolves the tenant id, opens a context
 * for it, and rejects empty or invalid files. It then creates, saves and commits the resource and
 * returns it mapped to FileResourceDto. The context comes from the factory on each call and is
 * disposed when Handle returns, so validation, saving and commit all use the same tenant's data.
 */
using AutoMapper;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Helpers;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FileResource;
using Pelbefen.Web.DTO.Core.FileResource.Commands;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Core.FileResource.CommandHandlers
{
    public class CreateFileResourceCommandHandler : IRequestHandler<CreateFileResourceCommand, ICommandResult>
    {
        private readonly DAOContextFactory contextFactory;
        private readonly IMapper mapper;
        private readonly ILogger<CreateFileResourceCommandHandler> logger;
        private readonly ICallingUserService userService;

        public CreateFileResourceCommandHandler(
            DAOContextFactory contextFactory,
            IMapper mapper,
            ILogger<CreateFileResourceCommandHandler> logger,
            ICallingUserService userService)
        {
            this.contextFactory = contextFactory;
            this.mapper = mapper;
            this.logger = logger;
            this.userService = userService;
        }
        
        public async Task<ICommandResult> Handle(CreateFileResourceCommand request, CancellationToken cancellationToken)
        {
            var file = request.File;

            // The request's TenantId wins; the calling user's DralaDexId is used only when the
            // request gives none. If neither is present, the handler returns BadRequest.
            var tenantId = request.TenantId ?? userService.DralaDexId;
            if (!tenantId.HasValue)
            {
                return new CommandResult(ResultStatus.BadRequest, "Tenant id must be specified");
            }
            // The context is created before the file checks because FileHelper.ValidateFile needs
            // it.
            using var context = contextFactory.CreateContextForHorizon(tenantId.Value);

            // A zero-length upload gets BadRequest before any validation or storage happens.
            if (file.Length <= 0)
            {
                return new CommandResult(ResultStatus.BadRequest);
            }
            // DoNotValidate skips FileHelper.ValidateFile entirely. A failed validation returns
            // UnprocessableEntity, and nothing is saved.
            if (!request.DoNotValidate && !await FileHelper.ValidateFile(file, context))
            {
                return new CommandResult(ResultStatus.UnprocessableEntity);
            }

            var picService = new FileResourceService(context, userService, logger);
            // Save file
            var fileResource = await picService.CreateFileResource(file);
            // The instance returned by SaveFileResource replaces the created one, and that
            // instance is what gets mapped into the response.
            fileResource = await picService.SaveFileResource(fileResource);
            // Nothing from this handler is committed until both service calls have returned.
            await context.CommitAsync();

            return new CommandResult(ResultStatus.OK)
            {
                Data = mapper.Map<FileResourceDto>(fileResource)
            };
        }
    }
}
