/*
 * Seeds the asset management dashboard in four stages. First it creates five report definitions:
 * three counters filtered by asset state and two pie charts. Next it adds a grid view and a widget
 * definition for each report, then one default agent dashboard that places the five widgets. The
 * grid views and widget definitions take the report Ids, and the dashboard placements take the
 * widget definition Ids. Every entity carries the context's DralaDexId, and the user language
 * picks the counter titles and pie field titles.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Dashboards;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// The private static factories below only build objects. Nothing is stored until SeedDataAsync
    /// adds the objects and commits them.
    /// </summary>
    public class AssetManagementDashboardDataSeeder : IDataSeeder
    {
        /// <summary>
        /// Each step is awaited before the next starts. The three CommitAsync calls split the work
        /// into three batches: the reports, then the views with the widget definitions, then the
        /// dashboard.
        /// </summary>
        public async Task SeedDataAsync(DAOContext context)
        {
            // The language only picks the five transl values. Report, widget and translation names
            // are always passed in all four languages.
            LanguageCode code = context.UserLanguage;

            const LanguageCode EN = LanguageCode.EN_US;
            const LanguageCode PL = LanguageCode.PL_PL;
            const LanguageCode DE = LanguageCode.DE_DE;
            // Any language other than the three matched below leaves all five titles at these
            // initial values.
            string transl1 = "";
            string transl2 = "";
            string transl3 = "";
            string transl4 = "";
            string transl5 = "";

            // transl1 to transl3 become the Title and Text of the three counters, and transl4 and
            // transl5 become the FieldTitle of the two pies.
            if (code == EN)
            {
                transl1 = "Assets in warehouse";
                transl2 = "Assets liquidated";
                transl3 = "Assets in use";
                transl4 = "Asset type";
                transl5 = "Asset state";
            }
            else if (code == PL)
            {
                transl1 = "Zasoby w magazynie";
                transl2 = "Zasoby zlikwidowane";
                transl3 = "Zasoby w użyciu";
                transl4 = "Typ zasobu";
                transl5 = "Stan zasobu";
            }
            else if (code == DE)
            {
                transl1 = "Vermögenszähler im Lager";
                transl2 = "Vermögenswerte liquidiert";
                transl3 = "Genutzte Vermögenswerte";
                transl4 = "Asset-Typ";
                transl5 = "Anlagenstatus";
            }

            // Pobierz ID stanów
            var inWarehouseId = await context.AssetStateRepository.GetAssetStateIdByCode(SystemAssetStateCode.InWarehouse);
            // Each state id fills the HorizonFilter.AssetStateId equality filter of its counter.
            // It is passed into the Guid? parameter of CreateWhCounterReport.
            var liquidatedId = await context.AssetStateRepository.GetAssetStateIdByCode(SystemAssetStateCode.Liquidated);
            var inUseId = await context.AssetStateRepository.GetAssetStateIdByCode(SystemAssetStateCode.InUse);

            // 1. Definicje raportów
            var counterAssetsInWarehouse = CreateWhCounterReport(
                "CounterAssetsInWarehouse", "Licznik zasobów w magazynie", "Assets counter in warehouse", "Vermögenszähler im Lager", "Activos en el almacén",
                transl1, inWarehouseId, "#9b5000", "fa-duotone fa-warehouse", context);

            // After the key come the Polish, English, German and Spanish names, then the
            // user-language title, the state id, a hex colour and the icon classes.
            var counterAssetsLiquidated = CreateWhCounterReport(
                "CounterAssetsLiquidated", "Licznik zasobów zlikwidowanych", "Assets counter liquidated", "Vermögenswerte gegen Liquidation", "Cantidad de activos eliminados",
                transl2, liquidatedId, "#9d0000", "fa-duotone fa-trash", context);

            var counterAssetsInUse = CreateWhCounterReport(
                "CounterAssetsInUse", "Licznik zasobów w użyciu", "Assets counter in use", "Bestandszähler in Gebrauch", "Cantidad de activos en uso",
                transl3, inUseId, "#3f6ba1", "fa-duotone fa-hand", context);

            // The pie template puts the title in Title and Text and the field title in FieldTitle.
            // The category field goes into both CategoryField and Field, with fixed colour #3f6ba1
            // and no filter. The title here is a fixed Polish string, while the field title
            // follows the user language. In PL this gives FieldTitle Typ zasobu and CategoryField
            // AssetTypeId.
            var pieAssetsByType = CreateWhPieReport(
                "PieAssetsByType", "Wykres kołowy zasobów w podziale na typ", "Assets pie chart by type", "Assets-Kreisdiagramm nach Typ", "Activos por tipo (gráfico circular)",
                "Zasoby w podziale na typ", transl4, "AssetTypeId", context);

            var pieAssetsByState = CreateWhPieReport(
                "PieAssetsByState", "Wykres kołowy zasobów w podziale na stan", "Assets pie chart by state", "Vermögens-Kreisdiagramm nach Bundesland", "Activos por estado (gráfico circular)",
                "Zasoby w podziale na stan", transl5, "AssetStateId", context);

            // Zapisz je w repozytorium
            await context.ReportDefinitionRepository.AddAsync(counterAssetsInWarehouse);
            await context.ReportDefinitionRepository.AddAsync(counterAssetsLiquidated);
            await context.ReportDefinitionRepository.AddAsync(counterAssetsInUse);
            await context.ReportDefinitionRepository.AddAsync(pieAssetsByType);
            await context.ReportDefinitionRepository.AddAsync(pieAssetsByState);

            // Commits the five reports before any view or widget that carries their Ids is added.
            await context.CommitAsync();

            // 2. UI View Definitions (Grids wyświetlające te raporty)
            await context.UIViewDefinition.AddAsync(CreateGridView(counterAssetsInWarehouse.Id, context));
            // Each report gets one default, predefined agent grid view with a new Id and
            // DefaultCode. The ViewCode is ReportGridAssets plus the report Id with hyphens
            // replaced by underscores. For example, 0f8fad5b-d9cb-469f-a165-70867728950e gives
            // ReportGridAssets0f8fad5b_d9cb_469f_a165_70867728950e.
            await context.UIViewDefinition.AddAsync(CreateGridView(counterAssetsLiquidated.Id, context));
            await context.UIViewDefinition.AddAsync(CreateGridView(counterAssetsInUse.Id, context));
            await context.UIViewDefinition.AddAsync(CreateGridView(pieAssetsByType.Id, context));
            await context.UIViewDefinition.AddAsync(CreateGridView(pieAssetsByState.Id, context));

            // 3. Widget Definitions
            var counterAssetsInWarehouse_W = CreateWidgetDef("Zasoby w magazynie", "Assets in warehouse", "Vermögenswerte im Lager", " Activos en el almacén", counterAssetsInWarehouse.Id, context);
            // Each widget definition has type ReportWidget, IsUser set and Parameters of the form
            // {"ReportId":"<report id>"}. Its title translation is keyed
            // WidgetDefinition_Report<report id>_Title. Titles are given in Polish, English,
            // German, Spanish order, but the factory passes English first to
            // Translation.CreateSystem.
            var counterAssetsLiquidated_W = CreateWidgetDef("Zasoby zlikwidowane", "Assets liquidated", "Vermögen liquidiert", "Activos eliminados", counterAssetsLiquidated.Id, context);
            var counterAssetsInUse_W = CreateWidgetDef("Zasoby w użyciu", "Assets in use", "Vermögenswerte in verwendet", "Activos en uso", counterAssetsInUse.Id, context);
            var pieAssetsByType_W = CreateWidgetDef("Zasoby z podziałem na typ", "Assets by type", "Vermögenswerte nach Typ", "Activos por tipo", pieAssetsByType.Id, context);
            var pieAssetsByState_W = CreateWidgetDef("Zasoby z podziałem na stan", "Assets by state", "Vermögen nach Bundesland", " Activos por estado", pieAssetsByState.Id, context);

            await context.WidgetDefinitionRepository.AddAsync(counterAssetsInWarehouse_W);
            await context.WidgetDefinitionRepository.AddAsync(counterAssetsLiquidated_W);
            await context.WidgetDefinitionRepository.AddAsync(counterAssetsInUse_W);
            await context.WidgetDefinitionRepository.AddAsync(pieAssetsByType_W);
            await context.WidgetDefinitionRepository.AddAsync(pieAssetsByState_W);

            // Commits the grid views and widget definitions together.
            await context.CommitAsync();

            // 4. Dashboard
            var dashboard = CreateAgentDashboard(context);

            // Dodajemy je do kolekcji obiektu Dashboard
            dashboard.Widgets.Add(CreateDashboardWidget(counterAssetsInWarehouse_W.Id, 2, 0, 2, 1, context));
            // Arguments are x, y, width, height. The counters share row 0, one row high: in use at
            // columns 0-1, warehouse at 2-3, liquidated at 4-5. The pies start at row 1 with
            // height 5, covering columns 0-2 and 3-5.
            dashboard.Widgets.Add(CreateDashboardWidget(counterAssetsLiquidated_W.Id, 4, 0, 2, 1, context));
            dashboard.Widgets.Add(CreateDashboardWidget(counterAssetsInUse_W.Id, 0, 0, 2, 1, context));
            dashboard.Widgets.Add(CreateDashboardWidget(pieAssetsByType_W.Id, 0, 1, 3, 5, context));
            dashboard.Widgets.Add(CreateDashboardWidget(pieAssetsByState_W.Id, 3, 1, 3, 5, context));

            // The placements travel only inside the dashboard's Widgets collection; none is added
            // to a repository on its own.
            await context.DashboardRepository.AddAsync(dashboard);
            await context.CommitAsync();
        }

        /// <summary>
        /// Builds the default agent dashboard for the AssetManagement module with a new Id. Its
        /// Widgets list starts empty so SeedDataAsync can fill it.
        /// </summary>
        private static Dashboard CreateAgentDashboard(DAOContext context)
        {
            return new Dashboard
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = $"Default Agent Template",
                Description = "Default Agent",
                IsDefault = true,
                IsAgent = true,
                IsUser = false,

                Widgets = new List<DashboardWidget>(),
                Module = MHModule.AssetManagement,
            };
        }

        /// <summary>
        /// Stores widgetId as DefinitionId, so the placement points at a widget definition, and
        /// copies x, y, width and height unchanged. No Id is set here.
        /// </summary>
        private static DashboardWidget CreateDashboardWidget(Guid widgetId, int x, int y, int width, int height, DAOContext context)
        {
            return new DashboardWidget
            {
                DralaDexId = context.DralaDexId,
                DefinitionId = widgetId,
                X = x,
                Y = y,
                Width = width,
                Height = height
            };
        }

        /// <summary>
        /// Builds a Counter report on Asset objects by filling a JSON template. {0} is the state id
        /// inside the escaped Filters string, {1} the colour, {2} the title for both Title and
        /// Text, and {3} the icon. CategoryField, Name and MetricsItemTitle stay fixed. For
        /// example, CounterAssetsLiquidated with #9d0000 gives the key
        /// ReportDefinition_CounterAssetsLiquidated_Name, Color #9d0000, and a filter of
        /// AssetStateId equal to the liquidated id.
        /// </summary>
        private static ReportDefinition CreateWhCounterReport(string name, string namePl, string nameEn, string nameDe, string nameEs,
                                                              string title, Guid? assetStateId, string color, string icon, DAOContext context) => new()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = Translation.CreateSystem($"ReportDefinition_{name}_Name", nameEn, namePl, nameDe, nameEs),
            ChartType = ChartType.Counter,
            Module = ChartReportModule.AssetManagement,
            BusinessObject = (int)BusinessObjectType.Asset,
            ReportType = (int)Pelbefen.Shared.Reports.ReportTypeEnum.UserDefined,
            DataParameters = """{"CategoryField":"AssetTypeId","Field":null,"Aggregate":"0","MetricsItem":"ASSET","Name":"Typ zasobu","Title":"{2}","Filters":"{\"logic\":\"and\",\"filters\":[{\"field\":\"HorizonFilter.AssetStateId\",\"value\":\"{0}\",\"operator\":\"eq\"}]}","IsStacked":false,"IsGrouped":false,"ConditionValue":0.0,"Condition":null,"Text":"{2}","Color":"{1}","Icon":"{3}","CategoryFieldTitle":null,"FieldTitle":null,"MetricsItemTitle":"Ilość Zasób","AggregateField":null,"SubAggregateField":null,"DateAggregate":null}"""
                 .Replace("{0}", assetStateId.ToString() ?? "")
                 .Replace("{1}", color)
                 .Replace("{2}", title)
                 .Replace("{3}", icon)
        };

        // METODA DO CREATE PIE REPORTU
        private static ReportDefinition CreateWhPieReport(string name, string namePl, string nameEn, string nameDe, string nameEs,
                                                          string title, string fieldTitle, string categoryField, DAOContext context) => new()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Name = Translation.CreateSystem($"ReportDefinition_{name}_Name", nameEn, namePl, nameDe, nameEs),
            ChartType = ChartType.Pie,
            Module = ChartReportModule.AssetManagement,
            BusinessObject = (int)BusinessObjectType.Asset,
            ReportType = (int)Pelbefen.Shared.Reports.ReportTypeEnum.UserDefined,
            DataParameters = """{"CategoryField":"{2}","Field":"{2}","Aggregate":"0","MetricsItem":"ASSET","Name":null,"Title":"{0}","Filters":null,"IsStacked":false,"IsGrouped":false,"ConditionValue":0.0,"Condition":null,"Text":"{0}","Color":"#3f6ba1","Icon":"fa-user-chart","CategoryFieldTitle":null,"FieldTitle":"{1}","MetricsItemTitle":"Ilość Zasób","AggregateField":null,"SubAggregateField":null,"DateAggregate":null}"""
                 .Replace("{0}", title)
                 .Replace("{1}", fieldTitle)
                 .Replace("{2}", categoryField)
        };

        // METODA DO CREATE WIDGETA
        private static WidgetDefinition CreateWidgetDef(string titlePl, string titleEn, string titleDe, string titleEs, Guid reportId, DAOContext context) => new()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            Type = "ReportWidget",
            Title = Translation.CreateSystem($"WidgetDefinition_Report{reportId}_Title", titleEn, titlePl, titleDe, titleEs),
            Parameters = $@"{{""ReportId"":""{reportId}""}}",
            IsUser = true
        };

        // METODA DO CREATE GRID VIEWA
        private static UIViewDefinition CreateGridView(Guid reportId, DAOContext context) => new()
        {
            Id = Guid.NewGuid(),
            DralaDexId = context.DralaDexId,
            IsDefault = true,
            IsUserDefined = false,
            IsAgent = true,
            IsUser = false,
            Name = "Default template",
            UIConfigurations = new List<UIConfiguration>(),
            UIViewDataFilters = new List<UIViewDataFilter>(),
            UserIdentityId = null,
            ViewCode = $"ReportGridAssets{reportId.ToString().Replace("-", "_")}",
            ViewType = UIViewType.NORMAL,
            DefaultCode = Guid.NewGuid(),
            IsPredefined = true
        };
    }
}
