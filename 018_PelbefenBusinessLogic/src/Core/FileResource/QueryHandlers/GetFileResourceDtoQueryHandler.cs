/*
 * Looks up one file resource by id and returns a list holding a single DTO with only its Id and
 * Name. The file content is never put into the response.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FileResource.Queries;
using FileResourceDto = Pelbefen.Web.DTO.Core.FileResource.FileResourceDto;

namespace Pelbefen.BusinessLogic.Core.FileResource.QueryHandlers
{

    /// <summary>
    /// Caution! Returns only bare Dto with no content!
    /// </summary>
    public class GetFileResourceDtoQueryHandler: IRequestHandler<GetFileResourceDtoQuery, ICommandResult>
    {
        private readonly DAOContext _context;
        private readonly ILogger<GetFileResourceDtoQueryHandler> logger;

        public GetFileResourceDtoQueryHandler(DAOContext context, ILogger<GetFileResourceDtoQueryHandler> logger)
        {
            _context = context;
            this.logger = logger;
        }

        public async Task<ICommandResult> Handle(GetFileResourceDtoQuery request, CancellationToken cancellationToken)
        {
            // The log scope named after this handler wraps both debug messages below.
            using var _ = logger.BeginScope(nameof(GetFileResourceDtoQueryHandler));
            Guid fileResourceId = request.Id;
            logger.LogDebug($"Requesting file {fileResourceId}");

            // The lookup is synchronous and uses the injected context; a null result means there
            // is no record with this id.
            Domain.Entities.FileResource? entity = _context.FileResourceRepository.Get(fileResourceId);
            if (entity is null)
            {
                logger.LogDebug($"File {fileResourceId} not found");
                // A missing file gets NotFound with no data.
                return new CommandResult(ResultStatus.NotFound);
            }
            // Data is a list even for one record, so callers read it as they would any list
            // result.
            return new CommandResult
            {
                CommandStatus = ResultStatus.OK,
                Data = new List<FileResourceDto>
                {
                    new()
                    {
                        // Only Id and Name are copied; every other DTO property keeps its default.
                        Id = entity.Id,
                        Name = entity.Name,
                    }
                }
            };
        }
    }
}
