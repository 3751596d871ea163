/*
 * Synchronizes network hosts by first running the base synchronization and then looking up the
 * network definitions for the configured sources. It collects each network's hosts of the
 * configured object type by the network's Ipv4Address1 and passes every host to the base
 * ProcessSourceObject. It commits once at the end.
 */
using Microsoft.Extensions.Logging;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.Networking;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.Services
{
    public class NetworkDataSynchronizationService : BaseDataSynchronizationService
    {
        public NetworkDataSynchronizationService(
            DAOContext context,
            DataSourceSynchronizationConfig config,
            ILogger logger)
            : base(context, config, logger, MHModule.CMDB, BusinessObjectType.Network)
        {
        }

        public override async Task Synchronize()
        {
            await base.Synchronize();

            // x.Id.Value throws if a configured source has no Id, which stops the run before any
            // host is loaded.
            var sources = config.Sources.SourceList.Select(x => x.Id.Value).ToList();
            var networks = (await context.NetworkDefinitionRepository.GetAsync(sources, new DataQuery())).Data;

            var sourceObjects = new List<NetworkHost>();
            foreach (var network in networks)
            {
                // Hosts from all networks are gathered into one list first, so a host returned for
                // two networks is added twice.
                sourceObjects.AddRange((await context.NetworkHosts.GetAllForNetworkAddressAsync(network.Ipv4Address1, config.SourceObjectType, new DataQuery())).Data);
            }

            foreach (var sourceObject in sourceObjects)
            {
                await ProcessSourceObject(sourceObject);
            }

            // A single commit covers every host processed in the loop above.
            await context.CommitAsync();
        }

        protected override string SourceReferenceKeyName { get => "NetworkHostId"; }

        protected override List<AttributeDefinition> GetSourceAttributes()
        {
            // Fixed list of four source attributes with constant Ids, so each call returns the
            // same definitions.
            return new List<AttributeDefinition>()
            {
                new()
                {
                    Id = new Guid("c65c8970-7723-4d16-bebe-6168684ad477"),
                    Name = "DNSName"
                },
                new()
                {
                    Id = new Guid("f35d4773-fe52-4abe-9f07-489ca70d1a63"),
                    Name = "SNMPName"
                },
                new()
                {
                    Id = new Guid("3882f55e-9fad-464a-8f07-482112664c67"),
                    Name = "IPv4Address"
                },
                new()
                {
                    Id = new Guid("9ca17066-a0a2-40c3-8338-fb7f835e62bc"),
                    Name = "MacAddress"
                },
            };
        }
    }
}
