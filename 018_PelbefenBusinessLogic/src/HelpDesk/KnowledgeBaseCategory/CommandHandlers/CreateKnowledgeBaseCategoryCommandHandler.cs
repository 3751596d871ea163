/*
 * Creates a knowledge base category. Its name and description are stored as translations keyed by
 * a freshly generated id. The name in the user's language is then checked for a duplicate under
 * the same knowledge base and parent. If none exists, the mapped entity is saved with that id and
 * the context's DralaDexId. After the commit of a child category, the category tree held in
 * configuration is refreshed when the matching flag is on. Duplicates return UnprocessableEntity,
 * and failures while saving become error results instead of exceptions.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory.Commands;

namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBaseCategory.CommandHandlers
{
    internal class CreateKnowledgeBaseCategoryCommandHandler : CreateCommandHandler<CreateKnowledgeBaseCategoryCommand, Domain.Entities.HelpDesk.KnowledgeBaseCategory>
    {
        private readonly TranslationService translationService;

        public CreateKnowledgeBaseCategoryCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : base(context, mapper)
        {
            this.translationService = translationService;
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.KnowledgeBaseCategory> GetCRUDDAORepository()
        {
            return this._context.KnowledgeBaseCategoryRepository;
        }

        public async override Task<ICommandResult> Handle(CreateKnowledgeBaseCategoryCommand request, CancellationToken cancellationToken)
        {
            // The id is generated before saving so that the translation keys and the entity share
            // it, giving keys of the form IssueCategory_{id}_Name and
            // IssueCategory_{id}_Description.
            Guid newCategoryId = Guid.NewGuid();

            Translation? translation = await this.translationService.AddOrUpdate(request.Name, $"IssueCategory_{newCategoryId}_Name");
            Translation? translationDescr = await this.translationService.AddOrUpdate(request.Description, $"IssueCategory_{newCategoryId}_Description");

            var language = this._context.UserLanguage;
            // The duplicate check compares the name text in the current user language. If
            // AddOrUpdate returned null, text is null.
            var text = translation?.GetText(language);

            if (_context.KnowledgeBaseCategoryRepository.ExistsCategory(request.KnowledgeBaseId, request.ParentId, text))
            {
                var commandService = new CommandResult { CommandStatus = Utilities.ResultStatus.UnprocessableEntity };
                commandService.AddErrorMessage("", $"Knowledge base category named {request.Name} already exists in this path!");
                return commandService;
            }

            // When a translation is null, the id already sent in the request is kept.
            request.NameId = translation?.Id ?? request.NameId;
            request.DescriptionId = translationDescr?.Id ?? request.DescriptionId;

            var kbCategory = mapper.Map<Domain.Entities.HelpDesk.KnowledgeBaseCategory>(request);
            // The id is assigned after mapping so that the entity matches the translation keys
            // built above.
            kbCategory.Id = newCategoryId;
            kbCategory.DralaDexId = _context.DralaDexId;

            var kbcs = new KnowledgeBaseCategoryService(_context, this.mapper);

            try
            {

                await this.GetCRUDDAORepository().AddAsync(kbCategory);
                await this._context.CommitAsync();

                // update all given configuration states after relevant changes
                if (request.ParentId.HasValue && await this._context.Configuration.GetBoolValue(ConfigurationKey.UpdateKnowledgeBaseCategoriesInEntireConfigurationAfterChanged, false))
                {
                    // This runs only for categories with a parent and only when the flag, which
                    // defaults to false, is enabled, and it runs after the category is committed.
                    await kbcs.UpdateCategoriesInConfiguration(KnowledgeBaseCategoryService.KBCategoryCRUDAction.AddNew, kbCategory.Id, request.ParentId.Value, null);
                }

                return new CommandResult(kbCategory.Id);
            }
            catch (HttpException e)
            {
                // The exception's HResult is cast straight to ResultStatus, so that number becomes
                // the status returned to the caller.
                return new CommandResult((Pelbefen.Utilities.ResultStatus)e.HResult, e.Message);
            }
            catch (Exception e)
            {
                return new CommandResult(Utilities.ResultStatus.InternalServerError, e.Message);
            }
        }
    }
}
