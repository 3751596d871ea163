/*
 * Creates an issue category through IssueCategoryService. When the new category has a parent and
 * the UpdateCategoriesInEntireConfigurationAfterChanged setting is true, it also applies the
 * addition to the stored configuration; the setting defaults to false when unset. Any exception
 * from either step becomes a failed CommandResult instead of propagating, so the caller gets a
 * result object even on failure.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Shared;
using Pelbefen.Shared.Exceptions;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueCategory.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.Utilities;


namespace Pelbefen.BusinessLogic.HelpDesk.IssueCategory.CommandHandlers
{
    public class CreateIssueCategoryCommandHandler : CreateCommandHandler<CreateIssueCategoryCommand, Domain.Entities.HelpDdesk.IssueCategory>
    {
        private readonly TranslationService translationService;

        public CreateIssueCategoryCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : base(context, mapper)
        {
            this.translationService = translationService;
        }

        /// <summary>
        /// Supplies the category repository to the generic create base class.
        /// </summary>
        protected override ICRUDDAORepository<Domain.Entities.HelpDdesk.IssueCategory> GetCRUDDAORepository()
        {
            return _context.IssueCategoryRepository;
        }
        public override async Task<ICommandResult> Handle(CreateIssueCategoryCommand request, CancellationToken cancellationToken)
        {
            // A new service instance is built for each request from the handler's context, mapper
            // and translation service.
            IssueCategoryService s = new IssueCategoryService(_context, mapper, translationService);
            try
            {
                var addedCategoryId = await s.AddNewCategory(request);

                // Root categories (ParentId null) skip the configuration update, and because &&
                // short-circuits, the setting is not even read for them.
                if (request.ParentId != null && await _context.Configuration.GetBoolValue(ConfigurationKey.UpdateCategoriesInEntireConfigurationAfterChanged, false))
                {
                    // The null check above guarantees that the cast to Guid succeeds.
                    await s.UpdateCategoriesInConfiguration(IssueCategoryService.IssueCategoryCRUDAction.AddNew, addedCategoryId, (Guid)request.ParentId);
                }

                // On success, the payload is the id of the new category.
                return new CommandResult(addedCategoryId);
            }
            catch (HttpException httpException)
            {
                // The exception's HResult is used directly as the result status, so it has to hold
                // a ResultStatus value; the message is passed through unchanged.
                return new CommandResult((ResultStatus)httpException.HResult, httpException.Message);
            }
            catch (Exception ex)
            {
                // Any other failure becomes InternalServerError with the exception message,
                // including one raised by the configuration update after the category was already
                // added.
                return new CommandResult(ResultStatus.InternalServerError, ex.Message);
            }

        }
    }
}
