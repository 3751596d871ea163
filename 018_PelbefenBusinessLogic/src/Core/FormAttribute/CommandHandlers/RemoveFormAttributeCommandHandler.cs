/*
 * Deletes a form attribute together with every condition linked to it. Handle looks the attribute
 * up by the requested id and returns a NotFound result when the lookup yields nothing. Otherwise
 * it removes each associated condition, then the attribute, and commits once at the end. An
 * exception from any of these steps is turned into an InternalServerError result carrying only the
 * exception message. The repository override supplies the attribute repository to the base delete
 * handler, whose Handle this class overrides.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute.Commands;
using Pelbefen.Web.DTO.Core.FormAttributeCondition.Queries;

namespace Pelbefen.BusinessLogic.Core.FormAttribute.CommandHandlers
{
    public class RemoveFormAttributeCommandHandler : DeleteCommandHandler<RemoveFormAttributeCommand, Pelbefen.Domain.Entities.Forms.FormAttribute>
    {
        public RemoveFormAttributeCommandHandler(DAOContext context, IMapper mapper)
            : base(context, mapper)
        { }

        protected override ICRUDDAORepository<Pelbefen.Domain.Entities.Forms.FormAttribute> GetCRUDDAORepository()
        {
            return _context.FormAttributeRepository;
        }

        public override async Task<ICommandResult> Handle(RemoveFormAttributeCommand request, CancellationToken cancellationToken)
        {
            var vllist = await _context.FormAttributeRepository.GetAsync(request.FormAttributeId);
            // The lookup returns a list, and only its first entry is used.
            var attribute = vllist.Data.FirstOrDefault();
            if (attribute == null)
            {
                return new CommandResult(ResultStatus.NotFound, "Form attribute does not exist!");
            }

            try
            {
                // The conditions are queued for removal before the attribute itself, all inside
                // the same try block. A new default list query is passed, so no extra filter
                // beyond the attribute id is set here.
                var list = (await _context.FormAttributeConditionRepository.GetAllAssociatedWithFormAttribute(attribute.Id, new GetFormAttributeConditionListQuery())).Data;
                foreach (var att in list)
                {
                    await _context.FormAttributeConditionRepository.RemoveAsync(att.Id);
                }
                await _context.FormAttributeRepository.RemoveAsync(attribute.Id);
                // A single commit covers every removal queued above.
                await _context.CommitAsync();
            }
            catch (Exception e)
            {
                return new CommandResult(ResultStatus.InternalServerError, e.Message);
            }

            // On success the result carries the removed attribute's id, captured before the
            // deletion.
            return new CommandResult(attribute.Id);
        }
    }
}
