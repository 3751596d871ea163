/*
 * Creates a domain controller from a create command, replacing the base create logic with its own
 * steps. It maps the command to a new entity, stamps a fresh id, the context's DralaDexId and a
 * display label, and stores the password through the entity. It then adds the entity and commits
 * in one unit.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.DomainController.Commands;

namespace Pelbefen.BusinessLogic.Settings.DomainController.CommandHandlers
{
    public class CreateDomainControllerCommandHandler : CreateCommandHandler<CreateDomainControllerCommand, Domain.Entities.DataSources.DomainController>
    {
        #region construct
        public CreateDomainControllerCommandHandler(DAOContext context, IMapper mapper) : 
            base(context, mapper)
        { }
        #endregion construct


        #region methods
        protected override ICRUDDAORepository<Domain.Entities.DataSources.DomainController> GetCRUDDAORepository()
        {
            return _context.DomainControllerRepository;
        }

		public override async Task<ICommandResult> Handle(CreateDomainControllerCommand request, CancellationToken cancellationToken)
		{
			// Replaces a null Username with an empty string before mapping; this changes the
			// incoming command object itself.
			if (request.Username == null) 
                request.Username = string.Empty;
           
            var dao = mapper.Map<Domain.Entities.DataSources.DomainController>(request);
            dao.Id = Guid.NewGuid();
            dao.DralaDexId = _context.DralaDexId;
            // Label is Name plus the address in brackets, for example Name "DC1" with no address
            // gives "DC1 (-)".
            dao.DisplayValue = dao.Name + " (" + (dao.DomainControllerAddress ?? "-") + ")";
            // A null password is passed on as an empty string.
            dao.SetPassword(request.Password ?? "");
            await GetCRUDDAORepository().AddAsync(dao);
            // Nothing is saved until this commit; the result carries only the generated id.
            await _context.CommitAsync();
            return new CommandResult(dao.Id);
		}
        #endregion methods
    }
}
