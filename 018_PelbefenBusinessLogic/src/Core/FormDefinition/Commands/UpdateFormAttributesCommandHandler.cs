/*
 * Saves a batch of form attribute settings and, optionally, a form's attribute alignment, all in
 * one unit of work. Each incoming attribute is checked by form, attribute and parent attribute. A
 * new one is inserted as a fresh entity, and an existing one has the request values mapped onto
 * the stored entity. The alignment edit goes on the form definition row. Nothing is persisted
 * until the single CommitAsync at the end, so every add and edit takes effect together at that
 * call.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.FormAttribute;
using Pelbefen.Web.DTO.Core.FormDefinition.Commands;
using System.Threading;

namespace Pelbefen.BusinessLogic.Core.FormDefinition.Commands
{
    public class UpdateFormAttributesCommandHandler : UpdateCommandHandler<UpdateFormAttributesCommand,
        Domain.Entities.Forms.FormAttribute>
    {
        public UpdateFormAttributesCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<Domain.Entities.Forms.FormAttribute> GetCRUDDAORepository()
        {
            return _context.FormAttributeRepository;
        }

        public override async Task<ICommandResult> Handle(UpdateFormAttributesCommand request, CancellationToken cancellationToken)
        {
            foreach (var attribute in request.Attributes)
            {
                // An attribute not yet stored under this parent becomes a new entity with a fresh
                // Guid. Otherwise AutoMapper copies the request values onto the loaded entity,
                // which is then edited in place.
                if (await _context.FormAttributeRepository.Exists(attribute.FormId, attribute.AttributeId, request.ParentAttributeId) == false)
                {
                    var entity = mapper.Map<Domain.Entities.Forms.FormAttribute>(attribute);
                    entity.Id = Guid.NewGuid();
                    await GetCRUDDAORepository().AddAsync(entity);
                }
                else
                {
                    var readResult = await _context.FormAttributeRepository.GetAsync(request.FormId, attribute.AttributeId, request.ParentAttributeId);
                    var entity = readResult.Data.FirstOrDefault();
                    mapper.Map(attribute, entity);
                    await GetCRUDDAORepository().EditAsync(entity);
                }
            }

            // The alignment is changed only when the request carries one. A null leaves the form
            // definition untouched.
            if (request.AttributeAlignmentType.HasValue)
            {
                var readResult = await _context.FormDefinitionRepository.GetAsync(request.FormId);
                var entity = readResult.Data[0];
                entity.AttributeAlignmentType = request.AttributeAlignmentType.Value;
                await _context.FormDefinitionRepository.EditAsync(entity);
            }

            // Only the commit is inside the try. A failure there becomes an InternalServerError
            // result carrying the exception text. Exceptions from the lookups, adds and edits
            // above reach the caller unchanged.
            try
            {
                await _context.CommitAsync();
            }
            catch (Exception ex)
            {
                return new CommandResult(Utilities.ResultStatus.InternalServerError, ex.ToString());
            }

            // The result is built from the request's FormId, not from any attribute id.
            return new CommandResult(request.FormId);
        }
    }
}
