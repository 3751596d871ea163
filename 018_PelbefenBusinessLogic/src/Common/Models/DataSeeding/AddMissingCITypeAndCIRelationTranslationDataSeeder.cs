/*
 * Writes localized names for the built-in CI types and CI relation types by matching each record's
 * system code against hard-coded translation tables. For every system CI type, the short-name and
 * full-path-name translations are both updated from one table. For every system relation type, the
 * forward name and the inverse name come from two parallel tables keyed by the same relation
 * codes. Each translation is loaded with its Entries and handed to
 * TranslationHelper.UpdateTranslation together with the code and the table. Both loops share the
 * context, and one CommitAsync at the end follows them.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Utilities.DataQueries;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Seeder run through the IDataSeeder contract. All its work happens inside SeedDataAsync.
    /// </summary>
    public class AddMissingCITypeAndCIRelationTranslationDataSeeder : IDataSeeder
    {
        /// <summary>
        /// Order matters only in that both loops must finish before the final commit. CI types are
        /// handled first, then relation types, with no commit in between.
        /// </summary>
        public async Task SeedDataAsync(DAOContext context)
        {

            // CI type rows set only ES, FR, VI and NL. EN, PL and DE are left unset in every row,
            // so whatever UpdateTranslation does with those columns receives null for CI types.
            List<Translation_EN_PL_DE_ES_FR_VI_NL> translations = [
                new()
                {
                    // One row per system CI type code. A record whose code is absent from this
                    // list gets no match when the helper searches the table.
                    SystemCode = SystemAssetCITypeCode.Workstation,
                    ES = "Estación de trabajo",
                    FR = "Poste de travail",
                    VI = "Máy trạm",
                    NL = "Werkstation",
                },
                new()
                {
                    SystemCode = SystemAssetCITypeCode.Server,
                    ES = "Servidor",
                    FR = "Serveur",
                    VI = "Máy chủ",
                    NL = "Server",
                },
                new()
                {
                    SystemCode = SystemAssetCITypeCode.MobileDevice,
                    ES = "Dispositivo móvil",
                    FR = "Appareil mobile",
                    VI = "Thiết bị di động",
                    NL = "Mobiel apparaat",
                },
                new()
                {
                    SystemCode = SystemAssetCITypeCode.Printer,
                    ES = "Impresora",
                    FR = "Imprimante",
                    VI = "Máy in",
                    NL = "Printer",
                },
                new()
                {
                    SystemCode = SystemAssetCITypeCode.Monitor,
                    ES = "Monitor",
                    FR = "Moniteur",
                    VI = "Màn hình",
                    NL = "Monitor",
                },
                new()
                {
                    SystemCode = SystemAssetCITypeCode.ITSystem,
                    ES = "Sistema de TI",
                    FR = "Système informatique",
                    VI = "Hệ thống CNTT",
                    NL = "IT-systeem",
                },
                new()
                {
                    SystemCode = SystemAssetCITypeCode.DataSet,
                    ES = "Conjunto de datos",
                    FR = "Jeu de données",
                    VI = "Tập dữ liệu",
                    NL = "Gegevensverzameling",
                },
                new()
                {
                    SystemCode = SystemAssetCITypeCode.Person,
                    ES = "Persona",
                    FR = "Personne",
                    VI = "Cá nhân",
                    NL = "Persoon",
                },
                new()
                {
                    SystemCode = SystemAssetCITypeCode.Document,
                    ES = "Documento",
                    FR = "Document",
                    VI = "Tài liệu",
                    NL = "Document",

                },
                new()
                {
                    SystemCode = SystemAssetCITypeCode.Organization,
                    ES = "Organización",
                    FR = "Organisation",
                    VI = "Tổ chức",
                    NL = "Organisatie",
                },
                new()
                {
                    SystemCode = SystemAssetCITypeCode.PermissionGroup,
                    ES = "Grupo de permisos",
                    FR = "Groupe d’autorisations",
                    VI = "Nhóm quyền",
                    NL = "Machtigingsgroep",
                },
                new()
                {
                    SystemCode = SystemAssetCITypeCode.UserGroup,
                    ES = "Grupo de usuarios",
                    FR = "Groupe d’utilisateurs",
                    VI = "Nhóm người dùng",
                    NL = "Gebruikersgroep",
                },
                new()
                {
                    SystemCode = SystemAssetCITypeCode.VMHost,
                    ES = "Host de máquinas virtuales",
                    FR = "Hôte de machine virtuelle",
                    VI = "Máy chủ máy ảo",
                    NL = "VM-host",
                },
                new()
                {
                    SystemCode = SystemAssetCITypeCode.VirtualMachine,
                    ES = "Máquina virtual",
                    FR = "Machine virtuelle",
                    VI = "Máy ảo",
                    NL = "Virtuele machine",
                },
                new()
                {
                    SystemCode = SystemAssetCITypeCode.Network,
                    ES = "Red",
                    FR = "Réseau",
                    VI = "Mạng",
                    NL = "Netwerk",
                },
                new()
                {
                    SystemCode = SystemAssetCITypeCode.Datastore,
                    ES = "Almacén de datos",
                    FR = "Magasin de données",
                    VI = "Kho dữ liệu",
                    NL = "Gegevensopslag",
                },
                new()
                {
                    SystemCode = SystemAssetCITypeCode.Cluster,
                    ES = "Clúster",
                    FR = "Cluster",
                    VI = "Cụm",
                    NL = "Cluster",
                },
                new()
                {
                    SystemCode = SystemAssetCITypeCode.License,
                    ES = "Licencia",
                    FR = "Licence",
                    VI = "Giấy phép",
                    NL = "Licentie",
                },
            ];

            // GetAlSystemAsync is used as it stands. Its Data is iterated directly with no further
            // filter on SystemTypeCode, unlike the issue-type and asset-state seeders, which
            // filter on HasValue.
            var CITypes = (await context.AssetCITypesRepository.GetAlSystemAsync()).Data;
            // Each iteration issues two translation reads and two helper calls, one for the short
            // name and one for the full path name.
            foreach (var type in CITypes) 
            {
                // Loads the short-name translation with Entries included, so the helper can
                // inspect and change the per-language entries.
                var name = await context.TranslationRepository.GetAsync(new DataQuery().AddWith("Entries"), type.NameId);
                // GetValueOrDefault passes the code type's default value instead of throwing when
                // a type has no SystemTypeCode.
                await TranslationHelper.UpdateTranslation(context, name, type.SystemTypeCode.GetValueOrDefault(), translations);

                // The full path name is a separate translation record, reached through
                // FullPathNameId.
                var fullName = await context.TranslationRepository.GetAsync(new DataQuery().AddWith("Entries"), type.FullPathNameId);
                // Reuses the same table as the short name. For example, a Printer type gets
                // "Impresora" in ES for both its NameId and its FullPathNameId translations.
                await TranslationHelper.UpdateTranslation(context, fullName, type.SystemTypeCode.GetValueOrDefault(), translations);
            }

            // Forward relation labels, one row per system relation code, with all seven languages
            // filled. These rows feed each relation type's NameId translation.
            List<Translation_EN_PL_DE_ES_FR_VI_NL> CIRelationTranslation = [
                new()
                {
                    // HasAccess_IsUsedBy and HasAccess_Contains share the same forward text "has
                    // access". They differ only in their inverse rows.
                    SystemCode = SystemCIRelationCode.CIRelation_HasAccess_IsUsedBy,
                    EN = "has access",
                    PL = "ma dostęp",
                    DE = "Zugriff hat",
                    ES = "tiene acceso",
                    FR = "a accès",
                    VI = "có quyền truy cập",
                    NL = "Heeft toegang",
                },
                new()
                {
                    SystemCode = SystemCIRelationCode.CIRelation_Manages_IsManagedBy,
                    EN = "manages",
                    PL = "zarządza",
                    DE = "verwaltet",
                    ES = "gestiona",
                    FR = "gère",
                    VI = "quản lý",
                    NL = "Beheert",
                },
                new()
                {
                    SystemCode = SystemCIRelationCode.CIRelation_HasAccess_Contains,
                    EN = "has access",
                    PL = "ma dostęp",
                    DE = "Zugriff hat",
                    ES = "tiene acceso",
                    FR = "a accès",
                    VI = "có quyền truy cập",
                    NL = "Heeft toegang",
                },
                new()
                {
                    SystemCode = SystemCIRelationCode.CIRelation_Is_Member_Of_Contains,
                    EN = "is member of",
                    PL = "jest członkiem",
                    DE = "ist Mitglied von",
                    ES = "es miembro de",
                    FR = "est membre de",
                    VI = " là thành viên của",
                    NL = "Is lid van",
                },
                new()
                {
                    SystemCode = SystemCIRelationCode.CIRelation_Hosts_Is_Hosted_On,
                    EN = "hosts",
                    PL = "hostuje",
                    DE = "Gastgeber",
                    ES = "hospeda",
                    FR = "héberge",
                    VI = "lưu trữ",
                    NL = "Host",
                },
                new()
                {
                    SystemCode = SystemCIRelationCode.CIRelation_HasAssigned_IsAssignedTo,
                    EN = "has assigned",
                    PL = "ma przypisaną",
                    DE = "zugewiesen hat",
                    ES = "tiene asignado",
                    FR = "a attribué",
                    VI = "đã gán",
                    NL = "Heeft toegewezen",
                },
                new()
                {
                    SystemCode = SystemCIRelationCode.CIRelation_Uses_IsUsedBy,
                    EN = "uses",
                    PL = "używa",
                    DE = "Verwendet",
                    ES = "usa",
                    FR = "utilise",
                    VI = "sử dụng",
                    NL = "Gebruikt",
                },
                new()
                {
                    SystemCode = SystemCIRelationCode.CIRelation_Use_Is_Attached_To,
                    EN = "use",
                    PL = "używa",
                    DE = "verwenden",
                    ES = "uso",
                    FR = "utilise",
                    VI = "sử dụng",
                    NL = "Gebruiken",
                },
                new()
                {
                    SystemCode = SystemCIRelationCode.CIRelation_Is_Connected_To,
                    EN = "is connected to",
                    PL = "jest połączony z",
                    DE = "ist verbunden mit",
                    ES = "está conectado a",
                    FR = "est connecté à",
                    VI = "được kết nối với",
                    NL = "Is verbonden met",
                },
                new()
                {
                    SystemCode = SystemCIRelationCode.CIRelation_Contains_Is_Located_On,
                    EN = "contains",
                    PL = "zawiera",
                    DE = "enthält",
                    ES = "contiene",
                    FR = "contient",
                    VI = "chứa",
                    NL = "Bevat",
                },
            ];

            // Inverse relation labels, keyed by the same codes as the forward table. These rows
            // feed InverseNameId. Keeping the two tables keyed identically is what pairs, for
            // example, "hosts" with "is hosted on" for CIRelation_Hosts_Is_Hosted_On.
            List<Translation_EN_PL_DE_ES_FR_VI_NL> CIRelationInverseTranslation = [
                new()
                {
                    // For HasAccess_IsUsedBy, the forward label "has access" pairs with the
                    // inverse label "is used by". The inverse text is the phrase shown when the
                    // relation is read from the other side.
                    SystemCode = SystemCIRelationCode.CIRelation_HasAccess_IsUsedBy,
                    EN = "is used by",
                    PL = "jest używany przez",
                    DE = "wird verwendet von",
                    ES = "es utilizado por",
                    FR = "est utilisé par",
                    VI = "được sử dụng bởi",
                    NL = "Wordt gebruikt door",
                },
                new()
                {
                    SystemCode = SystemCIRelationCode.CIRelation_Manages_IsManagedBy,
                    EN = "is managed by",
                    PL = "jest zarządzany przez",
                    DE = "wird verwaltet von",
                    ES = "es gestionado por",
                    FR = "est géré par",
                    VI = "được quản lý bởi",
                    NL = "Wordt beheerd door",
                },
                new()
                {
                    SystemCode = SystemCIRelationCode.CIRelation_HasAccess_Contains,
                    EN = "contains",
                    PL = "zawiera się",
                    DE = "enthält",
                    ES = "contiene",
                    FR = "contient",
                    VI = "chứa",
                    NL = "Bevat",
                },
                new()
                {
                    SystemCode = SystemCIRelationCode.CIRelation_Is_Member_Of_Contains,
                    EN = "contains",
                    PL = "zawiera",
                    DE = "enthält",
                    ES = "contiene",
                    FR = "contient",
                    VI = "chứa",
                    NL = "Bevat",
                },
                new()
                {
                    SystemCode = SystemCIRelationCode.CIRelation_Hosts_Is_Hosted_On,
                    EN = "is hosted on",
                    PL = "jest hostowany na",
                    DE = "wird gehostet auf",
                    ES = "está alojado en",
                    FR = "est hébergé sur",
                    VI = "được lưu trữ trên",
                    NL = "Wordt gehost op",
                },
                new()
                {
                    SystemCode = SystemCIRelationCode.CIRelation_HasAssigned_IsAssignedTo,
                    EN = "is assigned to",
                    PL = "jest przypisana do",
                    DE = "zugeordnet ist",
                    ES = "está asignado a",
                    FR = "est attribué à",
                    VI = "được gán cho",
                    NL = "Is toegewezen aan",
                },
                new()
                {
                    SystemCode = SystemCIRelationCode.CIRelation_Uses_IsUsedBy,
                    EN = "is used by",
                    PL = "jest używany przez",
                    DE = "wird verwendet von",
                    ES = "es utilizado por",
                    FR = "est utilisé par",
                    VI = "được sử dụng bởi",
                    NL = "Wordt gebruikt door",
                },
                new()
                {
                    SystemCode = SystemCIRelationCode.CIRelation_Use_Is_Attached_To,
                    EN = "is attached to",
                    PL = "jest podłączony do",
                    DE = "ist verbunden mit",
                    ES = "está adjunto a",
                    FR = "est attaché à",
                    VI = "được đính kèm với",
                    NL = "Is gekoppeld aan",
                },
                new()
                {
                    SystemCode = SystemCIRelationCode.CIRelation_Is_Connected_To,
                    EN = "is connected to",
                    PL = "jest połączony z",
                    DE = "ist verbunden mit",
                    ES = "está conectado a",
                    FR = "est connecté à",
                    VI = "được kết nối với",
                    NL = "Is verbonden met",
                },
                new()
                {
                    SystemCode = SystemCIRelationCode.CIRelation_Contains_Is_Located_On,
                    EN = "is located on",
                    PL = "znajduje się na",
                    DE = "befindet sich auf",
                    ES = "se encuentra en",
                    FR = "est situé sur",
                    VI = "được đặt trên",
                    NL = "Is gelegen op",
                },
            ];

            // Only the system relation types are returned by GetAllSystemAsync, so user-defined
            // relation types are never visited.
            var CIRelations = (await context.CIRelationTypesRepository.GetAllSystemAsync()).Data;
            // Like the CI type loop, each relation type triggers two reads and two helper calls.
            foreach (var type in CIRelations)
            {
                // Forward-name translation, loaded with Entries so the helper can change its
                // per-language entries.
                var name = await context.TranslationRepository.GetAsync(new DataQuery().AddWith("Entries"), type.NameId);
                // SystemRelationCode selects the row from CIRelationTranslation. A null code
                // becomes the type's default value via GetValueOrDefault.
                await TranslationHelper.UpdateTranslation(context, name, type.SystemRelationCode.GetValueOrDefault(), CIRelationTranslation);

                // Despite the variable name, this loads the inverse-name translation through
                // InverseNameId, not a full path name.
                var fullName = await context.TranslationRepository.GetAsync(new DataQuery().AddWith("Entries"), type.InverseNameId);
                // Uses the inverse table, so the same code resolves to the opposite-direction
                // phrase. For example, Contains_Is_Located_On yields "is located on" here and
                // "contains" above.
                await TranslationHelper.UpdateTranslation(context, fullName, type.SystemRelationCode.GetValueOrDefault(), CIRelationInverseTranslation);
            }
            // Single commit covering changes made for both CI types and relation types.
            await context.CommitAsync();
        }
    }
}
