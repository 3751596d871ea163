/*
 * Updates an issue type. The name is written through the translation service under a key built
 * from the type's own id. The translated name must not belong to any other type. After a commit,
 * the entity is reloaded with its status links, and the editable fields are copied from the
 * request. The links are then reconciled against the requested ids, and the entity is edited and
 * committed.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.HelpDdesk;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssueType.Commands;
using IssueType = Pelbefen.Domain.Entities.HelpDdesk.IssueType;

namespace Pelbefen.BusinessLogic.HelpDesk.IsssueType.CommandHandlers
{
    using IssueType = Pelbefen.Domain.Entities.HelpDdesk.IssueType;
    public class UpdateIssueTypeCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : UpdateCommandHandler<UpdateIssueTypeCommand, Domain.Entities.HelpDdesk.IssueType>(context, mapper)
    {
        private readonly TranslationService translationService = translationService;
        protected override ICRUDDAORepository<Domain.Entities.HelpDdesk.IssueType> GetCRUDDAORepository() => this._context.IssueTypeRepository;

        public async override Task<ICommandResult> Handle(UpdateIssueTypeCommand request, CancellationToken cancellationToken)
        {
            // The key uses request.Id, so every update of the same type targets the same
            // "IssueType_<id>" key, unlike create, which makes a new one.
            var nameTranslation = await translationService.AddOrUpdate(request.Name, $"IssueType_{request.Id}");

            request.NameId = nameTranslation != null ? nameTranslation.Id : request.NameId;

            var nameTranslated = nameTranslation?.GetText(_context.UserLanguage);

            // Matches with the same id are ignored. For example, saving type A under its own name
            // "Bug" passes, but renaming A to "Bug" while type B holds that name gives a Conflict.
            var existe = _context.IssueTypeRepository.GetAllWithName(nameTranslated).Result.Data.Any(x => x.Id != request.Id);
            if (existe)
            {
                CommandResult errorResult = new CommandResult { CommandStatus = Pelbefen.Utilities.ResultStatus.Conflict };
                errorResult.AddErrorMessage("", $"Ticket Type named {nameTranslated} already exists!");
                return errorResult;
            }
            // This commit runs before the entity is loaded; the edits themselves are saved by the
            // second commit at the end.
            await this._context.CommitAsync();

            // The cast gives access to the GetAsync overload that takes a DataQuery, so the
            // IssueTypeStatus links are loaded for the reconciliation below.
            var baseQuery = await ((ReadDAORepository<IssueType, IssueTypeEF>)_context.IssueTypeRepository).GetAsync(request.Id, new DataQuery().AddWith(nameof(IssueType.IssueTypeStatus)));
            IssueType? type = baseQuery.Data?.FirstOrDefault();

            // Only these five fields and the status links come from the request; all other stored
            // fields keep their values.
            type.NameId = request.NameId;
            type.Mask = request.Mask;
            type.ChangeMask = request.ChangeMask;
            type.OrderIndex = request.OrderIndex;
            type.ExternalKey = request.ExternalKey;
            // A null list leaves the links untouched, while an empty list removes every existing
            // link, because then each existing link falls into toRemove.
            if(request.IssueStatusIds != null)
            {
                // Both queries are deferred and run when enumerated. Links added below carry
                // requested ids, so they never land in toRemove. Example: existing {A,B} and
                // requested {B,C} give toAdd {C} and toRemove {A}, leaving {B,C}.
                var toAdd = request.IssueStatusIds.Where(x => !type.IssueTypeStatus.Any(s => s.IssueStatusId == x));
                var toRemove = type.IssueTypeStatus.Where(x => !request.IssueStatusIds.Any(s => s == x.IssueStatusId));
                type.IssueTypeStatus = type.IssueTypeStatus ?? [];
                foreach(var id in toAdd)
                {
                    type.IssueTypeStatus.Add(new Domain.Entities.HelpDesk.IssueTypeStatus { IssueStatusId = id });
                }
                if (toRemove.Any())
                {
                    type.IssueTypeStatus.RemoveAll(x => toRemove.ToList().Any(s => s.IssueStatusId == x.IssueStatusId));
                }
            }
            // EditAsync is reached through a cast to the concrete CRUD repository type.
            await ((CRUDDAORepository<IssueType, IssueTypeEF>)_context.IssueTypeRepository).EditAsync(type);
            await this._context.CommitAsync();

            return new CommandResult(request.Id);
        }
    }
}
