/*
 * Copies grid settings and view filters from one UI view definition onto several others. Handle
 * loads the source and all destinations with their UIConfigurations and UIViewDataFilters
 * included, and returns NotFound if the source is missing. For each destination it can replace the
 * configurations (ImportGridSettings) and the filters (ImportViewSettings) with fresh copies of
 * the source's key/value rows. A commit runs after each destination.
 */
using AutoMapper;
using DocumentFormat.OpenXml.EMMA;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.UIViewDefinition.Queries;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Settings.UIViewDefinition.CommandHandlers
{
    using Pelbefen.Domain.Entities.UserConfiguration;
    public class ImportUIViewDefinitionCommandHandler : IRequestHandler<Web.DTO.Settings.UIViewDefinition.Commands.ImportUIViewDefinitionCommand, ICommandResult>
    {
        /// <summary>
        /// This is the only dependency kept. The mapper argument is accepted but not stored.
        /// </summary>
        private readonly DAOContext context;
        public ImportUIViewDefinitionCommandHandler(DAOContext context, IMapper mapper)
        {
            this.context = context;
        }
        public async Task<ICommandResult> Handle(Web.DTO.Settings.UIViewDefinition.Commands.ImportUIViewDefinitionCommand request, CancellationToken cancellationToken)
        {
            // Both collections must be included, because the loops below read them on the source
            // and on every destination.
            DataQuery query = new DataQuery()
                .AddWith(nameof(Domain.Entities.UserConfiguration.UIViewDefinition.UIConfigurations))
                .AddWith(nameof(Domain.Entities.UserConfiguration.UIViewDefinition.UIViewDataFilters));
            //get source
            var source = await context.UIViewDefinition.GetAsync(request.SourceUIViewDefinitionId, query);
            // A missing source ends the command before any destination is loaded or touched.
            if (!source.Data.Any())
            {
                return new CommandResult(ResultStatus.NotFound);
            }

            // Ids that match no view are simply absent here. An empty list leads straight to OK
            // with nothing changed.
            var destinations = (await context.UIViewDefinition.GetAsync(request.DestinationUIViewDefinitionIds, query)).Data;

            foreach (var destination in destinations)
            {
                if (request.ImportGridSettings)
                {
                    //delete all configurations
                    foreach (var dest in destination.UIConfigurations)
                    {
                        // Existing rows are removed through the UserUIConfiguration repository,
                        // even though they were loaded as the destination's UIConfigurations.
                        await context.UserUIConfiguration.RemoveAsync(dest.Id);
                    }

                    //assign values to new destination
                    foreach (var src in source.Data[0].UIConfigurations)
                    {
                        // Each copy gets a new id, the source's Key, Value and DralaDexId, and the
                        // destination's id. For example, a source with 3 configurations replaces a
                        // destination's 5, leaving 3.
                        var newConfig = new UIConfiguration
                        {
                            Id = Guid.NewGuid(),
                            Key = src.Key,
                            DralaDexId = src.DralaDexId,
                            UIViewDefinitionId = destination.Id,
                            Value = src.Value
                        };
                        await context.UserUIConfiguration.AddAsync(newConfig);
                    }
                }

                // This flag is independent of ImportGridSettings. If both flags are false, each
                // destination is committed with no changes.
                if (request.ImportViewSettings)
                {
                    //delete all filters
                    foreach (var destFilter in destination.UIViewDataFilters)
                    {
                        await context.UIViewDataFilter.RemoveAsync(destFilter.Id);
                    }

                    //assign values to new destination
                    foreach (var srcFilter in source.Data[0].UIViewDataFilters)
                    {
                        // Filters are copied the same way as configurations: a new id, the
                        // source's key, value and DralaDexId, and the destination's id.
                        var newConfig = new UIViewDataFilter
                        {
                            Id = Guid.NewGuid(),
                            Key = srcFilter.Key,
                            DralaDexId = srcFilter.DralaDexId,
                            UIViewDefinitionId = destination.Id,
                            Value = srcFilter.Value,
                        };
                        await context.UIViewDataFilter.AddAsync(newConfig);
                    }
                }

                // Committing inside the loop saves each destination's removals and additions
                // before the next destination is processed.
                await context.CommitAsync();
            }
            // OK is returned however many destinations were found, including none.
            return new CommandResult(ResultStatus.OK);

        }
    }
}
