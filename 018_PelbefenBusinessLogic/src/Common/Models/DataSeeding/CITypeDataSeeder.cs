/*
 * Adds nine system CI types in one batch: workstation, mobile device, printer, monitor, IT system,
 * data set, person, document and organization. Every one is built the same way, with a new Guid,
 * the context's DralaDexId, its SystemAssetCITypeCode, a Name and FullPathName translated into
 * English, Polish, German and Spanish, an icon class string, ParentId left at its default and
 * UserDefined false. Nothing is looked up first, so each run adds a new set of rows. The only
 * CommitAsync comes after all nine AddAsync calls.
 */
using AssetCIType = Pelbefen.Domain.Entities.AssetManagement.AssetCITypes.AssetCIType;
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
    /// Writes without checking, unlike CIRelationTypeUsesIsUsedByDataSeeder, which searches by
    /// system type code first; the IT system, data set and organization types added here are the
    /// ones that seeder looks for.
    /// </summary>
    public class CITypeDataSeeder : IDataSeeder
    {
        /// <summary>
        /// The order of the additions does not matter to the code, since no type refers to another:
        /// every ParentId stays at its default and no Id is reused.
        /// </summary>
        public async Task SeedDataAsync(DAOContext context)
        {
            // Workstation, mobile device and printer are the only types given AwailableForAssetCI
            // 2.
            var workstationCIType = new AssetCIType {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemTypeCode = SystemAssetCITypeCode.Workstation,
                Name = Translation.Create(
                    key: "AssetCIType_Workstation_Name",
                    en: "Workstation",
                    pl: "Stacja robocza",
                    de: "Computerarbeitsplatz",
                    es: "Estación de trabajo"),
                FullPathName = Translation.Create(
                    key: "AssetCIType_Workstation_FullPathName",
                    en: "Workstation",
                    pl: "Stacja robocza",
                    de: "Computerarbeitsplatz",
                    es: "Estación de trabajo"),
                Icon = "fad fa-laptop",
                ParentId = default,
                UserDefined = false,
                AwailableForAssetCI = 2
            };
            // Each AddAsync is awaited before the next object is built, so the additions run one
            // after another on the same context.
            await context.AssetCITypesRepository.AddAsync(workstationCIType);

            // Same shape as the workstation type; only the system code, the translated texts and
            // the icon change.
            var mobileDeviceCIType = new AssetCIType
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemTypeCode = SystemAssetCITypeCode.MobileDevice,
                Name = Translation.Create(
                    key: "AssetCIType_MobileDevice_Name",
                    en: "Mobile device",
                    pl: "Urządzenie mobilne",
                    de: "Mobilgerät",
                    es: "Dispositivo móvil"),
                FullPathName = Translation.Create(
                    key: "AssetCIType_MobileDevice_FullPathName",
                    en: "Mobile device",
                    pl: "Urządzenie mobilne",
                    de: "Mobilgerät",
                    es: "Dispositivo móvil"),
                Icon = "fad fa-mobile",
                ParentId = default,
                UserDefined = false,
                AwailableForAssetCI = 2
            };
            await context.AssetCITypesRepository.AddAsync(mobileDeviceCIType);

            // Printer is the third and last type with AwailableForAssetCI 2.
            var printerCIType = new AssetCIType
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemTypeCode = SystemAssetCITypeCode.Printer,
                Name = Translation.Create(
                    key: "AssetCIType_Printer_Name",
                    en: "Printer",
                    pl: "Drukarka",
                    de: "Drucker",
                    es: "Impresora"),
                FullPathName = Translation.Create(
                    key: "AssetCIType_Printer_FullPathName",
                    en: "Printer",
                    pl: "Drukarka",
                    de: "Drucker",
                    es: "Impresora"),
                Icon = "fad fa-print",
                ParentId = default,
                UserDefined = false,
                AwailableForAssetCI = 2
            };
            await context.AssetCITypesRepository.AddAsync(printerCIType);

            // Monitor is the only type with AwailableForAssetCI 0, and its Name and FullPathName
            // are the same word in all four languages.
            var monitorCIType = new AssetCIType
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemTypeCode = SystemAssetCITypeCode.Monitor,
                Name = Translation.Create(
                    key: "AssetCIType_Monitor_Name",
                    en: "Monitor",
                    pl: "Monitor",
                    de: "Monitor",
                    es: "Monitor"),
                FullPathName = Translation.Create(
                    key: "AssetCIType_Monitor_FullPathName",
                    en: "Monitor",
                    pl: "Monitor",
                    de: "Monitor",
                    es: "Monitor"),
                Icon = "fad fa-desktop",
                ParentId = default,
                UserDefined = false,
                AwailableForAssetCI = 0
            };
            await context.AssetCITypesRepository.AddAsync(monitorCIType);

            // IT system, data set, person, document and organization all get AwailableForAssetCI
            // 1. This Name key matches the one CIRelationTypeUsesIsUsedByDataSeeder uses when it
            // has to create the type itself.
            var systemITCIType = new AssetCIType 
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemTypeCode = SystemAssetCITypeCode.ITSystem,
                Name = Translation.Create(
                    key: "AssetCIType_ITSystem_Name",
                    en: "IT system",
                    pl: "System informatyczny",
                    de: "IT System",
                    es: "Sistema de TI"),
                FullPathName = Translation.Create(
                    key: "AssetCIType_Workstation_FullPathName",
                    en: "IT system",
                    pl: "System informatyczny",
                    de: "IT System",
                    es: "Sistema de TI"),
                Icon = "fad fa-keyboard",
                ParentId = default,
                UserDefined = false,
                AwailableForAssetCI = 1
            };
            await context.AssetCITypesRepository.AddAsync(systemITCIType);

            // The data set keys follow the AssetCIType_<code>_Name and _FullPathName pattern and
            // match the copy the relation seeder creates when this type is missing.
            var dataSetCIType = new AssetCIType {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemTypeCode = SystemAssetCITypeCode.DataSet,
                Name = Translation.Create(
                    key: "AssetCIType_DataSet_Name",
                    en: "Data set",
                    pl: "Zbiór danych",
                    de: "Datensatz",
                    es: "Conjunto de datos"),
                FullPathName = Translation.Create(
                    key: "AssetCIType_DataSet_FullPathName",
                    en: "Data set",
                    pl: "Zbiór danych",
                    de: "Datensatz",
                    es: "Conjunto de datos"),
                Icon = "fad fa-database",
                ParentId = default,
                UserDefined = false,
                AwailableForAssetCI = 1
            };
            await context.AssetCITypesRepository.AddAsync(dataSetCIType);

            // Person follows the same key pattern and has the fa-user-alt icon class.
            var personCIType = new AssetCIType 
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemTypeCode = SystemAssetCITypeCode.Person,
                Name = Translation.Create(
                    key: "AssetCIType_Person_Name",
                    en: "Person",
                    pl: "Osoba",
                    de: "Person",
                    es: "Persona"),
                FullPathName = Translation.Create(
                    key: "AssetCIType_Person_FullPathName",
                    en: "Person",
                    pl: "Osoba",
                    de: "Person",
                    es: "Persona"),
                Icon = "fad fa-user-alt",
                ParentId = default,
                UserDefined = false,
                AwailableForAssetCI = 1
            };
            await context.AssetCITypesRepository.AddAsync(personCIType);

            // Document type: same structure, AwailableForAssetCI 1, icon class fa-file-alt.
            var documentCIType = new AssetCIType {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemTypeCode = SystemAssetCITypeCode.Document,
                Name = Translation.Create(
                    key: "AssetCIType_Document_Name",
                    en: "Document",
                    pl: "Dokument",
                    de: "Dokument",
                    es: "Documento"),
                FullPathName = Translation.Create(
                    key: "AssetCIType_Document_FullPathName",
                    en: "Document",
                    pl: "Dokument",
                    de: "Dokument",
                    es: "Documento"),
                Icon = "fad fa-file-alt",
                ParentId = default,
                UserDefined = false,
                AwailableForAssetCI = 1
            };
            await context.AssetCITypesRepository.AddAsync(documentCIType);


            // The icon is built by joining "fad " with a shared PelbefenIcon constant, where the
            // trailing space keeps the two class names apart; every other type here uses a literal
            // class string.
            var organizationCIType = new AssetCIType {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemTypeCode = SystemAssetCITypeCode.Organization,
                Name = Translation.Create(
                    key: "AssetCIType_Organization_Name",
                    en: "Organization",
                    pl: "Organizacja",
                    de: "Organisation",
                    es: "Organización"),
                FullPathName = Translation.Create(
                    key: "AssetCIType_Organization_FullPathName",
                    en: "Organization",
                    pl: "Organizacja",
                    de: "Organisation",
                    es: "Organización"),
                Icon = "fad " + PelbefenIcon.UserManagement.Organization,
                ParentId = default,
                UserDefined = false,
                AwailableForAssetCI = 1

            };
            await context.AssetCITypesRepository.AddAsync(organizationCIType);

            // One commit covers all nine additions, unlike the relation seeder, which commits
            // after each type it creates.
            await context.CommitAsync();
        }
    }
}
