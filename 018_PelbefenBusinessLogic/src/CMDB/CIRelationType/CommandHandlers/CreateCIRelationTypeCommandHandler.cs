/*
 * Creates a CI relation type together with a default form for relations of that type. Translations
 * for the name and inverse name are stored first, and their ids are written onto the request. A
 * name pair that already exists in the user's language returns Conflict. Otherwise the generic
 * create handler inserts the type. When that succeeds, a form definition for CMDB CI relations is
 * added, along with a condition that limits the form to the new type's id, and both are committed.
 */
namespace Pelbefen.BusinessLogic.CMDB.CIRelationType.CommandHandlers;

using AutoMapper;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;

using DataAccess.Core.Repositories.Common;

using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Web.DTO.CMDB.CIRelationType.Commands;
using Pelbefen.Web.DTO.Common.Commands;

using System;
using System.Threading;
using System.Threading.Tasks;

public class CreateCIRelationTypeCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) 
    : CreateCommandHandler<CreateCIRelationTypeCommand, CIRelationType>(context, mapper)
{
    private readonly TranslationService translationService = translationService;

    protected override ICRUDDAORepository<CIRelationType> GetCRUDDAORepository()
    {
        return _context.CIRelationTypesRepository;
    }

    public override async Task<ICommandResult> Handle(CreateCIRelationTypeCommand request, CancellationToken cancellationToken)
    {
        var translationPl = await this.translationService.AddOrUpdate(request.Name, "CIRelationType_Name");
        var translationInverse = await this.translationService.AddOrUpdate(request.InverseName, "CIRelationType_InverseName");

        // When AddOrUpdate returns null, the id already supplied on the request is kept. Setting
        // these ids before base.Handle lets the created entity reference the translations.
        request.NameId = translationPl?.Id ?? request.NameId;
        request.InverseNameId = translationInverse?.Id ?? request.InverseNameId;

        // These texts in the calling user's language feed both the duplicate check and the form's
        // name; they are null when no translation was returned.
        var name = translationPl?.GetText(this._context.UserLanguage);
        var inverseName = translationInverse?.GetText(this._context.UserLanguage);

        // The check runs before base.Handle, so a duplicate name pair inserts no relation type.
        if (await _context.CIRelationTypesRepository.ExistsCIRelationType(name, inverseName))
        {
            var result = new CommandResult() { CommandStatus = Utilities.ResultStatus.Conflict };
            result.AddErrorMessage("", $"CI relation type with name {name} and inverse name {inverseName} already exists!");
            return result;
        }

        var commandResult = await base.Handle(request, cancellationToken);

        // The form is created only when the base handler reports OK, because the condition needs
        // the new type's id.
        if (commandResult.CommandStatus == Utilities.ResultStatus.OK)
        {
            var formDef = new FormDefinition()
            {
                Id = Guid.NewGuid(),
                DralaDexId = _context.DralaDexId,
                Name = $"Formularz relacji CI {name}",
                Default = true,
                Module = (int)Shared.Common.MHModule.CMDB,
                BusinessObject = (int)Shared.Common.BusinessObjectType.CIRelation,
                Agent = true,
                User = true,
                Type = 10
            };

            await _context.FormDefinitionRepository.AddAsync(formDef);

            // The condition uses IN against CIRelationType.Id, with a right operand serialized as
            // an object whose Options array holds only the new type's id. When the result has no
            // id, the id's default value is used instead.
            var formDefCond = new FormDefinitionCondition()
            {
                Id = Guid.NewGuid(),
                DralaDexId = _context.DralaDexId,
                Name = name,
                ConditionType = (int)Pelbefen.Shared.Helpdesk.RuleConditionType.CIRelationType,
                Operator = "IN",
                LeftOperandValue = "CIRelationType.Id",
                RightOperandValue = Newtonsoft.Json.JsonConvert.SerializeObject(new { Options = new[] { commandResult.Id.GetValueOrDefault() } }),
                FormDefinitionId = formDef.Id
            };

            await _context.FormDefinitionCondition.AddAsync(formDefCond);
            // This second commit saves the form definition and its condition, separately from
            // whatever base.Handle persisted.
            await _context.CommitAsync();
        }

        return commandResult;
    }
}
