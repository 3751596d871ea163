/*
 * Lists the translation files of one protocol definition, one entry per language. Each stored
 * translation becomes a ProtocolTranslationDto holding the definition id, the file resource id and
 * the language code.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.CMDB.Protocol.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.Protocol.QueryHandlers
{
    public class GetProtocolLanguageListQueryHandler : GetListQueryHandler<GetProtocolLanguageListQuery, ProtocolDefinition>
    {
        public GetProtocolLanguageListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper) 
        {
        }

        protected override IReadDAORepository<ProtocolDefinition> GetReadDAORepository()
        {
            return _context.ProtocolDefinitionRepository;
        }

        public override async Task<ICommandResult> Handle(GetProtocolLanguageListQuery request, CancellationToken cancellationToken)
        {
            // All translation rows for request.ProtocolId; an unknown id gives an empty list.
            var translations = await _context.ProtocolDefinitionRepository.GetProtocolTranslationFileListAsync(request.ProtocolId);

            // The projection copies only three fields, so other translation columns never reach
            // the caller.
            return new CommandResult(new DataAccessResult<ProtocolTranslationDto>(translations.Select(x => new ProtocolTranslationDto() { ProtocolId = x.ProtocolDefinitionId, FileResourceId = x.FileResourceId, LanguageCode = x.LanguageCode }).ToList()));
        }
    }
}
