/*
 * Cleans up translations that share a Key, in two passes. The first pass groups all translations
 * by Key and deletes duplicates one at a time, each with its own commit, while keeping at least
 * one per key; failed deletions are logged and skipped. The second pass queries again and gives
 * suffixed keys to the later members of each group that is still duplicated. All renames are saved
 * with one commit on the injected context.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation.Commands;
using Pelbefen.BusinessLogic.Common.Commands;

namespace Pelbefen.BusinessLogic.Settings.Translation.CommandHandlers
{
    public class RemoveUnusedTranslationsCommandHandler : IRequestHandler<RemoveUnusedTranslationsCommand, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly DAOContextFactory contextFactory;
        private readonly ILogger<RemoveUnusedTranslationsCommandHandler> logger;

        public RemoveUnusedTranslationsCommandHandler(DAOContext context, DAOContextFactory contextFactory, ILogger<RemoveUnusedTranslationsCommandHandler> logger)
        {
            this.context = context;
            this.contextFactory = contextFactory;
            this.logger = logger;
        }

        public async Task<ICommandResult> Handle(RemoveUnusedTranslationsCommand request, CancellationToken cancellationToken)
        {
            // Find duplicates
            var translations = (await context.TranslationRepository.GetAllAsync(new DataQuery().AddWith(nameof(Domain.Entities.Translations.Translation.Entries))))
                .Data
                .OrderBy(x => x.Key)
                .GroupBy(x => x.Key)
                .Where(x => x.Count() > 1)
                .ToList();

            // Remove duplicates

            logger.LogInformation("Removing not referenced translation duplicates.");

            var removedTranslations = 0;
            foreach (var group in translations)
            {
                var removedFromGroup = 0;
                foreach (var translation in group)
                {
                    var trans = translation;
                    // This check runs before each attempt so the group keeps at least one member.
                    // With A, B and C where A fails to delete, B and C are removed and only A
                    // stays; if A and B succeed, the loop stops and C stays.
                    if (removedFromGroup >= group.Count() - 1) { break; }
                    try
                    {
                        // A fresh context per deletion, created for the current context's
                        // DralaDexId with DE_DE, commits each delete separately, so one failure
                        // does not block the others. The counters rise only after the commit
                        // succeeds.
                        using (var ctx = contextFactory.CreateContextForHorizon(context.DralaDexId, Shared.LanguageCode.DE_DE))
                        {
                            await ctx.TranslationRepository.RemoveAsync(translation.Id);
                            await ctx.CommitAsync();
                            removedTranslations++;
                            removedFromGroup++;
                        }
                    }
                    catch (Exception)
                    {
                        logger.LogInformation($"Translation {trans.Key} cannot be removed, it may be referenced.");
                        // skip
                    }
                }
            }

            logger.LogInformation($"Finished removing {removedTranslations} not referenced translation duplicates.");

            logger.LogInformation($"Fixing translation naming to avoid duplicated keys.");

            // Find duplicates
            translations = (await context.TranslationRepository.GetAllAsync(new DataQuery().AddWith(nameof(Domain.Entities.Translations.Translation.Entries))))
                .Data
                .OrderBy(x => x.Key)
                .GroupBy(x => x.Key)
                .Where(x => x.Count() > 1)
                .ToList();

            foreach (var group in translations)
            {
                var removedFromGroup = 0;
                foreach (var translation in group)
                {
                    var trans = translation;
                    try
                    {
                        if (removedFromGroup > 0)
                        {
                            // The first member keeps its key and later ones get their position as
                            // a suffix: three "Title" entries become "Title", "Title_1" and
                            // "Title_2".
                            trans.Key += $"_{removedFromGroup}";
                            await context.TranslationRepository.EditAsync(trans);
                        }
                    }
                    catch (Exception)
                    {
                        // The logged key already carries the suffix, since it is changed before
                        // EditAsync.
                        logger.LogInformation($"Translation {trans.Key} cannot be renamed.");
                    }
                    // The counter rises even when a rename fails, so each suffix stays tied to
                    // position.
                    removedFromGroup++;
                }
            }

            // This single commit is outside any try, so if it fails the exception leaves Handle
            // and no OK result is returned.
            await context.CommitAsync();

            logger.LogInformation($"Finished fixing translation naming.");

            return new CommandResult() { CommandStatus = ResultStatus.OK };
        }
    }
}
