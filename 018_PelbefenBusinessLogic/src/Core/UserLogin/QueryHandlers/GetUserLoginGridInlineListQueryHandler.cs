/*
 * Returns user logins shaped for a grid by passing the whole query to
 * UserLoginRepository.GetAllForGrid and wrapping what it returns in a CommandResult.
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
    using Pelbefen.Web.DTO.Core.UserIdentity;
    using Microsoft.Extensions.DependencyInjection;
    using Pelbefen.BusinessLogic.Core.Services;

    public class GetUserLoginGridInlineListQueryHandler : IRequestHandler<GetUserLoginGridInlineListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        private readonly UserConditionalGroupService conditionalService;

        public GetUserLoginGridInlineListQueryHandler(DAOContext context, UserConditionalGroupService conditionalService)
        {
            this.context = context;
            this.conditionalService = conditionalService;
        }

        /// <summary>
        /// The request goes to the repository unchanged, so any filtering, sorting or paging it
        /// carries is left to GetAllForGrid.
        /// </summary>
        public async Task<ICommandResult> Handle(GetUserLoginGridInlineListQuery request, CancellationToken cancellationToken)
        {
            return new CommandResult(await this.context.UserLoginRepository.GetAllForGrid(request));
        }
    }
}
