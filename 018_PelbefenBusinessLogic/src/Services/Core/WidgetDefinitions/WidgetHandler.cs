/*
 * Gives each widget type a handler that takes its settings as a JSON string, deserializes them
 * with Newtonsoft.Json into a typed settings object, and passes that to a subclass hook. The
 * non-generic base lets handlers with different settings and data types be stored and called
 * through one type; the generic layer fixes the type name at construction and does the JSON step,
 * so subclasses only build data and validate.
 */
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Shared.Dashboards;

namespace Pelbefen.BusinessLogic.Services.Core.WidgetDefinitions
{
    public abstract class WidgetHandler
    {
        public abstract string WidgetTypeName { get; }
        

        public abstract CommandResult ValidateParameters(string parameters);
        public abstract object? GetData(string? parameters);
    }

    public abstract class WidgetHandler<TParameters, TData> : WidgetHandler
        where TParameters : WidgetParameters
        where TData : WidgetData
    {
        public WidgetHandler(string widgetType)
        {
            WidgetTypeName = widgetType;
        }

        public override string WidgetTypeName { get; }

        public override object? GetData(string? parameters)
        {
            // Deserializes with Newtonsoft.Json's default settings, so JSON properties missing
            // from the settings type are ignored. Null settings are read as "{}", the defaults.
            TParameters? params1 = JsonConvert.DeserializeObject<TParameters>(parameters ?? "{}");
            return OnGetData(params1);
        }

        public override CommandResult ValidateParameters(string parameters)
        {
            // Unlike GetData, there is no "{}" fallback here, so the string goes to the
            // deserializer as is.
            TParameters params1 = JsonConvert.DeserializeObject<TParameters>(parameters);
            return OnValidateParameters(params1);
        }

        protected abstract CommandResult OnValidateParameters(TParameters parameters);
        protected abstract TData? OnGetData(TParameters parameters);
    }
}
