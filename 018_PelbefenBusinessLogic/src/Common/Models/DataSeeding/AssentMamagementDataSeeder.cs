/*
 * Seeds asset management basics: three asset states, a last-asset-auto-number configuration entry,
 * four asset management event definitions, a rename of the existing event with code 14, and a
 * default asset grid view. Everything goes into one commit. The asset states store their names in
 * all four languages at once, so they do not depend on the user language. The event names come
 * from the user-language branch (English, Polish, German or Spanish) and stay empty for any other
 * language. Event 14 is changed only for English, Polish or German, and only if it exists.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.AssetState;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    internal class AssentMamagementDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            LanguageCode userLanguage = context.UserLanguage;
            LanguageCode EN = LanguageCode.EN_US;
            LanguageCode PL = LanguageCode.PL_PL;
            LanguageCode DE = LanguageCode.DE_DE;
            LanguageCode ES = LanguageCode.ES_ES;

            // These four names go to the event definitions below, in the same order as they are
            // declared.
            string transl1 = "";
            string transl2 = "";
            string transl3 = "";
            string transl4 = "";

            if (userLanguage == EN)
            {
                transl1 = "Assigning a manager";
                transl2 = "Assigning a user";
                transl3 = "Returning an asset";
                transl4 = "Retiring an asset";
            }
            else if (userLanguage == PL)
            {
                transl1 = "Przypisanie zarządzającego";
                transl2 = "Przypisanie używającego";
                transl3 = "Zwrot zasobu";
                transl4 = "Zlikwidowanie zasobu";
            }
            else if (userLanguage == DE)
            {
                transl1 = "Zuweisung eines Managers zu einer Ausgabe";
                transl2 = "Zuweisung eines Benutzers zu einer Ausgabe";
                transl3 = "Rückgabe eines Vermögenswertes";
                transl4 = "Außerbetriebnahme eines Vermögenswertes";
            }
            else if (userLanguage == ES)
            {
                transl1 = "Asignación de un gerente";
                transl2 = "Asignación de un usuario";
                transl3 = "Devolución de un activo";
                transl4 = "Retiro de un activo";
            }

            // Each state gets one name per language (English, Polish, German, Spanish), a hex
            // colour string and a SystemAssetStateCode stored as SystemStateCode.
            await context.AssetStateRepository.AddAsync(CreateAssetState("In use", "W użyciu", "In Benutzung", "En uso", "#00897b", SystemAssetStateCode.InUse, context));
            await context.AssetStateRepository.AddAsync(CreateAssetState("In a warehouse", "W magazynie", "In einem Lagerhaus", "En el almacén", "#9b5000", SystemAssetStateCode.InWarehouse, context));
            await context.AssetStateRepository.AddAsync(CreateAssetState("Decommissioned/Disposal", "Zlikwidowany/Zutylizowany", "Außerbetriebnahme/Entsorgung", "Desmantelado / Eliminación", "#f1566a", SystemAssetStateCode.Liquidated, context));
            // The value is stored as the string "-1" because Configuration.Value takes a string.
            await context.Configuration.AddAsync(CreateConfiguration(ConfigurationKey.LastAssetAutoNumber, "-1", context));

            // Event codes are literal ints, and the AssetManagement module is cast to int for the
            // factory.
            await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(21, (int)Pelbefen.Shared.Common.MHModule.AssetManagement, transl1, context));
            await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(22, (int)Pelbefen.Shared.Common.MHModule.AssetManagement, transl2, context));
            await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(56, (int)Pelbefen.Shared.Common.MHModule.AssetManagement, transl3, context));
            await context.EventDefinitionRepository.AddAsync(CreateEventDefinition(23, (int)Pelbefen.Shared.Common.MHModule.AssetManagement, transl4, context));
            // For Spanish or any other language, event 14 is left unchanged.
            if (userLanguage == EN)
            {
                // Takes the first result for code 14 and moves it into the AssetManagement module
                // under a new name. When nothing is found, nothing is edited.
                var edR = (await context.EventDefinitionRepository.GetByCode(14)).Data.FirstOrDefault();
                if (edR != null)
                {
                    edR.Module = (int)Pelbefen.Shared.Common.MHModule.AssetManagement;
                    edR.Name = "Registration of a new resource";
                    await context.EventDefinitionRepository.EditAsync(edR);
                }
            }
            else if (userLanguage == PL)
            {
                var edR = (await context.EventDefinitionRepository.GetByCode(14)).Data.FirstOrDefault();
                if (edR != null)
                {
                    edR.Module = (int)Pelbefen.Shared.Common.MHModule.AssetManagement;
                    edR.Name = "Rejestracja nowego zasobu";
                    await context.EventDefinitionRepository.EditAsync(edR);
                }
            }
            else if (userLanguage == DE)
            {
                var edR = (await context.EventDefinitionRepository.GetByCode(14)).Data.FirstOrDefault();
                if (edR != null)
                {
                    edR.Module = (int)Pelbefen.Shared.Common.MHModule.AssetManagement;
                    edR.Name = "Registrierung einer neuen Ressource";
                    await context.EventDefinitionRepository.EditAsync(edR);
                }
            }

            await context.UIViewDefinition.AddAsync(CreateUiViewDefinition(context));
            await context.CommitAsync();
        }

        /// <summary>
        /// The same new Guid serves as the entity Id and as the suffix of the translation key
        /// "AssetState_Name" + id. Each state therefore gets its own key, tied to its Id.
        /// </summary>
        private static AssetState CreateAssetState(string nameEn, string namePl, string nameDe, string nameEs, string color, Guid? code, DAOContext context)
        {
            Guid id = Guid.NewGuid();
            return new AssetState()
            {
                Id = id,
                DralaDexId = context.DralaDexId,
                Name = Translation.CreateSystem("AssetState_Name" + id.ToString(), nameEn, namePl, nameDe, nameEs),
                Color = color,
                SystemStateCode = code
            };
        }

        /// <summary>
        /// Builds a plain key/value row scoped to the context's DralaDexId.
        /// </summary>
        private static Configuration CreateConfiguration(string key, string value, DAOContext context)
        {
            return new Configuration
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Key = key,
                Value = value
            };
        }

        /// <summary>
        /// Builds an event definition with the given code, module and name; Description is set to
        /// "".
        /// </summary>
        private static Domain.Entities.Core.EventDefinition CreateEventDefinition(int eventCode, int module, string name, DAOContext context)
        {
            return new Domain.Entities.Core.EventDefinition()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Module = module,
                Code = eventCode,
                Name = name,
                Description = "",
            };
        }

        /// <summary>
        /// Builds a predefined default agent grid view with ViewCode "GridAssets", not bound to any
        /// user identity. It holds one UI configuration and one data filter, both taking their
        /// values from BaseUIViewData defaults. The configuration key matches ViewCode. DefaultCode
        /// is a new Guid on each call.
        /// </summary>
        private static Domain.Entities.UserConfiguration.UIViewDefinition CreateUiViewDefinition(DAOContext context)
        {
            return new Domain.Entities.UserConfiguration.UIViewDefinition
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                IsDefault = true,
                IsUserDefined = false,
                IsAgent = true,
                IsUser = false,
                Name = "Default template",
                UIConfigurations = new List<Domain.Entities.UserConfiguration.UIConfiguration>
                {
                    new()
                    {
                        // Each nested configuration and filter gets its own Id but shares the
                        // view's DralaDexId.
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Key = "GridAssets",
                        Value = BaseUIViewData.UIViewConfigurationAssetsDefault,
                    }
                },
                UIViewDataFilters = new List<Domain.Entities.UserConfiguration.UIViewDataFilter>
                {
                    new()
                    {
                        Id = Guid.NewGuid(),
                        DralaDexId = context.DralaDexId,
                        Key = "AssetDataFilter",
                        Value = BaseUIViewData.UIViewDataFilterAssetsDefault,
                    }
                },
                UserIdentityId = null,
                ViewCode = "GridAssets",
                ViewType = UIViewType.Grid,
                DefaultCode = Guid.NewGuid(),
                IsPredefined = true,
            };
        }

    }
}
