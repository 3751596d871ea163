/*
 * Replaces or creates the file behind one language translation of a protocol definition. The
 * content comes from the request as text or bytes and is stored as a new file resource named after
 * the language and the protocol. The file is committed first; then the existing translation is
 * pointed at it, or a new translation is added. If an old file was linked, it is removed, and a
 * second commit saves both the translation change and the removal.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.Protocol.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System.Text;

namespace Pelbefen.BusinessLogic.AssetManagement.Protocol.CommandHandelrs
{
    public class UpdateProtocolDefinitionFileCommandHandler : UpdateCommandHandler<UpdateProtocolDefinitionFileCommand, Domain.Entities.AssetManagement.Protocols.ProtocolDefinition>
    {
        private readonly ILogger<UpdateProtocolDefinitionFileCommandHandler> logger;

        public UpdateProtocolDefinitionFileCommandHandler(DAOContext context, IMapper mapper, ILogger<UpdateProtocolDefinitionFileCommandHandler> logger) : base(context, mapper)
        {
            this.logger = logger;
        }

        protected override ICRUDDAORepository<Domain.Entities.AssetManagement.Protocols.ProtocolDefinition> GetCRUDDAORepository()
        {
            return _context.ProtocolDefinitionRepository;
        }

        public override async Task<ICommandResult> Handle(UpdateProtocolDefinitionFileCommand request, CancellationToken cancellationToken)
        {
            var protocol = (await _context.ProtocolDefinitionRepository.GetAsync(request.Id)).Data.FirstOrDefault();
            var protocolTranslation = await _context.ProtocolDefinitionRepository.GetProtocolTranslationAsync(request.Id, request.LanguageCode);
            // The old file id is captured before the translation changes, so it can be removed
            // afterwards.
            var oldProtocolFileId = protocolTranslation?.FileResourceId;

            // Text content takes priority and is encoded as UTF-8; the byte array is used as given
            // only when Content is null.
            byte[] content = request.Content != null
                ? Encoding.UTF8.GetBytes(request.Content)
                : request.ContetnByte;
            var file = new Domain.Entities.FileResource
            {
                Id = Guid.NewGuid(),
                DralaDexId = _context.DralaDexId,
                Name = request.LanguageCode.GetCultureStringShort() + "-" + protocol.Name.Replace(" ", "_") + ".frx",
                ContentType = "application/octet-stream",
                ContentLength = content.Length,
                Content = content
            };


            var fileService = new FileResourceService(_context, logger);
            file = await fileService.SaveFileResource(file);



            // Committing here stores the new file before any translation refers to it.
            await _context.CommitAsync();

            if (protocolTranslation != null)
            {
                // The in-memory translation is updated as well as the stored one, which changes
                // through EditTranslationFileAsync.
                protocolTranslation.FileResourceId = file.Id;
                await _context.ProtocolDefinitionRepository.EditTranslationFileAsync(protocolTranslation.Id, file.Id);
            }
            else
            {
                var protocol2 = new ProtocolTranslation()
                {
                    Id = Guid.NewGuid(),
                    ProtocolDefinitionId = request.Id,
                    FileResourceId = file.Id,
                    LanguageCode = request.LanguageCode,
                };
                await _context.ProtocolDefinitionRepository.AddTranslationAsync(protocol2);
            }
            if (oldProtocolFileId.HasValue)
            {
                // The old file is removed only after the translation has been switched to the new
                // one.
                await _context.FileResourceRepository.RemoveAsync(oldProtocolFileId.Value);
            }

            await _context.CommitAsync();
            return new CommandResult(request.Id);
        }
    }
}
