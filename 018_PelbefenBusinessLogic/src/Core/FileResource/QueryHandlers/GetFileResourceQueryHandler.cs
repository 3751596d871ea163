/*
 * Returns a file resource's content, content type and name for a tenant. It opens a context for
 * the request's TenantId or, failing that, the calling user's DralaDexId. It reads the record, has
 * FileResourceService fill it in, and wraps the result in a new FileResource built from those
 * three values.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FileResource.Queries;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Core.FileResource.QueryHandlers
{
    public class GetFileResourceQueryHandler : IRequestHandler<GetFileResourceQuery, ICommandResult>
    {
        private readonly ICallingUserService userService;
        private readonly DAOContextFactory contextFactory;
        private readonly ILogger<GetFileResourceQueryHandler> logger;

        public GetFileResourceQueryHandler(
            ICallingUserService userService,
            DAOContextFactory contextFactory,
            ILogger<GetFileResourceQueryHandler> logger)
        {
            this.userService = userService;
            this.contextFactory = contextFactory;
            this.logger = logger;
        }

        public async Task<ICommandResult> Handle(GetFileResourceQuery request, CancellationToken cancellationToken)
        {
            // The scope is named after FileResourceService.GetFileResource, not this handler, so
            // its log lines group under that method name.
            using var _ = logger.BeginScope(nameof(FileResourceService.GetFileResource));
            var fileResourceId = request.Id;
            logger.LogDebug($"Requesting file {fileResourceId}");

            // A request TenantId takes precedence. Otherwise the calling user's DralaDexId is
            // used, and if that is missing, GetValueOrDefault supplies the type's default.
            using var context = contextFactory.CreateContextForHorizon(request.TenantId ?? userService.DralaDexId.GetValueOrDefault());

            // The record's existence is checked here, before the service is involved, so a missing
            // id returns NotFound.
            var entity = context.FileResourceRepository.Get(fileResourceId);
            if (entity is null)
            {
                logger.LogDebug($"File {fileResourceId} not found");
                return new CommandResult(ResultStatus.NotFound);
            }

            var picService = new FileResourceService(context, logger);
            // The service's result replaces entity, and the response is built from what it
            // returns.
            entity = await picService.GetFileResource(entity);

            // Only Content, ContentType and Name are passed to the new FileResource, so the id and
            // other stored fields are not returned.
            return new CommandResult
            {
                CommandStatus = ResultStatus.OK,
                Data = new Domain.Entities.FileResource(entity.Content, entity.ContentType, entity.Name)
            };
        }
    }
}
