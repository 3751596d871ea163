/*
 * Reads a single translation through the generic get handler, which receives the context and the
 * mapper. This class only supplies the translation repository that the handler reads from.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Web.DTO.Settings.Translation.Queries;

namespace Pelbefen.BusinessLogic.Settings.Translation.QueryHandlers
{
    public class GetTranslationQueryHandler : GetQueryHandler<GetTranslationQuery, Domain.Entities.Translations.Translation>
    {

        public GetTranslationQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {

        }

        protected override IReadDAORepository<Domain.Entities.Translations.Translation> GetReadDAORepository()
        {
            return _context.TranslationRepository;
        }
    }
}
