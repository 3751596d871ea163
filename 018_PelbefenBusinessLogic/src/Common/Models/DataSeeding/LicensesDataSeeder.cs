/*
 * Seeds licensing support into a DAOContext: an expiry-date attribute, license types, software
 * products read from a CSV file, a License asset/CI type with its form attributes, three grid view
 * templates, and an assignment relation from persons and workstations to licenses. SeedDataAsync
 * calls its local functions in a fixed order, and all of them share the captured context. The Ids
 * returned for the new License type and the license attribute are passed into the form, view and
 * relation steps. The context is committed once at the end, and also inside the expiry-date step
 * when that attribute has to be created.
 */
using AssetCIType = Pelbefen.Domain.Entities.AssetManagement.AssetCITypes.AssetCIType;
using Path = System.IO.Path;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Domain.Entities.Licenses;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.DataFilters;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;
public class LicensesDataSeeder : IDataSeeder
{
    /// <summary>
    /// Runs the steps in dependency order. The expiry-date attribute must exist before
    /// SeedAssetCITypeFormAttributes looks it up by system code. The License type Id and the
    /// license attribute Id must be created before the form, view and relation steps that reference
    /// them.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        await EnsureExpiryDateAttributeExists();

        await SeedLicenseTypes();

        await SeedSoftwareProducts();

        // Both Ids are generated in memory by the steps themselves, so they can be passed on
        // before the final commit.
        Guid licenseAssetTypeId = await SeedLicenseAssetCIType();
        Guid licenseAttributeId = await SeedLicenseAttribute();
        await SeedAssetCITypeFormAttributes(licenseAssetTypeId, licenseAttributeId);

        await SeedUITemplates(licenseAssetTypeId);

        await SeedCIRelationType(licenseAssetTypeId);

        // Saves everything added since the expiry-date step. An exception in any earlier step
        // leaves this line unreached, so those additions are not committed here.
        await context.CommitAsync();

        // Adds six license types by name. Each call adds all six, with no lookup of names that
        // already exist.
        async Task SeedLicenseTypes()
        {
            await context.LicenseTypeRepository.AddAsync(new() { Name = "OEM" });
            await context.LicenseTypeRepository.AddAsync(new() { Name = "Volume" });
            await context.LicenseTypeRepository.AddAsync(new() { Name = "FPP/BOX" });
            await context.LicenseTypeRepository.AddAsync(new() { Name = "MPN/MAPS" });
            await context.LicenseTypeRepository.AddAsync(new() { Name = "Open Value" });
            await context.LicenseTypeRepository.AddAsync(new() { Name = "Open/MOLP" });
        }

        // Adds each CSV product whose unique id is not already stored. The product gets a fresh
        // Guid as Id, and the CSV id becomes its UniqueId. Rows whose id is already present are
        // skipped, so rerunning adds only new products.
        async Task SeedSoftwareProducts()
        {
            List<SoftwareProductData> softwareProducts = GetSoftwareProductDataList();

            foreach (SoftwareProductData productData in softwareProducts)
            {
                bool exists = await context.SoftwareProductRepository.ExistsByUniqueId(new(productData.Id));
                if (!exists)
                    await context.SoftwareProductRepository.AddAsync(new()
                    {
                        Id = Guid.NewGuid(),
                        Name = productData.Name,
                        UniqueId = new(productData.Id),
                    });
            }
        }

