/*
 * Reports on and toggles the scheduled work behind the application's hosted services. Both actions
 * pick HostedService instances out of the injected IHostedService collection. They reach the work
 * schedule repository through a system-level DAO context from the factory, not the request context
 * passed to the base. RunCommand flips one service's schedule between closed and open inside a
 * transaction and returns its new state, and GetAll lists every work schedule with the matching
 * service name. Schedules and services are matched through WorkerType.
 */
namespace Pelbefen.Web.API.Controllers.Settings
{
    using AutoMapper;
    using MediatR;
    using Microsoft.AspNetCore.Authorization;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.Extensions.Hosting;
    using Pelbefen.BusinessLogic.Common.Commands;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.Domain.Entities.WorkSchedules;
    using Pelbefen.Shared.WorkSchedules;
    using Pelbefen.Utilities;
    using Pelbefen.Web.API.Controllers.Common;
    using Pelbefen.Web.API.Services;
    using Pelbefen.Web.DTO.Settings.HostedServices;
    using Pelbefen.Web.DTO.Settings.HostedServices.Commands;
    using Pelbefen.Web.DTO.Settings.HostedServices.Queries;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    /// <summary>
    /// API controller for managing hosted services.
    /// </summary>
    /// <param name="context">The DAO context.</param>
    /// <param name="contextFactory">The DAO context factory.</param>
    /// <param name="mediator">The mediator service for handling requests.</param>
    /// <param name="mapper">The estate mapper service.</param>
    /// <param name="services">The registered services.</param>
    [Route("api/settings/HostedServices")]
    [ApiController]
    [Authorize]
    public class HostedServicesController(
        DAOContext context,
        DAOContextFactory contextFactory,
        IMediator mediator,
        IMapper mapper,
        IEnumerable<IHostedService> services) : BaseController(context, mediator)
    {
        /// <summary>
        /// Used in place of the injected request context whenever the work schedule table is read
        /// or written.
        /// </summary>
        private readonly DAOContextFactory contextFactory = contextFactory;
        /// <summary>
        /// All registered hosted services. Only those of type HostedService carry the Name and
        /// WorkerType used for matching here.
        /// </summary>
        private readonly IEnumerable<IHostedService> services = services;

        /// <summary>
        /// Executes a command on the hosted service.
        /// </summary>
        /// <param name="command">The query.</param>
        /// <returns>The state of the hosted service.</returns>
        [HttpPost("RunCommand")]
        public virtual async Task<IActionResult> RunCommand([FromBody] HostedServiceCommand command)
        {
            // The system context is disposed when the action returns, after the transaction below
            // has finished.
            using var systemContext = this.contextFactory.CreateContextForSystem();

            // Load the target service
            var hostedServices = services.OfType<HostedService>().ToList();

            // Services are looked up by display name, so the command's ServiceName must equal Name
            // exactly, case included.
            HostedService? service = hostedServices.FirstOrDefault(x => x.Name == command.ServiceName);

            // Update the DB
            WorkScheduleStatus workStatus = WorkScheduleStatus.Cancelled;
            // These locals are assigned inside the transaction lambda and read after it to build
            // the response.
            string? workErrors = string.Empty;
            await systemContext.ExecuteInTransaction(async () =>
            {
                // The schedule for the service's worker type is loaded inside the transaction, so
                // the toggle and the save happen together.
                WorkSchedule workSchedule = await systemContext.WorkScheduleRepository.GetForUpdate(service.WorkerType);

                // Each call inverts Closed: two calls in a row return the schedule to its starting
                // state.
                workSchedule.Closed = !workSchedule.Closed;
                // This is computed before SetStatus below. If Closed becomes true the value is
                // Cancelled; if it becomes false the value is the status held before
                // SetStatus(Planned) runs.
                workStatus = workSchedule.Closed ? WorkScheduleStatus.Cancelled : workSchedule.Status;

                if (workSchedule.Closed)
                {
                    workSchedule.SetStatus(WorkScheduleStatus.Cancelled);
                }
                else if (!workSchedule.Closed)
                {
                    workSchedule.SetStatus(WorkScheduleStatus.Planned);
                }

                // Read after SetStatus, so any change that call makes to the message is included.
                workErrors = workSchedule.StatusMessage;

                // Saving and committing inside the lambda keeps the edit within the transaction
                // opened by ExecuteInTransaction.
                await systemContext.WorkScheduleRepository.EditAsync(workSchedule);
                await systemContext.CommitAsync();
            });

            // Response
            CommandResult result = new CommandResult
            {
                Data = new[]
                    {
                        new HostedServiceDto
                        {
                            // The response always holds exactly one item with status OK, and State
                            // is derived from workStatus through ToHostedServiceState.
                            Name = service.Name,
                            State = workStatus.ToHostedServiceState(),
                            LastError = workErrors,
                        },
                    },
                CommandStatus = ResultStatus.OK,
            };

            return this.GetResult(result);
        }

        /// <summary>
        /// Gets all Hosted Services.
        /// </summary>
        /// <param name="command">The query.</param>
        /// <returns>All Hosted Services.</returns>
        [HttpGet]
        public virtual async Task<IActionResult> GetAll([FromQuery] GetHostedServicesListQuery command)
        {
            // A fresh system context is opened for each request and disposed on return.
            using var systemContext = this.contextFactory.CreateContextForSystem();

            // Run-able Services
            var hostedServices = services.OfType<HostedService>().Where(x => x.Name != "Database Initializer").ToList();

            // Scheduled Jobs
            var jobs = await systemContext.WorkScheduleRepository.GetAll();

            // One DTO is built per work schedule, not per service. A schedule with no matching
            // service, such as the one whose service was excluded above by name, gets a null Name.
            var list = jobs.ConvertAll(x => new HostedServiceDto
            {
                Name = hostedServices.FirstOrDefault(y => y.WorkerType == x.WorkerType)?.Name,
                State = x.Status.ToHostedServiceState(),
                LastError = x.StatusMessage,
            });

            // Returned with Json rather than GetResult, so the bare list is serialized as the
            // body.
            return this.Json(list);
        }
    }
}
