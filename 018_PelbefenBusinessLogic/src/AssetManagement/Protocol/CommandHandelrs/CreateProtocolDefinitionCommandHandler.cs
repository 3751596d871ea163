/*
 * Creates a protocol definition through the generic create handler, then adds a translation row
 * for the application's default language. The new definition's id links the translation to it, and
 * a second commit saves the translation.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Web.DTO.CMDB.Protocol.Commands;
using Pelbefen.Web.DTO.CMDB.Protocol.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.Protocol.CommandHandelrs
{
    public class CreateProtocolDefinitionCommandHandler : CreateCommandHandler<CreateProtocolDefinitionCommand, ProtocolDefinition>
    {
        public CreateProtocolDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<ProtocolDefinition> GetCRUDDAORepository()
        {
            return _context.ProtocolDefinitionRepository;
        }

        public override async Task<ICommandResult> Handle(CreateProtocolDefinitionCommand request, CancellationToken cancellationToken)
        {
            // The base create runs first, because its result Id becomes the translation's
            // ProtocolDefinitionId; a null Id would give Guid.Empty.
            var result = await base.Handle(request, cancellationToken);
            // Configured default language, read with 1 as the fallback argument and cast to
            // LanguageCode.
            var languageId = (Pelbefen.Shared.LanguageCode)await _context.Configuration.GetIntValue(Shared.ConfigurationKey.LocalizationApplicationDefaultLanguage, 1);

            var protocolTranslation = new ProtocolTranslation
            {
                Id = Guid.NewGuid(),
                DralaDexId = _context.DralaDexId,
                ProtocolDefinitionId = result.Id.GetValueOrDefault(),
                LanguageCode = languageId
            };

            await _context.ProtocolDefinitionRepository.AddTranslationAsync(protocolTranslation);

            // This commit covers only the translation queued after base.Handle returned.
            await _context.CommitAsync();

            return result;
        }

    }

}
