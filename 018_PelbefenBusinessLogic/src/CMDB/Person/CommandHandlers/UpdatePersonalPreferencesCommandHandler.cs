/*
 * Changes only a person's preferred language: it loads the person by id, sets Language from the
 * request preferences, saves through the repository and commits. The repository result itself is
 * returned, both when found and when not.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.HelpDesk.Services;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.CMDB.Person.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.Person.CommandHandlers
{
    internal class UpdatePersonalPreferencesCommandHandler : UpdateCommandHandler<UpdatePersonalPreferencesCommand, Domain.Entities.Users.Person>
    {
        public UpdatePersonalPreferencesCommandHandler(DAOContext context, IMapper mapper)
            : base(context, mapper)
        {

        }

        protected override ICRUDDAORepository<Domain.Entities.Users.Person> GetCRUDDAORepository()
        {
            return _context.PersonDAORepository;
        }

        public override async Task<ICommandResult> Handle(UpdatePersonalPreferencesCommand request, CancellationToken cancellationToken)
        {
            var dao = await GetCRUDDAORepository().GetAsync(request.Id, new DataQuery());

            // An unknown id returns the empty repository result unchanged, with no save and no
            // error status set here.
            if (dao.Data.Count == 0)
            {
                return new CommandResult(dao);
            }

            // Only the first row is edited, and no other field of the person is touched.
            dao.Data[0].Language = request.Preferences.PreferedLanguage;

            await GetCRUDDAORepository().EditAsync(dao.Data[0]);
            await _context.CommitAsync();

            // The returned result carries the loaded person with its new language.
            return new CommandResult(dao);
        }
    }
}
