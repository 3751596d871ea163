/*
 * Sets up AutoMapper conversions between the EF persistence models, named with an EF suffix, and
 * the domain entities. The constructor runs one registration method per functional area, and each
 * method adds its maps to this profile. Most pairs use ReverseMap to get both directions from one
 * declaration. Where the domain-to-EF direction must skip navigation members or change a value,
 * the pair is instead written as two one-way maps.
 */
using System;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Automation;
using Pelbefen.Domain.Entities.AssetManagement;
using System.Text.Json;
using AutoMapper;
using Kendo.Mvc;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.ConfigurationItems;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.HelpDesk;
using AutoMapper;
using LinqKit;
using Pelbefen.Utilities;

namespace Pelbefen.DataAccess.Core.Helpers;

public partial class AutoMapProfile : Profile
{
    #region Constructors

    public AutoMapProfile()
    {
        MapCMDBObjects();
        MapProductObjects();
        MapCoreObjects();
        MapAccountObjects();
        MapSettingsObjects();
        MapReportsObjects();
        MapAgentsInventoryObjects();
        MapServiceDeskObjects();
        MapWorkflowObjects();
        MapProtocolObjects();
        MapTaskObjects();
        MapWarehouseObjects();
        MapAutomationObjects();
        MapPhysicalInventoryObjects();
        MapLicenseObjects();
        MapAIObjects();
        MapVMObjects();
        MapJiraObjects();
    }

    #endregion

    #region Methods

    private void MapServiceDeskObjects()
    {
        CreateMap<PersonAbsenceTypeEF, Pelbefen.Domain.Entities.PersonAbsences.PersonAbsenceType>()
            .ReverseMap();

        CreateMap<PersonAbsenceEF, Pelbefen.Domain.Entities.PersonAbsences.PersonAbsence>()
            .ReverseMap();

        CreateMap<PersonDutyEF, Domain.Entities.PersonDuties.PersonDuty>()
            .ReverseMap();

        // The EF-to-domain direction copies members matched by name, including any loaded related
        // objects.
        CreateMap<IssueWorkLogEF, Domain.Entities.HelpDesk.IssueWorkLog>();

        // The navigation members are ignored here, so mapping a domain work log onto a new EF
        // object leaves Person, WorklogType and Issue unset rather than creating related EF
        // instances from domain data.
        CreateMap<Domain.Entities.HelpDesk.IssueWorkLog, IssueWorkLogEF>()
            .ForMember(x => x.Person, y => y.Ignore())
            .ForMember(x => x.WorklogType, y => y.Ignore())
            .ForMember(x => x.Issue, y => y.Ignore());

        CreateMap<WorklogTypeEF, WorkLogType>();
        // Name, FullPathName and the Parent/InverseParent tree links are never filled from the
        // domain type, so on a new EF object they keep their defaults.
        CreateMap<WorkLogType, WorklogTypeEF>()
            .ForMember(x => x.Name, y => y.Ignore())
            .ForMember(x => x.FullPathName, y => y.Ignore())
            .ForMember(x => x.Parent, y => y.Ignore())
            .ForMember(x => x.InverseParent, y => y.Ignore());

        // Announcement
        CreateMap<AnnouncementEF, Domain.Entities.Announcement.AnnouncementDO>()
            .ReverseMap();

        CreateMap<AnnouncementUserConditionalGroupEF, Domain.Entities.Announcement.AnnouncementUserConditionalGroupDO>()
            .ReverseMap();

        CreateMap<AnnouncementUserGroupEF, Domain.Entities.Announcement.AnnouncementUserGroupDO>()
            .ReverseMap();

        CreateMap<AnnouncementOrganizationalStructureEF, Domain.Entities.Announcement.AnnouncementOrganizationalStructureDO>()
           .ReverseMap();

        CreateMap<AnnouncementUserConfirmationEF, Domain.Entities.Announcement.AnnouncementUserConfirmationDO>()
           .ReverseMap();
    }

    private void MapCMDBObjects()
    {
        MapConfigurationItem();
        MapAsset();
        // The domain Children collection is filled from the EF InverseParent collection, which
        // holds the child types of the tree. ReverseMap adds the opposite direction from the same
        // declaration.
        CreateMap<AssetCITypeEF, AssetCIType>()
            .ForMember(x => x.Children, y => y.MapFrom(x => x.InverseParent))
            .ReverseMap();

        MapCMDBConfigurationItemRelation();

        CreateMap<ConfigurationItemRelationTypeEF, CIRelationType>()
            .ReverseMap();

        MapCMDBConfigurationItemRelationPermit();

        // In the EF model DataSource is a JSON string, and here it is parsed into a DataSource
        // object. The reverse map below serializes with the same default options, so property
        // names survive a round trip.
        CreateMap<AttributeDefinitionEF, AttributeDefinition>()
            .ForMember(x => x.DataSource, opt => opt.MapFrom(x => JsonSerializer.Deserialize<DataSource>(x.DataSource, default(JsonSerializerOptions))));

        // Names are trimmed on the way to storage, so " Disk size " is saved as "Disk size". The
        // EF-to-domain map above does not trim.
        CreateMap<AttributeDefinition, AttributeDefinitionEF>()
            .ForMember(x => x.DataSource, y => y.MapFrom(x => JsonSerializer.Serialize(x.DataSource, default(JsonSerializerOptions)).ToString()))
            .ForMember(x => x.Name, y => y
                .MapFrom(x => x.Name.Trim()));

        MapCMDBConfigurationItemTypeAttribute();
        MapCMDBConfigurationItemAttributeValue();
        MapCMDBConfigurationItemRelationTypeAttribute();
        MapCMDBConfigurationItemRelationAttributeValue();

        CreateMap<AssetStateEF, Domain.Entities.CMDB.AssetState.AssetState>()
            .ReverseMap();

        // History rows built from domain objects skip the configuration item, attribute definition
        // and user navigation members, so these related EF objects are not built from domain data.
        CreateMap<Domain.Entities.CMDB.ConfigurationItems.ConfigurationItemHistory, ConfigurationItemHistoryEF>()
            .ForMember(x => x.ConfigurationItem, y => y.Ignore())
            .ForMember(x => x.AttributeDefinition, y => y.Ignore())
            .ForMember(x => x.CreatedBy, y => y.Ignore())
            .ForMember(x => x.RemovedBy, y => y.Ignore())
            .ForMember(x => x.ModifiedBy, y => y.Ignore());

        CreateMap<ConfigurationItemHistoryEF, Domain.Entities.CMDB.ConfigurationItems.ConfigurationItemHistory>();
    }

    private void MapCMDBConfigurationItemTypeAttribute()
    {
        // Each MapFrom here names a source member with the same name as its target.
        CreateMap<AssetCITypeFormAttributeEF, AssetCITypeFormAttribute>()
            .ForMember(x => x.AssetCIType, y => y.MapFrom(x => x.AssetCIType))
            .ForMember(x => x.AttributeId, y => y.MapFrom(x => x.AttributeId))
            .ForMember(x => x.Attribute, y => y.MapFrom(x => x.Attribute));

        // When mapping to EF, the AssetCIType and Attribute navigations are ignored and only
        // AttributeId is copied from the domain object.
        CreateMap<AssetCITypeFormAttribute, AssetCITypeFormAttributeEF>()
            .ForMember(x => x.AssetCIType, y => y.Ignore())
            .ForMember(x => x.Attribute, y => y.Ignore());
    }
    #endregion
}
