using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.Common.Handlers
{
    /// <summary>
    /// Base for updates: loads one record, copies the command onto it with AutoMapper, saves and
    /// commits.
    /// </summary>
    public abstract class UpdateCommandHandler<TCommand, TDAO> :
        MediatR.IRequestHandler<TCommand, ICommandResult>
        where TCommand : UpdateCommand
        where TDAO : BaseModel
    {
        /// <summary>
        /// Gets the DAO context instance used for data access operations.
        /// </summary>
        protected readonly DAOContext _context;

        /// <summary>
        /// Gets the AutoMapper instance used for object-to-object mapping operations.
        /// This mapper is configured with mapping profiles that define how different object types should be converted between each other.
        /// </summary>
        protected readonly IMapper mapper;

        /// <summary>
        /// Set only by the three-argument constructor; it is null when the two-argument constructor
        /// is used.
        /// </summary>
        protected readonly IServiceProvider iss;

        protected UpdateCommandHandler(DAOContext context, IMapper mapper)
        {
            _context = context;
            this.mapper = mapper;
        }

        protected UpdateCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider)
        {
            _context = context;
            this.mapper = mapper;
            this.iss = serviceProvider;
        }

        /// <summary>
        /// Override this property to specify additional navigation properties to load.
        /// </summary>
        protected virtual IEnumerable<string> AdditionalIncludes => new string[0];

        /// <summary>
        /// Handles the update command by processing the provided <see cref="TCommand"/> and returning the result.
        /// </summary>
        /// <remarks>This method retrieves an entity from the repository, applies changes based on the
        /// provided command, and persists the updated entity to the data store.  If the entity with the specified
        /// identifier does not exist, the operation's result will reflect  the lack of data.</remarks>
        /// <param name="request">The command containing the details of the update operation, including the ID of the entity to update.</param>
        /// <param name="cancellationToken">A token used to propagate notifications that the operation should be canceled.</param>
        /// <returns>A task that represents the asynchronous operation. The task result contains an <see cref="ICommandResult"/>
        /// indicating the outcome of the update operation.</returns>
        public virtual async Task<ICommandResult> Handle(TCommand request, CancellationToken cancellationToken)
        {
            // Only the navigation properties listed in AdditionalIncludes are loaded, so a mapping
            // that touches any other navigation finds it unloaded.
            var query = new DataQuery
            {
                With = AdditionalIncludes.ToList()
            };

            var dao = await GetCRUDDAORepository().GetAsync(request.Id, query);

            // A missing record is returned with the repository's own status and no data; nothing
            // is edited or committed.
            if (dao.Data.Count == 0)
            {
                var failedResult = new CommandResult(dao);

                return failedResult;
            }

            // Mapping onto the tracked instance, not into a new object, keeps fields the command
            // does not carry at their stored values.
            mapper.Map(request, dao.Data[0]);

            await GetCRUDDAORepository().EditAsync(dao.Data[0]);

            // Nothing is saved until this commit; EditAsync alone only stages the change.
            await _context.CommitAsync();

            // Data holds the updated stored model, not a transfer object.
            return new CommandResult(dao);
        }

        /// <summary>
        /// Gets the CRUD DAO repository instance for the entity type.
        /// </summary>
        /// <returns>The CRUD DAO repository instance for <typeparamref name="TDAO"/>.</returns>
        protected abstract ICRUDDAORepository<TDAO> GetCRUDDAORepository();
    }
}
