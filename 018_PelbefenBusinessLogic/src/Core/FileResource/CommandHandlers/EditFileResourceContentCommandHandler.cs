/*
 * Replaces the content of an existing FileResource. FileResourceService writes the change only
 * when the SHA-256 hash of the new bytes differs from that of the stored bytes.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FileResource.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Core.FileResource.CommandHandlers
{
    public class EditFileResourceContentCommandHandler : IRequestHandler<EditFileResourceContentCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly ICallingUserService userService;
        private readonly ILogger<EditFileResourceContentCommandHandler> logger;

        public EditFileResourceContentCommandHandler(
            DAOContext context,
            ICallingUserService userService,
            ILogger<EditFileResourceContentCommandHandler> logger)
        {
            this.context = context;
            this.userService = userService;
            this.logger = logger;
        }

        public async Task<ICommandResult> Handle(EditFileResourceContentCommand request, CancellationToken cancellationToken)
        {
            // An empty id gets NotFound without any lookup.
            if(request.Id == Guid.Empty)
            {
                return new CommandResult(ResultStatus.NotFound);
            }

            // The service is built on the injected DAOContext, so the read and the edit run in the
            // scope that context serves.
            var picService = new FileResourceService(context, userService, logger);
            var picFile = await picService.GetFileResource(request.Id);
            // Check if file has changed (do not trigger rescan if not)
            if (!Cryptography.ComputeSha256(picFile.Content ?? []).AsSpan().SequenceEqual(Cryptography.ComputeSha256(request.Content ?? [])))
            {
                // Null content on either side is hashed as an empty array, so null and empty count
                // as equal. For example, stored null and request [] skip this block.
                picFile.Content = request.Content;
                // Null content gives ContentLength 0, matching the empty array it was hashed as.
                picFile.ContentLength = request.Content?.Length ?? 0;

                await picService.EditFileResource(picFile);
            }
            // OK is returned whether or not anything was written.
            return new CommandResult(ResultStatus.OK);
        }
    }
}
