/*
 * Finds a person's identifier by login after checking that a login was given. A null or empty
 * login returns UnprocessableEntity with a localized message. Otherwise the repository result is
 * returned with OK status as a one-element list, whose element may be null.
 */
using Pelbefen.BusinessLogic.Common.Commands;
using MediatR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Person.Queries;

namespace Pelbefen.BusinessLogic.Core.Person.QueryHandlers
{
    public class GetFirstPersonIdByLoginQueryHandler : IRequestHandler<GetFirstPersonIdByLoginQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly IStringLocalizer<SharedResource> localizer;

        public GetFirstPersonIdByLoginQueryHandler(DAOContext context, IServiceProvider serviceProvider)
        {
            this.context = context;

            // GetService returns null when no IStringLocalizer<SharedResource> is registered, and
            // the localizer is read only on the empty-login path.
            localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
        }

        public async Task<ICommandResult> Handle(GetFirstPersonIdByLoginQuery request, CancellationToken cancellationToken)
        {
            // A login made only of whitespace passes this check and reaches the repository.
            if (string.IsNullOrEmpty(request.Login))
            {
                return new CommandResult(ResultStatus.UnprocessableEntity, localizer["No user login provided!"].Value);
            }
            var result = await context.PersonDAORepository.GetPersonIdByLogin(request.Login);

            return new CommandResult
            {
                Data = new List<Guid?> { result },
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
