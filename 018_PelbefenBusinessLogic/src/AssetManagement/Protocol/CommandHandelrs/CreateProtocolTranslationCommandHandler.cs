/*
 * Adds protocol translations for a list of languages to one protocol definition. When the
 * definition has a main translation file, each language gets its own copy of that file, renamed
 * with a bracketed short culture prefix, and the new translation points at that copy. Otherwise
 * the translation is created without a file. All translations are committed together, and the
 * definition id is returned.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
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

namespace Pelbefen.BusinessLogic.AssetManagement.Protocol.CommandHandelrs
{
    public class CreateProtocolTranslationCommandHandler : CreateCommandHandler<CreateProtocolTranslationCommand, Domain.Entities.AssetManagement.Protocols.ProtocolDefinition>
    {
        private readonly ILogger logger;

        public CreateProtocolTranslationCommandHandler(DAOContext context, IServiceProvider serviceProvider, IMapper mapper) : base(context, mapper)
        {
            // The non-generic ILogger is resolved from the service provider and handed to the
            // FileResourceService created in Handle.
            this.logger = serviceProvider.GetService<ILogger>();
        }

        public override async Task<ICommandResult> Handle(CreateProtocolTranslationCommand request, CancellationToken cancellationToken)
        {
            var protocolMainFileId = await _context.ProtocolDefinitionRepository.GetProtocolMainTranslationFileAsync(request.ProtocolDefinitionId.GetValueOrDefault());


            // One file service is shared by all the languages in the request.
            var fileService = new FileResourceService(_context, logger);
            foreach (var lang in request.Languages)
            {
                Guid? fileResourceId = null;

                if (protocolMainFileId.HasValue)
                {
                    // A separate copy is requested for each language, and its id becomes that
                    // translation's file.
                    var file = await fileService.CopyFileResource(protocolMainFileId.Value);
                    fileResourceId = file.Id;
                    // The prefix is the language's short culture string in square brackets
                    // followed by a hyphen, placed before the copied file's existing name; the
                    // renamed file is then saved again.
                    file.Name = "[" + lang.GetCultureStringShort() + "]-" + file.Name;
                    await fileService.SaveFileResource(file);
                }
                var protocol = new ProtocolTranslation()
                {
                    Id = Guid.NewGuid(),
                    ProtocolDefinitionId = request.ProtocolDefinitionId.GetValueOrDefault(),
                    FileResourceId = fileResourceId,
                    LanguageCode = lang,
                };



                await _context.ProtocolDefinitionRepository.AddTranslationAsync(protocol);
            }

            await _context.CommitAsync();

            return new CommandResult(request.ProtocolDefinitionId.GetValueOrDefault());
        }

        protected override ICRUDDAORepository<Domain.Entities.AssetManagement.Protocols.ProtocolDefinition> GetCRUDDAORepository()
        {
            return _context.ProtocolDefinitionRepository;
        }
    }
}
