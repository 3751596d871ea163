/*
 * Creates a translation after checking that its key is not already taken, and returns a conflict
 * result instead of saving when it is. The generic create base supplies the context and the
 * repository hook, but Handle is replaced here. It builds the entity and its per-language entries
 * itself, adds it to the repository and commits on the shared context. The id is generated in
 * code, so it is known before the commit and is returned as the result.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation.Commands;


namespace Pelbefen.BusinessLogic.Settings.Translation.CommandHandlers
{
    public class CreateTranslationCommandHandler : CreateCommandHandler<CreateTranslationCommand, Domain.Entities.Translations.Translation>
    {

        public CreateTranslationCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {

        }

        protected override ICRUDDAORepository<Domain.Entities.Translations.Translation> GetCRUDDAORepository()
        {
            return _context.TranslationRepository;
        }

        public override async Task<ICommandResult> Handle(CreateTranslationCommand request, CancellationToken cancellationToken)
        {
            // Any row that comes back for the requested key counts as a clash. The
            // null-conditional chain treats a null result or null data as no clash, so the create
            // goes ahead.
            var existingEntitiesResult = await this._context.TranslationRepository.GetAllAsync(new(), request.Key);
            if (existingEntitiesResult?.Data?.Any() == true)
                return new CommandResult(ResultStatus.Conflict, "Key must be unique");

            var entity = new Domain.Entities.Translations.Translation
            {
                Id = Guid.NewGuid(),
                Key = request.Key,
            };
            entity.Entries = request.Entries.ConvertAll(x => new TranslationEntryDO(x.Text, x.LanguageCode));
            await this.GetCRUDDAORepository().AddAsync(entity);
            await this._context.CommitAsync();
            return new CommandResult(entity.Id);
        }
    }
}
