/*
 * Registers AutoMapper maps between command objects, DTOs and domain entities for domain
 * controllers, network scanning, credentials, data-source synchronization and data-file imports,
 * with each private method handling one area. Command types are mapped only toward entities, for
 * create and update requests, while most DTO-to-entity pairs use ReverseMap so one declaration
 * serves both reads and writes. The two directory maps build their results through the mapper
 * context, so a node's value and children are converted by the other registered maps. These
 * methods only add maps when they run, so they must run while the profile is being set up.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Pelbefen.Domain.Entities.Credentials;
using Pelbefen.Domain.Entities.DataFileImport;
using Pelbefen.Domain.Entities.DataSources;
using Pelbefen.Domain.Entities.Networking;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Shared.Domain.Discovery;
using Pelbefen.Web.DTO.CMDB.DataSource;
using Pelbefen.Web.DTO.CMDB.DataSource.Commands;
using Pelbefen.Web.DTO.CMDB.NetworkDiscovery;
using Pelbefen.Web.DTO.Core.DataFileImport;
using Pelbefen.Web.DTO.Core.DataFileImport.Commands;
using Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryNode;
using Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryObject;
using Pelbefen.Web.DTO.Settings.Credentials;
using Pelbefen.Web.DTO.Settings.Credentials.SNMP.Commands;
using Pelbefen.Web.DTO.Settings.Credentials.Windows;
using Pelbefen.Web.DTO.Settings.CredentialWindows.Commands;
using Pelbefen.Web.DTO.Settings.DomainController;
using Pelbefen.Web.DTO.Settings.DomainController.Commands;
using Pelbefen.Web.DTO.Settings.NetworkDefinition;
using Pelbefen.Web.DTO.Settings.NetworkDefinition.Commands;
using Pelbefen.Web.DTO.Settings.NetworkScanConfiguration;
using Pelbefen.Web.DTO.Settings.NetworkScanConfiguration.Commands;
using Pelbefen.Web.DTO.Settings.Credentials.Commands;

namespace Pelbefen.BusinessLogic.Helpers
{
    public partial class AutoMapProfile : Profile
    {
        /// <summary>
        /// Maps domain controllers to their read DTOs and maps the create, update and test commands
        /// onto the entity.
        /// </summary>
        private void MapDomainControllers()
        {
            CreateMap<DomainController, DomainControllerDto>();
            CreateMap<DomainController, DomainControllerWithPasswordDto>();

            // ForPath with Ignore leaves the entity's Password untouched, so a command mapped onto
            // an existing controller keeps its stored password, and a new one gets the default.
            CreateMap<CreateDomainControllerCommand, DomainController>()
                .ForPath(x => x.Password, y => y.Ignore());

            CreateMap<UpdateDomainControllerCommand, DomainController>()
                .ForPath(x => x.Password, y => y.Ignore());

            CreateMap<TestDomainControllerCommand, DomainController>()
                .ForPath(x => x.Password, y => y.Ignore());
        }
        private void MapNetworking()
        {
            CreateMap<CreateNetworkDefinitionCommand, NetworkDefinition>();
            CreateMap<UpdateNetworkDefinitionCommand, NetworkDefinition>();
            CreateMap<NetworkDefinition, NetworkDefinitionDto>();

            CreateMap<CreateNetworkScanConfigurationCommand, NetworkScanConfiguration>();
            CreateMap<UpdateNetworkScanConfigurationCommand, NetworkScanConfiguration>();
            // ReverseMap also registers the DTO-to-entity direction, so one line covers reading
            // and saving a scan configuration.
            CreateMap<NetworkScanConfiguration, NetworkScanConfigurationDto>().ReverseMap();
            CreateMap<NetworkToScan, NetworkToScanDto>().ReverseMap();

            CreateMap<NetworkHostDto, NetworkHost>().ReverseMap();
        }
        /// <summary>
        /// Credential commands map one way onto their entity types, with the base Credential also
        /// mapped out to its DTO.
        /// </summary>
        private void MapCredentials()
        {
            CreateMap<CreateCredentialCommand, Credential>();
            CreateMap<UpdateCredentialCommand, Credential>();

            CreateMap<CreateCredentialWindowsCommand, CredentialWindows>();
            CreateMap<UpdateCredentialWindowsCommand, CredentialWindows>();

            CreateMap<CreateCredentialSNMPCommand, CredentialSnmp>();
            CreateMap<UpdateCredentialSNMPCommand, CredentialSnmp>();

            CreateMap<Credential, CredentialDto>();
        }
        
        private void MapDataSources()
        {
            CreateMap<DomainController, CreateDomainControllerCommand>().ReverseMap();
            CreateMap<DomainController, UpdateDomainControllerCommand>().ReverseMap();

            // Children go through context.Mapper as a List of DirectoryNodeDto, which resolves
            // back to this same map for each child, so the whole tree is converted depth first,
            // and each Value goes through the IDomainObject map below.
            CreateMap<IDirectoryNode, DirectoryNodeDto>()
                .ConstructUsing((node, context) => new DirectoryNodeDto
                {
                    DistinguishedName = node.DistinguishedName,
                    Value = context.Mapper.Map<DomainObjectDto>(node.Value),
                    ParentId = node.ParentId,
                    Childs = context.Mapper.Map<List<DirectoryNodeDto>>(node.Childs)
                });

            // A null Properties stays null instead of becoming an empty dictionary, and each value
            // is wrapped by DomainAttributeValue.Create; ToDictionary throws if two entries share
            // a key.
            CreateMap<IDomainObject, DomainObjectDto>()
                .ConstructUsing((obj, _) => new DomainObjectDto
                {
                    Ancestor = obj.Ancestor,
                    DistinguishedName = obj.DistinguishedName,
                    Name = obj.Name,
                    Properties = obj.Properties?.ToDictionary(x => x.Key, x => Pelbefen.Shared.Domain.Discovery.DomainAttributeValue.Create(x.Value))
                });

            // Synchronization commands map only toward the entity; the DTO map below handles both
            // directions.
            CreateMap<CreateDataSourceSynchronizationConfigCommand, DataSourceSynchronizationConfig>();
            CreateMap<UpdateDataSourceSynchronizationConfigCommand, DataSourceSynchronizationConfig>();

            CreateMap<DataSourceSynchronizationConfigDto, DataSourceSynchronizationConfig>().ReverseMap();
            CreateMap<DataSourcesDto, DataSources>().ReverseMap();

            CreateMap<DataSourceDefinitionDto, DataSourceDefinition>().ReverseMap();
            CreateMap<DataSourceObjectsIdentificationDto, DataSourceObjectsIdentification>().ReverseMap();

            CreateMap<DataSourceAttributePairDto, DataSourceAttributePair>().ReverseMap();
            CreateMap<DataSourceAttributeRelationCIPairDto, DataSourceAttributeRelationCIPair>().ReverseMap();

            CreateMap<DataSourceAttributeDto, DataSourceAttribute>().ReverseMap();
        }
        /// <summary>
        /// File-import commands map one way onto the entity, while its DTO, options and result
        /// types map both ways.
        /// </summary>
        private void MapDataFileImport()
        {
            CreateMap<CreateDataFileImportCommand, DataFileImport>();
            CreateMap<UpdateDataFileImportCommand, DataFileImport>();

            CreateMap<DataFileImportDto, DataFileImport>().ReverseMap();
            CreateMap<DataFileImportOptionsDto, DataFileImportOptions>().ReverseMap();
            CreateMap<DataFileImportResultDto, DataFileImportResult>().ReverseMap();
        }
        /// <summary>
        /// Windows credential commands map onto CredentialWindows, and the entity maps out to its
        /// DTO for reads.
        /// </summary>
        private void MapCredentialsDefinitions()
        {
            CreateMap<CreateCredentialWindowsCommand, CredentialWindows>();
            CreateMap<UpdateCredentialWindowsCommand, CredentialWindows>();

            CreateMap<CredentialWindows, CredentialWindowsDto>();
        }
    }
}
