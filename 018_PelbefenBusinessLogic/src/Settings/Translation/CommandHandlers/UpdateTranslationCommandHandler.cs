/*
 * Updates a translation's key and per-language entries, replacing the generic update flow. Handle
 * loads the translation by Id with its entries and merges the request into it. It checks a changed
 * key for uniqueness and only then edits and commits through the TranslationRepository that
 * GetCRUDDAORepository returns.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Synchronization;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation.Commands;

namespace Pelbefen.BusinessLogic.Settings.Translation.CommandHandlers
{
    internal class UpdateTranslationCommandHandler : UpdateCommandHandler<UpdateTranslationCommand, Domain.Entities.Translations.Translation>
    {
        public UpdateTranslationCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DataAccess.Core.Repositories.Common.ICRUDDAORepository<Domain.Entities.Translations.Translation> GetCRUDDAORepository()
        {
            return _context.TranslationRepository;
        }

        public override async Task<ICommandResult> Handle(UpdateTranslationCommand request, CancellationToken cancellationToken)
        {
            var entityResult = await _context.TranslationRepository.GetAsync(request.Id, new DataQuery().AddWith(nameof(Domain.Entities.Translations.Translation.Entries)));
            var entity = entityResult.Data[0];
            // The comparison is made before the key is overwritten and is case-sensitive, so
            // changing "Title" to "title" counts as a change and triggers the uniqueness check.
            var keyChanged = entity.Key != request.Key;
            entity.Key = request.Key;

            if (request.Entries != null)
            {
                foreach (var entry in request.Entries)
                {
                    // Entries are matched by LanguageCode: a match gets the new text, an unmatched
                    // code is appended, and existing entries absent from the request stay as they
                    // are.
                    var e = entity.Entries?.FirstOrDefault(x => x.LanguageCode == entry.LanguageCode);
                    if (e != null)
                        e.Text = entry.Text;
                    else
                        entity.Entries.Add(new TranslationEntryDO(entry.Text, entry.LanguageCode));
                }
            }

            if (keyChanged)
            {
                // Any result for request.Key counts as a conflict. The early return skips
                // EditAsync and CommitAsync, so this handler does not commit the merged changes.
                var existingTransResult = await _context.TranslationRepository.GetAllAsync(new DataQuery(), request.Key);
                if (existingTransResult?.Data?.Any() == true)
                    return new CommandResult(ResultStatus.Conflict, "Key must be unique");
            }

            await GetCRUDDAORepository().EditAsync(entity);
            await _context.CommitAsync();

            return new CommandResult { CommandStatus = ResultStatus.OK };
        }
    }
}
