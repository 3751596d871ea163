using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using System;


namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Adds the built-in item types for the tenant in a single commit, without checking for types
    /// that already exist.
    /// </summary>
    public class CITypeDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            // Workstation, mobile device and printer use AwailableForAssetCI 2, monitor uses 0,
            // and the other types use 1.
            var workstationCIType = new AssetCIType {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemTypeCode = SystemAssetCITypeCode.Workstation,
                Name = Translation.Create(
                    textKey: "AssetCIType_Workstation_Name",
                    english: "Workstation",
                    polish: "Stacja robocza",
                    german: "Computerarbeitsplatz",
                    spanish: "Estación de trabajo"),
                FullPathName = Translation.Create(
                    textKey: "AssetCIType_Workstation_FullPathName",
                    english: "Workstation",
                    polish: "Stacja robocza",
                    german: "Computerarbeitsplatz",
                    spanish: "Estación de trabajo"),
                Icon = "fad fa-laptop",
                ParentId = default,
                UserDefined = false,
                AwailableForAssetCI = 2
            };
            // AddAsync only queues the new type, and nothing is stored until the commit at the
            // end.
            await context.AssetCITypesRepository.AddAsync(workstationCIType);

            var mobileDeviceCIType = new AssetCIType
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemTypeCode = SystemAssetCITypeCode.MobileDevice,
                Name = Translation.Create(
                    textKey: "AssetCIType_MobileDevice_Name",
                    english: "Mobile device",
                    polish: "Urządzenie mobilne",
                    german: "Mobilgerät",
                    spanish: "Dispositivo móvil"),
                FullPathName = Translation.Create(
                    textKey: "AssetCIType_MobileDevice_FullPathName",
                    english: "Mobile device",
                    polish: "Urządzenie mobilne",
                    german: "Mobilgerät",
                    spanish: "Dispositivo móvil"),
                Icon = "fad fa-mobile",
                ParentId = default,
                UserDefined = false,
                AwailableForAssetCI = 2
            };
            await context.AssetCITypesRepository.AddAsync(mobileDeviceCIType);

            var printerCIType = new AssetCIType
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemTypeCode = SystemAssetCITypeCode.Printer,
                Name = Translation.Create(
                    textKey: "AssetCIType_Printer_Name",
                    english: "Printer",
                    polish: "Drukarka",
                    german: "Drucker",
                    spanish: "Impresora"),
                FullPathName = Translation.Create(
                    textKey: "AssetCIType_Printer_FullPathName",
                    english: "Printer",
                    polish: "Drukarka",
                    german: "Drucker",
                    spanish: "Impresora"),
                Icon = "fad fa-print",
                ParentId = default,
                UserDefined = false,
                AwailableForAssetCI = 2
            };
            await context.AssetCITypesRepository.AddAsync(printerCIType);

            var monitorCIType = new AssetCIType
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemTypeCode = SystemAssetCITypeCode.Monitor,
                Name = Translation.Create(
                    textKey: "AssetCIType_Monitor_Name",
                    english: "Monitor",
                    polish: "Monitor",
                    german: "Monitor",
                    spanish: "Monitor"),
                FullPathName = Translation.Create(
                    textKey: "AssetCIType_Monitor_FullPathName",
                    english: "Monitor",
                    polish: "Monitor",
                    german: "Monitor",
                    spanish: "Monitor"),
                Icon = "fad fa-desktop",
                ParentId = default,
                UserDefined = false,
                AwailableForAssetCI = 0
            };
            await context.AssetCITypesRepository.AddAsync(monitorCIType);

            // CIRelationTypeUsesIsUsedByDataSeeder builds the same type when it is missing and
            // looks it up by ITSystem, so the two definitions must be kept the same.
            var systemITCIType = new AssetCIType 
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemTypeCode = SystemAssetCITypeCode.ITSystem,
                Name = Translation.Create(
                    textKey: "AssetCIType_ITSystem_Name",
                    english: "IT system",
                    polish: "System informatyczny",
                    german: "IT System",
                    spanish: "Sistema de TI"),
                FullPathName = Translation.Create(
                    textKey: "AssetCIType_Workstation_FullPathName",
                    english: "IT system",
                    polish: "System informatyczny",
                    german: "IT System",
                    spanish: "Sistema de TI"),
                Icon = "fad fa-keyboard",
                ParentId = default,
                UserDefined = false,
                AwailableForAssetCI = 1
            };
            await context.AssetCITypesRepository.AddAsync(systemITCIType);

            // CIRelationTypeUsesIsUsedByDataSeeder builds this same definition when no DataSet
            // type is found.
            var dataSetCIType = new AssetCIType {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemTypeCode = SystemAssetCITypeCode.DataSet,
                Name = Translation.Create(
                    textKey: "AssetCIType_ITSystem_Name",
                    english: "Data set",
                    polish: "Zbiór danych",
                    german: "Datensatz",
                    spanish: "Conjunto de datos"),
                FullPathName = Translation.Create(
                    textKey: "AssetCIType_Workstation_FullPathName",
                    english: "Data set",
                    polish: "Zbiór danych",
                    german: "Datensatz",
                    spanish: "Conjunto de datos"),
                Icon = "fad fa-database",
                ParentId = default,
                UserDefined = false,
                AwailableForAssetCI = 1
            };
            await context.AssetCITypesRepository.AddAsync(dataSetCIType);

            var personCIType = new AssetCIType 
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemTypeCode = SystemAssetCITypeCode.Person,
                Name = Translation.Create(
                    textKey: "AssetCIType_Person_Name",
                    english: "Person",
                    polish: "Osoba",
                    german: "Person",
                    spanish: "Persona"),
                FullPathName = Translation.Create(
                    textKey: "AssetCIType_Person_FullPathName",
                    english: "Person",
                    polish: "Osoba",
                    german: "Person",
                    spanish: "Persona"),
                Icon = "fad fa-user-alt",
                ParentId = default,
                UserDefined = false,
                AwailableForAssetCI = 1
            };
            await context.AssetCITypesRepository.AddAsync(personCIType);

            var documentCIType = new AssetCIType {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemTypeCode = SystemAssetCITypeCode.Document,
                Name = Translation.Create(
                    textKey: "AssetCIType_Document_Name",
                    english: "Document",
                    polish: "Dokument",
                    german: "Dokument",
                    spanish: "Documento"),
                FullPathName = Translation.Create(
                    textKey: "AssetCIType_Document_FullPathName",
                    english: "Document",
                    polish: "Dokument",
                    german: "Dokument",
                    spanish: "Documento"),
                Icon = "fad fa-file-alt",
                ParentId = default,
                UserDefined = false,
                AwailableForAssetCI = 1
            };
            await context.AssetCITypesRepository.AddAsync(documentCIType);


            // CIRelationTypeUsesIsUsedByDataSeeder builds this same definition when no
            // Organization type is found.
            var organizationCIType = new AssetCIType {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemTypeCode = SystemAssetCITypeCode.Organization,
                Name = Translation.Create(
                    textKey: "AssetCIType_Organization_Name",
                    english: "Organization",
                    polish: "Organizacja",
                    german: "Organisation",
                    spanish: "Organización"),
                FullPathName = Translation.Create(
                    textKey: "AssetCIType_Organization_FullPathName",
                    english: "Organization",
                    polish: "Organizacja",
                    german: "Organisation",
                    spanish: "Organización"),
                Icon = "fad " + PelbefenIcon.UserManagement.Organization,
                ParentId = default,
                UserDefined = false,
                AwailableForAssetCI = 1

            };
            await context.AssetCITypesRepository.AddAsync(organizationCIType);

            // All nine types are saved together, so a failure stores none of them.
            await context.CommitAsync();
        }
    }
}
