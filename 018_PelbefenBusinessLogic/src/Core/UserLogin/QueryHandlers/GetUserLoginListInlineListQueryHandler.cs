/*
 * Returns user logins shaped as a list by passing the whole query to
 * UserLoginRepository.GetAllForList and wrapping the result in a CommandResult.
 */
namespace Pelbefen.BusinessLogic.Core.UserLogin.QueryHandlers
{
    using MediatR;
    using AutoMapper;
    using System.Threading;
    using System.Threading.Tasks;
    using Pelbefen.Web.DTO.Common.Commands;

    using Pelbefen.Web.DTO.Core.UserLogin.Queries;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.BusinessLogic.Common.Commands;
    using Pelbefen.DataAccess.Core.Repositories.Common;

    public class GetUserLoginListInlineListQueryHandler : IRequestHandler<GetUserLoginListInlineListQuery, ICommandResult>
    {
        private readonly DAOContext context;

        public GetUserLoginListInlineListQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// Nothing is checked or mapped here. Whatever GetAllForList returns, empty or not, is
        /// wrapped as it is.
        /// </summary>
        public async Task<ICommandResult> Handle(GetUserLoginListInlineListQuery request, CancellationToken cancellationToken)
        {
            return new CommandResult(await this.context.UserLoginRepository.GetAllForList(request));
        }
    }
}