        // Looks up the expiry-date attribute by its system code and creates it only when it is
        // absent. It is created as a CMDB AssetCI DateTime attribute with a DateTime control and
        // names in four languages.
        async Task EnsureExpiryDateAttributeExists()
        {
            Guid? existing = await context.AttributeDefinitionDAORepository
                .GetAttributeIdBySystemCode(Shared.SystemAttributeCode.AssetExpiryDate);

            if (existing is not null)
                return;

            AttributeDefinition expiryDateAttribute = AttributeDefinition.CreateSystem(
                context.DralaDexId,
                Shared.Common.MHModule.CMDB,
                Shared.Common.BusinessObjectType.AssetCI,
                Shared.AttributeDataType.DateTime,
                Shared.AttributeControlType.DateTime,
                Shared.SystemAttributeCode.AssetExpiryDate,
                "AssetExpiryDate",
                "Data wygaśnięcia",
                "Expiry date",
                "Verfallsdatum",
                "Fecha de vencimiento");

            await context.AttributeDefinitionDAORepository.AddAsync(expiryDateAttribute);
            // Committed immediately so the new attribute is stored before
            // SeedAssetCITypeFormAttributes resolves its Id by system code. That step dereferences
            // the lookup result with .Value, which throws if the result is null.
            await context.CommitAsync();
        }

        // Adds a top-level (ParentId null), system-defined License type with a new Guid and
        // returns that Guid for the form, view and relation steps. It does not check whether a
        // License type already exists.
        async Task<Guid> SeedLicenseAssetCIType()
        {
            AssetCIType licenseAssetCI = new()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemTypeCode = SystemAssetCITypeCode.License,
                Name = Translation.Create("AssetCIType_License_Name", "License", "Licencja", "Lizenz", "Licencia"),
                FullPathName = Translation.Create("AssetCIType_License_FullPathName", "License", "Licencja", "Lizenz", "Licencia"),
                Icon = "fa-duotone fa-file-certificate",
                ParentId = null,
                UserDefined = false,
                AwailableForAssetCI = (int)Pelbefen.Shared.AssetCIType.Asset
            };

            await context.AssetCITypesRepository.AddAsync(licenseAssetCI);

