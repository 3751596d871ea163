/*
 * Updates a knowledge base category's translated name and description, its knowledge base and its
 * parent, then may propagate a parent change through the configuration. Handle records the old
 * parent before anything changes. It rejects a name already used by another category under the
 * same parent, and a category made its own parent. It then loads the category with its translation
 * entries, edits it and commits. Only after the commit, and only when the parent changed and the
 * configuration flag is on, does the category service update categories in the configuration from
 * the old and new parent ids. Exceptions during edit, commit or propagation become command
 * results.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.KnowledgeBaseCategory.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Queries;


namespace Pelbefen.BusinessLogic.HelpDesk.KnowledgeBaseCategory
{
    internal class UpdateKnowledgeBaseCategoryCommandHandler : UpdateCommandHandler<UpdateKnowledgeBaseCategoryCommand, Domain.Entities.HelpDesk.KnowledgeBaseCategory>
    {
        private readonly TranslationService translationService;

        public UpdateKnowledgeBaseCategoryCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService)
            : base(context, mapper)
        {
            this.translationService = translationService;
        }

        protected override ICRUDDAORepository<Domain.Entities.HelpDesk.KnowledgeBaseCategory> GetCRUDDAORepository()
        {
            return _context.KnowledgeBaseCategoryRepository;
        }

        public override async Task<ICommandResult> Handle(UpdateKnowledgeBaseCategoryCommand request, CancellationToken cancellationToken)
        {
            // Read before the edit, because after the commit the stored parent is already the new
            // one and the change test further down could not tell them apart.
            var oldParentCategoryId = await _context.KnowledgeBaseCategoryRepository.GetParentCategoryId(request.Id);

            var kbcs = new KnowledgeBaseCategoryService(_context, mapper);

            // The duplicate check compares only the name in the user's language; a null Name
            // passes a null checkName to the lookup.
            var checkName = request.Name?.GetText(_context.UserLanguage);
            var existing = (await _context.KnowledgeBaseCategoryRepository.GetAllWithName(request.ParentId, checkName)).Data.FirstOrDefault();

            // A match on the category's own id is allowed, so saving without renaming does not
            // fail. For example, updating id 7 named "Setup" under parent 3 finds itself and
            // passes, while a match with id 9 returns UnprocessableEntity.
            if (existing is not null && existing.Id != request.Id)
            {
                var resultTemp = new CommandResult { CommandStatus = Utilities.ResultStatus.UnprocessableEntity };
                resultTemp.AddErrorMessage("", "Knowledge base category named " + request.Name + " already exists in this path!");
                return resultTemp;
            }

            if (request.ParentId == request.Id)
            {
                var result = new CommandResult { CommandStatus = Utilities.ResultStatus.UnprocessableEntity };
                result.AddErrorMessage("", "Parent category is the same like current category!");
                return result;
            }

            var category = (await _context.KnowledgeBaseCategoryRepository.GetAsync(request.Id, new GetIssueCategoryListQuery().AddWith("Name.Entries").AddWith("Description.Entries"))).Data.FirstOrDefault();

            if (category is null)
            {
                return new CommandResult(Utilities.ResultStatus.NotFound, "Knowledge base category not found!");
            }

            // Name is assigned from the DTO onto the loaded translation. When Description exists
            // it is assigned the same way; otherwise a translation is created through the
            // translation service and linked by both its id and the navigation property.
            category.Name.AssignFromDto(request.Name);

            if (category.Description != null)
            {
                category.Description.AssignFromDto(request.Description);
            }
            else
            {
                var translation = await translationService.AddOrUpdate(request.Description, "IssueCategory_" + request.Id + "_Description");
                category.DescriptionId = translation.Id;
                category.Description = translation;
            }

            var editQuery = new DataQuery();
            editQuery.With = AdditionalIncludes.ToList();
            // Moving the category consists of these two assignments; the repository edit below
            // persists them together with the translation changes.
            category.KnowledgeBaseId = request.KnowledgeBaseId;
            category.ParentId = request.ParentId;

            try
            {
                await GetCRUDDAORepository().EditAsync(category);
                // The configuration update runs only after a successful commit. If the edit or
                // commit throws, the catch blocks return and nothing is propagated.
                await _context.CommitAsync();

                var result = new CommandResult(category.Id);

                if (oldParentCategoryId != request.ParentId && await _context.Configuration.GetBoolValue(Shared.ConfigurationKey.UpdateKnowledgeBaseCategoriesInEntireConfigurationAfterChanged))
                {
                    await kbcs.UpdateCategoriesInConfiguration(KnowledgeBaseCategoryService.KBCategoryCRUDAction.Update, request.Id, request.ParentId, oldParentCategoryId);
                }

                return result;
            }
            catch (HttpException ex)
            {
                // The exception's HResult is cast directly to ResultStatus; any other exception
                // becomes InternalServerError carrying its message.
                return new CommandResult((Utilities.ResultStatus)ex.HResult, ex.Message);
            }
            catch (Exception ex)
            {
                return new CommandResult(Utilities.ResultStatus.InternalServerError, ex.Message);
            }
        }
    }
}
