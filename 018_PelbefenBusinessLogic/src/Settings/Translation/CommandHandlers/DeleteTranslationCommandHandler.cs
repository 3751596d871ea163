/*
 * Deletes a translation by id and turns a failed database save into a bad-request result that
 * names the items it could not remove. On success it reports an empty Guid, because no new id
 * exists. The message template comes from the localizer, so its wording follows the caller's
 * culture.
 */
using AutoMapper;
using MediatR;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Utilities;
using Pelbefen.Utilities.Others;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation.Commands;


namespace Pelbefen.BusinessLogic.Settings.Translation.CommandHandlers
{
    internal class DeleteTranslationCommandHandler : IRequestHandler<DeleteTranslationCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly IStringLocalizer<SharedResource> stringLocalizer;

        public DeleteTranslationCommandHandler(DAOContext context, IMapper mapper, IStringLocalizer<SharedResource> stringLocalizer)
        {
            this.context = context;
            this.stringLocalizer = stringLocalizer;
        }

        public async Task<ICommandResult> Handle(DeleteTranslationCommand request, CancellationToken cancellationToken)
        {
            try
            {
                await this.context.TranslationRepository.RemoveAsync(request.Id);
                await this.context.CommitAsync();

                return new CommandResult(Guid.Empty);
            }
            catch (DbUpdateException e)
            {
                // The exception's entries are the tracked entities whose save failed. Each one
                // that carries a Guid id adds its ToString text to the message, and entities
                // without such an id are skipped.
                if (e.Entries.Any())
                {
                    var removedList = e.Entries!.Select(x => x.Entity).ToList();
                    var removedNames = new Dictionary<Guid, string>();
                    foreach (var removed in removedList)
                    {
                        if (removed is not IIdentifiable<Guid> identifiable)
                            continue;
                        var name = removed.ToString();
                        removedNames.Add(identifiable.Id, name);
                    }
                    // The localized template has a {0} slot that receives the collected names
                    // joined by ", ". For example, two blocked items with names A and B render as
                    // "A, B".
                    return new CommandResult(ResultStatus.BadRequest, string.Format(stringLocalizer["Cannot remove item with connections: {0}"], string.Join(", ", removedNames.Values)));
                }
                else
                {
                    // With no entries there is nothing to name, so the slot is filled with a fixed
                    // placeholder.
                    return new CommandResult(ResultStatus.BadRequest, string.Format(stringLocalizer["Cannot remove item with connections: {0}"], "???"));
                }
            }
        }
    }
}
