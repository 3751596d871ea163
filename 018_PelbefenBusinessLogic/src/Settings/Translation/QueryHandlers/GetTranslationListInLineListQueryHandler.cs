/*
 * Builds an inline-editing list of translations in which every supported language appears exactly
 * once, in a fixed order. It opens its own context for the calling user's DralaDex tenant with
 * EN_US and loads the page the query asks for. Each translation becomes a DTO that holds only its
 * texts. The position of a text, not a language code, tells which language it belongs to, so every
 * row must follow the same priority order.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using Pelbefen.Web.DTO.Settings.Translation.Queries;


namespace Pelbefen.BusinessLogic.Settings.Translation.QueryHandlers
{
    public class GetTranslationListInLineListQueryHandler : IRequestHandler<GetTranslationListInLineListQuery, ICommandResult>
    {
        private readonly DAOContextFactory contextFactory;
        private readonly ICallingUserService callingUserService;

        public GetTranslationListInLineListQueryHandler(DAOContextFactory contextFactory, IMapper mapper, ICallingUserService callingUserService)
        {
            this.contextFactory = contextFactory;
            this.callingUserService = callingUserService;
        }

        public async Task<ICommandResult> Handle(GetTranslationListInLineListQuery request, CancellationToken cancellationToken)
        {
            using var context = contextFactory.CreateContextForHorizon(callingUserService.DralaDexId!.Value, LanguageCode.EN_US);
            var translationListResult = await context.TranslationRepository.GetAllAsync(request);
            var avalaibleLanguages = Enum.GetValues<LanguageCode>();

            return new CommandResult(translationListResult.Convert(x =>
            {
                var dto = new TranslationListDto { Id = x.Id, Key = x.Key };

                // add empty entries for missing languages
                var emptyEntries = FromLanguageCodes(avalaibleLanguages);
                foreach (var emptyEntry in emptyEntries)
                {
                    if (!x.Entries.Any(x => x.LanguageCode == emptyEntry.LanguageCode))
                    {
                        // Entries are added to the loaded entity's own list, so a language it
                        // lacks is filled with an empty text.
                        x.Entries.Add(emptyEntry);
                    }
                }

                // remove entries with languages not supported
                x.Entries.RemoveAll(x => !emptyEntries.Any(y => y.LanguageCode == x.LanguageCode));

                // Sorting by descending priority keeps the texts aligned with their languages. For
                // example, if three languages exist and a translation is stored with only EN_US,
                // two blank entries are added and the row becomes three strings in priority order,
                // two of them empty.
                dto.Entries = x.Entries.OrderByDescending(x => x.LanguageCode.GetPriority()).Select(e => e.Text).ToList();

                return dto;
            }));
        }

        private List<TranslationEntryDO> FromLanguageCodes(IEnumerable<LanguageCode> languageCodes)
        {
            return languageCodes.Select(code => new TranslationEntryDO { LanguageCode = code, Text = "" }).OrderByDescending(x => x.LanguageCode.GetPriority()).ToList();
        }
    }
}
