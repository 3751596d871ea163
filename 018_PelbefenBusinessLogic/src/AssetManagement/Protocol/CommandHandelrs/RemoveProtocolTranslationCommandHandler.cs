/*
 * Removes the translations of one protocol definition for the languages in the request, except the
 * application's default language, and commits all removals at once.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.Protocol.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.Protocol.CommandHandelrs
{
    public class RemoveProtocolTranslationCommandHandler : DeleteCommandHandler<RemoveProtocolTranslationCommand, Domain.Entities.AssetManagement.Protocols.ProtocolDefinition>
    {
        public RemoveProtocolTranslationCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Domain.Entities.AssetManagement.Protocols.ProtocolDefinition> GetCRUDDAORepository()
        {
            return _context.ProtocolDefinitionRepository;
        }

        public override async Task<ICommandResult> Handle(RemoveProtocolTranslationCommand request, CancellationToken cancellationToken)
        {
            // The default language is read from configuration as an integer, falling back to 1,
            // and cast to LanguageCode.
            var applicationLang = (LanguageCode)await _context.Configuration.GetIntValue(ConfigurationKey.LocalizationApplicationDefaultLanguage, 1);
            // Filtering out the default language keeps its translation even when it is requested;
            // for example, a request for the default language and one other removes only the
            // other.
            foreach (var lang in request.Languages.Where(x => x != applicationLang))
            {
                var protocolTrans = await _context.ProtocolDefinitionRepository.GetProtocolTranslationAsync(request.ProtocolDefinitionId, lang);
                // Languages with no translation are skipped rather than reported.
                if (protocolTrans != null)
                {
                    await _context.ProtocolDefinitionRepository.RemoveTranslationAsync(protocolTrans.Id);
                }
            }

            await _context.CommitAsync();


            // The definition id is returned even when nothing was removed.
            return new CommandResult(request.ProtocolDefinitionId);
        }
    }
}
