/*
 * Finds a person's identifier by e-mail address after checking that one was given. A null or empty
 * address returns UnprocessableEntity with a localized message. Otherwise the repository result is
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
    public class GetFirstPersonIdByMailQueryHandler : IRequestHandler<GetFirstPersonIdByMailQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly IStringLocalizer<SharedResource> localizer;

        public GetFirstPersonIdByMailQueryHandler(DAOContext context, IServiceProvider serviceProvider)
        {
            this.context = context;

            // GetService returns null when no IStringLocalizer<SharedResource> is registered, and
            // the localizer is read only on the empty-mail path.
            localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
        }

        public async Task<ICommandResult> Handle(GetFirstPersonIdByMailQuery request, CancellationToken cancellationToken)
        {
            // An address made only of whitespace passes this check and reaches the repository.
            if (string.IsNullOrEmpty(request.Mail))
            {
                return new CommandResult(ResultStatus.UnprocessableEntity, localizer["User email not provided!"].Value);
            }
            var result = await context.PersonDAORepository.GetPersonIdByMail(request.Mail);

            return new CommandResult
            {
                Data = new List<Guid?> { result },
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