            return licenseAssetCI.Id;
        }

        // Creates the CMDB reference attribute, shown as a single select with system code
        // AssetLicense, and returns its Id. The Id is used to place the attribute on the License
        // form at position 0.
        async Task<Guid> SeedLicenseAttribute()
        {
            var licenseAttribute = AttributeDefinition.CreateSystem(
                context.DralaDexId,
                Shared.Common.MHModule.CMDB,
                Shared.Common.BusinessObjectType.AssetCI,
                Shared.AttributeDataType.Reference,
                Shared.AttributeControlType.SingleSelect,
                Shared.SystemAttributeCode.AssetLicense,
                "AssetLicense",
                "Licencja",
                "License",
                "Lizenz",
                "Licencia"
                );

            await context.AttributeDefinitionDAORepository.AddAsync(licenseAttribute);

            return licenseAttribute.Id;
        }

        // Places eight attributes in layout section 1 of the License form, in order 0 to 7. The
        // license attribute and the organizational structure are required; the others are
        // optional. The other seven Ids are resolved by system code, so each of those attributes
        // must already exist. Calling .Value on a missing one throws InvalidOperationException and
        // aborts seeding before the final commit.
        async Task SeedAssetCITypeFormAttributes(Guid licenseTypeId, Guid licenseAttributeId)
        {
            Guid? orgStructureAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(Shared.SystemAttributeCode.AssetOrganizationalStructure);
            Guid? invoiceNoAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(Shared.SystemAttributeCode.AssetPurchaseInvoiceNo);
            Guid? purchaseDateAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(Shared.SystemAttributeCode.AssetPurchaseDate);
            Guid? expiryDateAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(Shared.SystemAttributeCode.AssetExpiryDate);
            Guid? grossValueAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(Shared.SystemAttributeCode.AssetPurchaseGrossValue);
            Guid? descriptionAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(Shared.SystemAttributeCode.AssetDescription);
            Guid? usedByAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(Shared.SystemAttributeCode.AssetUsedBy);

            await context.AssetCITypeFormAttributeRepository.AddAsync(CreateAssetCITypeFormAttribute(licenseTypeId, licenseAttributeId, 0, "AssetLicense", true));
            await context.AssetCITypeFormAttributeRepository.AddAsync(CreateAssetCITypeFormAttribute(licenseTypeId, orgStructureAttributeId!.Value, 1, "AssetOrganizationalStructure", true));
            await context.AssetCITypeFormAttributeRepository.AddAsync(CreateAssetCITypeFormAttribute(licenseTypeId, invoiceNoAttributeId!.Value, 2, "AssetPurchaseInvoiceNo"));
            await context.AssetCITypeFormAttributeRepository.AddAsync(CreateAssetCITypeFormAttribute(licenseTypeId, purchaseDateAttributeId!.Value, 3, "AssetPurchaseDate"));
            await context.AssetCITypeFormAttributeRepository.AddAsync(CreateAssetCITypeFormAttribute(licenseTypeId, expiryDateAttributeId!.Value, 4, "AssetExpiryDate"));
            await context.AssetCITypeFormAttributeRepository.AddAsync(CreateAssetCITypeFormAttribute(licenseTypeId, grossValueAttributeId!.Value, 5, "AssetPurchaseGrossValue"));
            await context.AssetCITypeFormAttributeRepository.AddAsync(CreateAssetCITypeFormAttribute(licenseTypeId, descriptionAttributeId!.Value, 6, "AssetDescription"));
            await context.AssetCITypeFormAttributeRepository.AddAsync(CreateAssetCITypeFormAttribute(licenseTypeId, usedByAttributeId!.Value, 7, "AssetUsedBy"));
        }

        // Builds one form slot. The label is a placeholder key built from the attribute name: for
        // example, "AssetUsedBy" gives "#{AttributeDefinition_AssetUsedBy_Label}". required
        // defaults to false, so only callers that pass true make the field mandatory.
        AssetCITypeFormAttribute CreateAssetCITypeFormAttribute(Guid assetCITypeId, Guid attributeId, int orderIndex, string atributeName, bool required = false)
        {
            return new AssetCITypeFormAttribute()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                AssetCITypeId = assetCITypeId,
                AttributeId = attributeId,
                LayoutSectionNumber = 1,
                LayoutOrderIndex = orderIndex,
                AttributeRequired = required,
                Label = "#{AttributeDefinition_" + atributeName + "_Label}"
            };
        }

        // Adds three predefined grid views tied to the License type through DefaultCode: an agent
        // assets grid, a user assets grid and an agent configuration-items grid.
        async Task SeedUITemplates(Guid licenseTypeId)
        {
            await context.UIViewDefinition.AddAsync(CreateAgentUIViewDefinitionData(licenseTypeId));
            await context.UIViewDefinition.AddAsync(CreateUserUIViewDefinitionData(licenseTypeId));
            await context.UIViewDefinition.AddAsync(CreateCIAgentUIViewDefinitionData(licenseTypeId));
        }

        // Agent view of the assets grid (IsAgent true, IsUser false). It uses the license asset
        // grid configuration and an AssetDataFilter whose only asset type id is the License type.
        UIViewDefinition CreateAgentUIViewDefinitionData(Guid licenseTypeId)
        {
            return new UIViewDefinition()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = "License template",
                ViewType = Shared.UIViewType.Grid,
                ViewCode = HorizonGridKey.GridAssets,
                DefaultCode = licenseTypeId,
                IsDefault = false,
                IsUserDefined = false,
                IsPredefined = true,
                IsAgent = true,
                IsUser = false,
                UIConfigurations = new()
                {
                    new()
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Key = HorizonGridKey.GridAssets,
                        Value = BaseUIViewData.UIViewConfigurationAssetType_License
                    }
                },
                UIViewDataFilters = new()
                {
                    new()
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Key = "AssetDataFilter",
                        Value = new AssetDataFilter()
                        {
                            AssetTypeIds = [licenseTypeId]
                        }
                        .GetFormattedString()
                    }
                }
            };
        }

        // Same shape as the agent assets view, but flagged for users (IsAgent false, IsUser true).
        // It has its own name and uses the user variant of the license grid configuration.
        UIViewDefinition CreateUserUIViewDefinitionData(Guid licenseTypeId)
        {
            return new UIViewDefinition()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = "License client template",
                ViewType = Shared.UIViewType.Grid,
                ViewCode = HorizonGridKey.GridAssets,
                DefaultCode = licenseTypeId,
                IsDefault = false,
                IsUserDefined = false,
                IsPredefined = true,
                IsAgent = false,
                IsUser = true,
                UIConfigurations = new()
                {
                    new()
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Key = HorizonGridKey.GridAssets,
                        Value = BaseUIViewData.UIViewConfigurationAssetType_License_User
                    }
                },
                UIViewDataFilters = new()
                {
                    new()
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Key = "AssetDataFilter",
                        Value = new AssetDataFilter()
                        {
                            AssetTypeIds = [licenseTypeId]
                        }
                        .GetFormattedString()
                    }
                }
            };
        }

        // Agent view of the configuration-items grid. It uses the default CI type configuration
        // and a CIDataFilter instead of an asset filter, with the License type as its only CI type
        // id.
        UIViewDefinition CreateCIAgentUIViewDefinitionData(Guid licenseTypeId)
        {
            return new UIViewDefinition()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = "License template",
                ViewType = Shared.UIViewType.Grid,
                ViewCode = HorizonGridKey.GridConfigurationItems,
                DefaultCode = licenseTypeId,
                IsDefault = false,
                IsUserDefined = false,
                IsPredefined = true,
                IsAgent = true,
                IsUser = false,
                UIConfigurations = new()
                {
                    new()
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Key = HorizonGridKey.GridConfigurationItems,
                        Value = BaseUIViewData.UIViewConfigurationCITypeDefault
                    }
                },
                UIViewDataFilters = new()
                {
                    new()
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Key = "CIDataFilter",
                        Value = new CIDataFilter()
                        {
                            CiTypeIds = [licenseTypeId]
                        }
                        .GetFormattedString()
                    }
                }
            };
        }

        // Defines a "has assigned / is assigned to" relation type and permits it with Person and
        // with Workstation as parent and License as child. Person and Workstation types are looked
        // up by system code and created when missing, so both permits have a parent Id.
        async Task SeedCIRelationType(Guid licenseTypeId)
        {
            Guid? personCITypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.Person);

            // A newly created Person type is not yet committed, but its Id is already set in
            // memory and can be used for the permit below.
            if (personCITypeId is null)
            {
                AssetCIType personCI = CreateAssetPersonCIType();
                await context.AssetCITypesRepository.AddAsync(personCI);

                personCITypeId = personCI.Id;
            }

            Guid? workstationCITypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(SystemAssetCITypeCode.Workstation);

            if (workstationCITypeId is null)
            {
                AssetCIType workstationCI = CreateAssetWorkstationCIType();
                await context.AssetCITypesRepository.AddAsync(workstationCI);

                workstationCITypeId = workstationCI.Id;
            }

            // Name and InverseName hold the two wordings of the relation in four languages. Both
            // permits below point at this relation type by its Id.
            CIRelationType hasAssignedIsAssignedToRelation = new()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = Translation.Create("CIRelation_Name_Has_Assigned_Is_Assigned_To", "has assigned", "ma przypisaną", "zugewiesen hat", "tiene asignado"),
                InverseName = Translation.Create("CIRelation_InverseName_Is_Assigned_To_Has_Assigned", "is assigned to", "jest przypisana do", "zugeordnet ist", "está asignado a"),
                AccessPermissionType = true,
                SystemRelationCode = SystemCIRelationCode.CIRelation_HasAssigned_IsAssignedTo
            };
            await context.CIRelationTypesRepository.AddAsync(hasAssignedIsAssignedToRelation);

            CIRelationPermit personPermit = new()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                ParentCIType = new()
                {
                    Id = personCITypeId.Value
                },
                ChildCIType = new()
                {
                    Id = licenseTypeId
                },
                RelationType = new()
                {
                    Id = hasAssignedIsAssignedToRelation.Id
                }
            };
            await context.CIRelationPermitRepository.AddAsync(personPermit);

            CIRelationPermit workstationPermit = new()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                ParentCIType = new()
                {
                    Id = workstationCITypeId.Value
                },
                ChildCIType = new()
                {
                    Id = licenseTypeId
                },
                RelationType = new()
                {
                    Id = hasAssignedIsAssignedToRelation.Id
                }
            };
            await context.CIRelationPermitRepository.AddAsync(workstationPermit);
        }

        // Fallback Person type, built only when no type with the Person system code exists. Like
        // the License type, it is top-level and system-defined.
        AssetCIType CreateAssetPersonCIType()
        {
            return new()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemTypeCode = SystemAssetCITypeCode.Person,
                Name = Translation.Create("AssetCIType_Person_Name", "Person", "Osoba", "Person", "Persona"),
                FullPathName = Translation.Create("AssetCIType_Person_FullPathName", "Person", "Osoba", "Person", "Persona"),
                Icon = "fad fa-user-alt",
                ParentId = null,
                UserDefined = false,
                AwailableForAssetCI = (int)Pelbefen.Shared.AssetCIType.Asset
            };
        }

        // Fallback Workstation type, built only when the lookup by the Workstation system code
        // returns null.
        AssetCIType CreateAssetWorkstationCIType()
        {
            return new()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SystemTypeCode = SystemAssetCITypeCode.Workstation,
                Name = Translation.Create("AssetCIType_Workstation_Name", "Workstation", "Stacja robocza", "Computerarbeitsplatz", "Estación de trabajo"),
                FullPathName = Translation.Create("AssetCIType_Workstation_FullPathName", "Workstation", "Stacja robocza", "Computerarbeitsplatz", "Estación de trabajo"),
                Icon = "fad fa-laptop",
                ParentId = null,
                UserDefined = false,
                AwailableForAssetCI = (int)Pelbefen.Shared.AssetCIType.Asset
            };
        }
    }

    /// <summary>
    /// Reads Resources/SoftwareProducts.csv under the application base directory and returns one
    /// entry per data row. Column 0 is taken as Id and column 1 as Name. File.ReadAllText throws if
    /// the file is missing, which aborts SeedDataAsync before the final commit.
    /// </summary>
    private List<SoftwareProductData> GetSoftwareProductDataList()
    {
        List<SoftwareProductData> result = [];
        string resourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources", "SoftwareProducts.csv");
        string csv = File.ReadAllText(resourcesPath);
        int i = -1;
        // Rows are split on "\r\n" or "\n" line endings.
        foreach (string row in csv.Replace("\r\n", "\n").Split("\n"))
        {
            i++;
            // Index 0 is the header row and is skipped.
            if (i == 0)
                continue;

            // The first empty row ends parsing and returns what has been collected. A trailing
            // newline is therefore harmless, but any rows after a blank line are ignored.
            if (string.IsNullOrEmpty(row))
                return result;

            // Example: the row "A1;Editor;x" yields Id "A1" and Name "Editor", and extra columns
            // are dropped. A row without a semicolon throws IndexOutOfRangeException.
            result.Add(new(row.Split(";")[0] ?? "", row.Split(";")[1] ?? ""));
        }

        return result;
    }

    /// <summary>
    /// Holds one CSV row. The parameterless constructor leaves Id and Name null.
    /// </summary>
    public class SoftwareProductData
    {
        public string Id { get; set; }
        public string Name { get; set; }

        public SoftwareProductData()
        {
        }

        public SoftwareProductData(string id, string name)
        {
            Id = id;
            Name = name;
        }
    }
}
