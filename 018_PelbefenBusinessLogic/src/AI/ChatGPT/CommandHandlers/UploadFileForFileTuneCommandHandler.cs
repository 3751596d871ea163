/*
 * Handles UploadFileForFileTuneCommand by checking that a file resource with request.FileId exists
 * and, if so, reading its name. The handler returns null in every case, so callers receive no
 * result object.
 */
namespace Pelbefen.BusinessLogic.AI.ChatGPT.CommandHandlers
{
    using MediatR;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.Logging;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Utilities.Others;
    using Pelbefen.Web.DTO.AI.ChatGPT.Commands;

    public class UploadFileForFileTuneCommandHandler : IRequestHandler<UploadFileForFileTuneCommand, UploadFileForFileTuneCommandResult>
    {
        private readonly DAOContext context;
        private readonly IServiceProvider serviceProvider;
        private readonly ILogger logger;

        public UploadFileForFileTuneCommandHandler(DAOContext context, IServiceProvider serviceProvider)
        {
            this.context = context;
            this.logger = serviceProvider.GetService<ILogger>();
            this.serviceProvider = serviceProvider;
        }

        public async Task<UploadFileForFileTuneCommandResult> Handle(UploadFileForFileTuneCommand request, CancellationToken cancellationToken)
        {
            // Exists is checked first, so GetFileResourceName is only called for an id the
            // repository reports as present.
            if (await this.context.FileResourceRepository.Exists(request.FileId))
            {
                var fileResource = await this.context.FileResourceRepository.GetFileResourceName(request.FileId);
            }

            return null;
        }
    }
}
