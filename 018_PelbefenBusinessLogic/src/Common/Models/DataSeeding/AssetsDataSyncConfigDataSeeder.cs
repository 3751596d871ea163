/*
 * Builds and stores three inactive default synchronization configs that map agent and
 * directory-service source attributes onto asset attributes. SeedDataAsync calls the three private
 * builders in a fixed order, adds each returned config to the repository and commits once at the
 * end. Each builder resolves the destination asset CI type and destination attribute ids through
 * the shared DAOContext. It picks a display name from the context's UserLanguage and fills
 * identification pairs, field mappings and options. The Windows builder can also create and commit
 * a missing last-seen-date attribute through CreateAttribute before its config is built.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.Synchronization.DataSource;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Seeds default asset data-synchronization configs. All lookups and new entities are scoped to
    /// the context's DralaDexId.
    /// </summary>
    public class AssetsDataSyncConfigDataSeeder : IDataSeeder
    {
        /// <summary>
        /// Adds the three default sync configs for the current DralaDexId and commits them
        /// once. The builders only construct entities and never add them, so adding and committing
        /// stay in this method.
        /// </summary>
        public async Task SeedDataAsync(DAOContext context)
        {
            // The Windows builder runs first and is fully awaited before AddAsync. If it has to
            // create the last-seen-date attribute, that attribute is committed before any config
            // is added. Each AddAsync receives a config that has already been awaited, so the
            // three builders run one after another on the same context, not concurrently.
            await context.DataSourceSynchronizationConfigRepository.AddAsync(await GetAgentWindowsConfig(context));
            // This config is built with the MobileDevice CI type rather than Workstation. Its
            // field mappings carry IMEI, IPv4, operating system and used-by destinations that the
            // Windows config does not have.
            await context.DataSourceSynchronizationConfigRepository.AddAsync(await GetAgentAndroidConfig(context));
            // The directory-service config uses ActiveDirectory as its source type and sets no
            // SourceObjectType, so that property keeps whatever DataSourceSynchronizationConfig
            // gives it by default.
            await context.DataSourceSynchronizationConfigRepository.AddAsync(await GetDirectoryServiceConfig(context));
            // This single commit persists the three added configs together. If any builder throws
            // before this point, this commit is not reached. A last-seen attribute already
            // committed inside the Windows builder stays stored.
            await context.CommitAsync();
        }

        /// <summary>
        /// Builds the Windows agent config. It first ensures that an attribute with system code
        /// AssetLastSeenDate exists, then maps agent-reported fields to asset attributes on the
        /// Workstation CI type. It produces nine field mappings: two with fixed destination ids and
        /// seven whose destinations are resolved by system attribute code at build time.
        /// </summary>
        private async Task<DataSourceSynchronizationConfig> GetAgentWindowsConfig(DAOContext context)
        {
            // The lookup returns a nullable id. Null means no attribute definition with this
            // system code was found, and that triggers the creation branch below.
            var lastSeenAttributeId = await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(SystemAttributeCode.AssetLastSeenDate);

            // A new attribute is built only when the lookup found nothing, so a context that
            // already holds an attribute with this code gets no second one from this method.
            if (lastSeenAttributeId == null)
            {
                // The labels go in as Polish, English, German and Spanish, in that order. The
                // attribute is a DateTime shown with a single-line text control. availableForForm
                // is left at its default of true.
                var lastSeenAttribute = CreateAttribute(context, "AssetLastSeenDate", "Ostatnio widziany", "Last seen", "Zuletzt gesehen", "Visto por última vez", AttributeDataType.DateTime, SystemAttributeCode.AssetLastSeenDate, AttributeControlType.SingleLineText);

                // The builder itself adds the new attribute and commits it, before the config that
                // maps onto it has even been constructed.
                await context.AttributeDefinitionDAORepository.AddAsync(lastSeenAttribute);
                // Because of this commit, the attribute is saved before the reporting-date mapping
                // further down looks it up again by SystemAttributeCode.AssetLastSeenDate.
                await context.CommitAsync();
                // This takes the id that CreateAttribute generated with Guid.NewGuid, so
                // lastSeenAttributeId is non-null after this block whichever branch ran.
                lastSeenAttributeId = lastSeenAttribute.Id;
            }
            // The config's display name comes from the context's user language. Any language
            // without an arm here falls to the default and leaves Name as an empty string.
            var transl = context.UserLanguage switch
            {
                LanguageCode.EN_US => "Windows agent data synchronization",
                LanguageCode.PL_PL => "Synchronizacja danych agenta Windows",
                LanguageCode.DE_DE => "Synchronisierung der Windows-Agent-Daten",
                LanguageCode.ES_ES => "Sincronización de datos del agente de Windows",
                _ => "",
            };
            // Each config gets a fresh Guid, and nothing here checks for an existing config with
            // the same source type. The destination CI type id is looked up by system type code at
            // build time, and destination attribute ids below are resolved the same way and
            // converted to strings.
            var config = new DataSourceSynchronizationConfig
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SourceType = (int)Pelbefen.Shared.DataSourceType.Agent,
                SourceObjectType = (int)Pelbefen.Shared.AgentTypeEnum.WindowsAgent,
                DestinationObjectTypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(
                            SystemAssetCITypeCode.Workstation),
                DestinationBusinessObject = (int)Pelbefen.Shared.Common.BusinessObjectType.Asset,
                ObjectsIdentification = new DataSourceObjectsIdentification
                {
                    IdentificationAttributes = new List<DataSourceAttributePair>()
                    {
                        new DataSourceAttributePair
                        {
                            // The single identification pair uses the same fixed source and
                            // destination ids as the first field mapping, so this pair appears in
                            // both lists.
                            SourceAttribute = new DataSourceAttribute
                            {
                                Id = "28c121af-8699-45a8-a3b5-4ac72313b170" // machine ID
                            },
                            DestinationAttribute = new DataSourceAttribute
                            {
                                Id = "23a132d0-99df-485d-a0f6-b24a381261d0" // agent machine id
                            }
                        }
                    }
                },
                FieldMapping = new DataSourceFieldMapping
                {
                    Mappings = new List<DataSourceAttributePair>()
                    {
                        new DataSourceAttributePair
                        {
                            // Destination ids below are either fixed strings or
                            // GetAttributeIdBySystemCode results converted with ToString. When a
                            // lookup returns null, the ?. and ?? operators give the destination an
                            // empty-string Id instead of throwing. For example, if no
                            // AssetTeamViewerId attribute exists, that pair is still added with Id
                            // "".
                            SourceAttribute = new DataSourceAttribute
                            {
                                    Id = "28c121af-8699-45a8-a3b5-4ac72313b170" // machine ID
                            },
                            DestinationAttribute = new DataSourceAttribute
                            {
                                Id = "23a132d0-99df-485d-a0f6-b24a381261d0"// agent machine id
                            }
                        },
                        new DataSourceAttributePair
                        {
                           SourceAttribute = new DataSourceAttribute
                            {
                                 Id = "aeb6bf6f-4b46-46b5-954b-79128cc1ab6f" // Computer name
                            },
                            DestinationAttribute = new DataSourceAttribute
                            {
                                Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(
                                        SystemAttributeCode.AssetName))?.ToString() ?? ""
                            }
                        },
                        new DataSourceAttributePair
                        {
                           SourceAttribute = new DataSourceAttribute
                            {
                                Id = "67f3e3b1-e7f2-489f-a217-00e35859ff94" // serial number
                            },
                            DestinationAttribute = new DataSourceAttribute
                            {
                                 Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(
                                        SystemAttributeCode.AssetSerialNo))?.ToString() ?? ""
                            }
                        },
                        new DataSourceAttributePair
                        {
                            SourceAttribute = new DataSourceAttribute
                            {
                               Id = "a585f995-8d86-4e6d-9ea4-9f6f32d2f90a" // primary mac address
                            },
                            DestinationAttribute = new DataSourceAttribute
                            {
                                Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(
                                        SystemAttributeCode.AssetMacAddress))?.ToString() ?? ""
                            }
                        },
                         new DataSourceAttributePair
                        {
                            SourceAttribute = new DataSourceAttribute
                            {
                              Id = "50065505-b891-46e0-858a-850179b46cdc" //Model
                            },
                            DestinationAttribute = new DataSourceAttribute
                            {
                                 Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(
                                        SystemAttributeCode.AssetModel))?.ToString() ?? ""
                            }
                        },
                         new DataSourceAttributePair
                        {
                            SourceAttribute = new DataSourceAttribute
                            {
                              Id = "223c46dd-eed8-4579-ae57-c5995b196b11" //Manufacturer
                            },
                            DestinationAttribute = new DataSourceAttribute
                            {
                                  Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(
                                        SystemAttributeCode.AssetVendor))?.ToString() ?? ""
                            }
                        },
                        new DataSourceAttributePair
                        {
                            SourceAttribute = new DataSourceAttribute
                            {
                                Id = "4bd5682c-ad04-4bd5-a36e-38654ff39411" // version
                            },
                            DestinationAttribute = new DataSourceAttribute
                            {
                                Id = "65d05c6a-173e-4d1b-8d1d-3cae13b2ab4d" // agent version
                            }
                        },
                        new DataSourceAttributePair
                        {
                            SourceAttribute = new DataSourceAttribute
                            {
                                Id = "7b44de21-8191-444e-abae-9184c1ecb61a" //teamviewer Id
                            },
                            DestinationAttribute = new DataSourceAttribute
                            {
                                Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(
                                        SystemAttributeCode.AssetTeamViewerId))?.ToString() ?? ""
                            }

                        },
                         new DataSourceAttributePair
                        {
                            SourceAttribute = new DataSourceAttribute
                            {
                                Id = "fc0f8c99-516e-4eaa-8c2c-ff3d7b716f0f" // reporting date
                            },
                            DestinationAttribute = new DataSourceAttribute
                            {
                                 Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(
                                        SystemAttributeCode.AssetLastSeenDate))?.ToString() ?? ""
                            }
                        },
                    }
                },
                SynchronizationOptions = new DataSourceSyncOptions
                {
                    AutomaticCreation = true
                },
                IsActive = false,
                Module = (int)Pelbefen.Shared.Common.MHModule.Infrastructure,
                Name = transl,
                Sources = new DataSources
                {
                    SourceList = new List<DataSourceDefinition>()
                }
            };

            // The returned config has IsActive false, AutomaticCreation true and an empty
            // SourceList, so it is stored inactive and with no data source attached.
            return config;
        }

        /// <summary>
        /// Builds the Android agent config for the MobileDevice CI type. Unlike the Windows builder
        /// it creates no attributes, so a missing destination attribute simply yields an empty
        /// destination id. It produces ten field mappings: one with fixed ids and nine resolved by
        /// system attribute code.
        /// </summary>
        private async Task<DataSourceSynchronizationConfig> GetAgentAndroidConfig(DAOContext context)
        {
            // Only English, Polish and German have arms here. A user language such as ES_ES falls
            // to the default arm, and the config's Name is empty.
            var transl = context.UserLanguage switch
            {
                LanguageCode.EN_US => "Android agent data synchronization",
                LanguageCode.PL_PL => "Synchronizacja danych agenta Android",
                LanguageCode.DE_DE => "Synchronisieren Sie Ihren Android-Agenten",
                _ => "",
            };
            // Same shape as the Windows config, except for SourceObjectType (AndroidAgent) and the
            // destination CI type, which is looked up with SystemAssetCITypeCode.MobileDevice.
            var config = new DataSourceSynchronizationConfig
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SourceType = (int)Pelbefen.Shared.DataSourceType.Agent,
                SourceObjectType = (int)Pelbefen.Shared.AgentTypeEnum.AndroidAgent,
                DestinationObjectTypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(
                            SystemAssetCITypeCode.MobileDevice),
                DestinationBusinessObject = (int)Pelbefen.Shared.Common.BusinessObjectType.Asset,
                ObjectsIdentification = new DataSourceObjectsIdentification
                {
                    IdentificationAttributes = new List<DataSourceAttributePair>()
                    {
                        new DataSourceAttributePair
                        {
                            // Identification uses the same fixed machine-id pair as the Windows
                            // config. The same pair is repeated as the first field mapping below.
                            SourceAttribute = new DataSourceAttribute
                            {
                                Id = "28c121af-8699-45a8-a3b5-4ac72313b170" // machine ID
                            },
                            DestinationAttribute = new DataSourceAttribute
                            {
                                Id = "23a132d0-99df-485d-a0f6-b24a381261d0" // agent machine id
                            }
                        }
                    }
                },
                FieldMapping = new DataSourceFieldMapping
                {
                    Mappings = new List<DataSourceAttributePair>()
                    {
                        new DataSourceAttributePair
                        {
                            // The model, manufacturer and MAC source ids below are the same ones
                            // the Windows config uses, so both configs read those values from
                            // identical source attribute ids. The serial-number and name source
                            // ids differ between the two configs.
                            SourceAttribute = new DataSourceAttribute
                            {
                                Id = "28c121af-8699-45a8-a3b5-4ac72313b170" // machine ID
                            },
                            DestinationAttribute = new DataSourceAttribute
                            {
                                Id = "23a132d0-99df-485d-a0f6-b24a381261d0" // agent machine id
                            }
                        },
                        new DataSourceAttributePair
                        {
                            SourceAttribute = new DataSourceAttribute
                            {
                                Id = "a61e3623-01b6-476e-ae70-a0cf6e2f891a" // phone name
                            },
                            DestinationAttribute = new DataSourceAttribute
                            {
                                Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(
                                        SystemAttributeCode.AssetName))?.ToString() ?? ""
                            }
                        },
                        new DataSourceAttributePair
                        {
                            SourceAttribute = new DataSourceAttribute
                            {
                                Id = "50065505-b891-46e0-858a-850179b46cdc" // Model
                            },
                            DestinationAttribute = new DataSourceAttribute
                            {
                                Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(
                                        SystemAttributeCode.AssetModel))?.ToString() ?? ""
                            }
                        },
                        new DataSourceAttributePair
                        {
                            SourceAttribute = new DataSourceAttribute
                            {
                              Id = "223c46dd-eed8-4579-ae57-c5995b196b11" // Manufacturer
                            },
                            DestinationAttribute = new DataSourceAttribute
                            {
                                 Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(
                                        SystemAttributeCode.AssetVendor))?.ToString() ?? ""
                            }
                        },
                        new DataSourceAttributePair
                        {
                            SourceAttribute = new DataSourceAttribute
                            {
                                Id = "78a2b1f3-b32c-43c9-9d65-09d23f3cef35" // imei
                            },
                            DestinationAttribute = new DataSourceAttribute
                            {
                                 Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(
                                        SystemAttributeCode.AssetIMEINo))?.ToString() ?? ""
                            }
                        },
                          new DataSourceAttributePair
                        {
                            SourceAttribute = new DataSourceAttribute
                            {
                                Id = "64906c47-f313-4dc7-b8ed-b0a220cd1420" // serial number
                            },
                            DestinationAttribute = new DataSourceAttribute
                            {
                                 Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(
                                        SystemAttributeCode.AssetSerialNo))?.ToString() ?? ""
                            }
                        },
                          new DataSourceAttributePair
                        {
                            SourceAttribute = new DataSourceAttribute
                            {
                               Id = "a585f995-8d86-4e6d-9ea4-9f6f32d2f90a" // wifi mac address
                            },
                            DestinationAttribute = new DataSourceAttribute
                            {
                                Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(
                                        SystemAttributeCode.AssetMacAddress))?.ToString() ?? ""
                            }
                        },
                          new DataSourceAttributePair
                        {
                            SourceAttribute = new DataSourceAttribute
                            {
                                Id = "03e0faf9-2a48-4de8-9b66-6be42a4c6b63" // wifi ip
                            },
                            DestinationAttribute = new DataSourceAttribute
                            {
                                 Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(
                                        SystemAttributeCode.AssetIPv4Address))?.ToString() ?? ""
                            }
                        },
                        new DataSourceAttributePair
                        {
                            SourceAttribute = new DataSourceAttribute
                            {
                                Id = "3fb4d81d-218f-4389-83b0-99a58ca588d2" // Android version
                            },
                            DestinationAttribute = new DataSourceAttribute
                            {
                                  Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(
                                        SystemAttributeCode.AssetOperatingSystem))?.ToString() ?? ""
                            }
                        },
                        new DataSourceAttributePair
                        {
                            SourceAttribute = new DataSourceAttribute
                            {
                                Id = "90ae415a-8492-4c04-bfaa-857cfc059cd1" // user name
                            },
                            DestinationAttribute = new DataSourceAttribute
                            {
                                Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(
                                        SystemAttributeCode.AssetUsedBy))?.ToString() ?? ""
                            }
                        },

                    }
                },
                SynchronizationOptions = new DataSourceSyncOptions
                {
                    AutomaticCreation = true
                },
                IsActive = false,
                Module = (int)Pelbefen.Shared.Common.MHModule.Infrastructure,
                Name = transl,
                Sources = new DataSources
                {
                    SourceList = new List<DataSourceDefinition>()
                }
            };

            // Returned with AutomaticCreation true, IsActive false and an empty source list,
            // matching the Windows config's options.
            return config;
        }

        /// <summary>
        /// Builds the directory-service config. It uses ActiveDirectory as the source type and
        /// Workstation as the destination CI type, and it identifies objects by computer name
        /// against the AssetName attribute. It has four field mappings, and every destination id is
        /// resolved by system attribute code.
        /// </summary>
        private async Task<DataSourceSynchronizationConfig> GetDirectoryServiceConfig(DAOContext context)
        {
            // Covers English, Polish and German only. Any other language gives an empty Name.
            var transl = context.UserLanguage switch
            {
                LanguageCode.EN_US => "Sync deployment data from the directory service",
                LanguageCode.PL_PL => "Synchronizacja danych stanowiska z usługi katalogowej",
                LanguageCode.DE_DE => "Synchronisieren Sie Bereitstellungsdaten aus dem Verzeichnisdienst",
                _ => "",
            };
            // SynchronizationOptions is created below with no properties set. AutomaticCreation
            // therefore keeps the DataSourceSyncOptions default instead of the true that both
            // agent configs set.
            var config = new DataSourceSynchronizationConfig
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                SourceType = (int)Pelbefen.Shared.DataSourceType.ActiveDirectory,
                DestinationObjectTypeId = await context.AssetCITypesRepository.GetAssetCITypeIdBySystemTypeCode(
                            SystemAssetCITypeCode.Workstation),
                DestinationBusinessObject = (int)Pelbefen.Shared.Common.BusinessObjectType.Asset,
                ObjectsIdentification = new DataSourceObjectsIdentification
                {
                    IdentificationAttributes = new List<DataSourceAttributePair>()
                    {
                        new DataSourceAttributePair
                        {
                            // Unlike the agent configs, the identification destination here is
                            // resolved at build time, so a missing AssetName attribute leaves the
                            // pair with an empty-string destination Id. This computer-name source
                            // id differs from the one the Windows agent config maps to AssetName.
                            SourceAttribute = new DataSourceAttribute
                            {
                                Id = "95cae311-995f-466b-8ae9-d9114f48c20e" // Computer name
                            },
                            DestinationAttribute = new DataSourceAttribute
                            {
                                Id= (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(
                                        SystemAttributeCode.AssetName))?.ToString() ?? ""
                            }
                        }
                    }
                },
                FieldMapping = new DataSourceFieldMapping
                {
                    Mappings = new List<DataSourceAttributePair>()
                    {
                        new DataSourceAttributePair
                        {
                            // The identification pair is not repeated among these mappings. The
                            // mapped fields are only DNS name, organizational structure, operating
                            // system name and operating system version.
                            SourceAttribute = new DataSourceAttribute
                            {
                                Id = "3e631db6-89ef-451f-8111-8a3dbed21b62" // FQDN
                            },
                            DestinationAttribute = new DataSourceAttribute
                            {
                                Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(
                                        SystemAttributeCode.AssetDNSName))?.ToString() ?? ""
                            }
                        },
                        new DataSourceAttributePair
                        {
                            SourceAttribute = new DataSourceAttribute
                            {
                                Id = "4acaf449-b181-49c7-84f0-50fca61c80b4" // OU
                            },
                            DestinationAttribute = new DataSourceAttribute
                            {
                                Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(
                                        SystemAttributeCode.AssetOrganizationalStructure))?.ToString() ?? ""
                            }
                        },
                        new DataSourceAttributePair
                        {
                            SourceAttribute = new DataSourceAttribute
                            {
                                Id = "168be46e-ff14-47ec-a015-1f53c5da6c00" // os name
                            },
                            DestinationAttribute = new DataSourceAttribute
                            {
                                Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(
                                        SystemAttributeCode.AssetOperatingSystem))?.ToString() ?? ""
                            }
                        },
                        new DataSourceAttributePair
                        {
                            SourceAttribute = new DataSourceAttribute
                            {
                                Id = "3a4fbc9a-ced7-44b1-af15-79b89361ee31" // os version
                            },
                            DestinationAttribute = new DataSourceAttribute
                            {
                                Id = (await context.AttributeDefinitionDAORepository.GetAttributeIdBySystemCode(
                                        SystemAttributeCode.AssetOperatingSystemVersion))?.ToString() ?? ""
                            }
                        },
                    }
                },
                SynchronizationOptions = new DataSourceSyncOptions
                {
                },
                IsActive = false,
                Module = (int)Pelbefen.Shared.Common.MHModule.Infrastructure,
                Name = transl,
                Sources = new DataSources
                {
                    SourceList = new List<DataSourceDefinition>()
                }
            };

            // Returned with IsActive false and an empty source list, like the two agent configs.
            return config;
        }

        /// <summary>
        /// Builds an asset attribute definition for the CMDB module but does not add it; the caller
        /// has to add and commit it. Each call generates a new Guid, so two calls with the same
        /// code produce two distinct definitions.
        /// </summary>
        private static AttributeDefinition CreateAttribute(DAOContext context, string name, string label, string labelEn, string labelDe, string labelEs, AttributeDataType dataType, Guid code, AttributeControlType controlType, bool availableForForm = true)
        {
            // The translation key is built from name. With name "AssetLastSeenDate" it becomes
            // "AttributeDefinition_AssetLastSeenDate_Label". CreateSystem receives labelEn first
            // and then the value passed as label. Required and UserDefined are always false.
            // SystemAttributeCode is set from code, which is the value GetAgentWindowsConfig
            // searches by.
            return new AttributeDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                DataType = dataType,
                Name = name,
                Label = Translation.CreateSystem($"AttributeDefinition_{name}_Label", labelEn, label, labelDe, labelEs),
                Required = false,
                UserDefined = false,
                Module = (int)Pelbefen.Shared.Common.MHModule.CMDB,
                BusinessObject = (int)Pelbefen.Shared.Common.BusinessObjectType.Asset,
                SystemAttributeCode = code,
                ControlType = controlType,
                AvailableForForm = availableForForm
            };
        }
    }
}
