/*
 * Loads variable values for a table whose schema type decides which API endpoint and typed list
 * specificator are used. Each DataBuilder overload resolves that pair through GetArguments and
 * reduces any dependant rows to their Ids. It then calls the endpoint's Container.List with the
 * filter, those Id arrays and the specificator. The schema is read on every load, not cached at
 * construction.
 */
using Pelbefen.Shared;
using Pelbefen.Web.ApiClient;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Pelbefen.Web.Console.Database.SchemaBased
{
    public class SchemaTable : ContextTable<VariableValue, ISchemaTable, ISchemaColumn>, ISchemaTable
    {
        /// <summary>
        /// Because of the public setter, a new value takes effect on the next DataBuilder call;
        /// data already loaded is not affected.
        /// </summary>
        public VariableSchemaTypes Schema { get; set; }
        public SchemaTable(Dictionary<ContextColumns, ISchemaColumn> columns, VariableSchemaTypes schema) : base(typeof(VariableValue), columns)
        {
            Schema = schema;
        }

        /// <summary>
        /// With no dependants, only the filter and the specificator narrow the list.
        /// </summary>
        protected override IContext<VariableValue> DataBuilder(ApiContextFilter filter)
        {
            var arguments = GetArguments();
            var context = arguments.apiEndpoint.Container.List(filter, arguments.specificator);
            return context;
        }
        /// <summary>
        /// Only the Ids of the first dependant set are forwarded, as the variable Id array; the
        /// other fields of those rows are ignored.
        /// </summary>
        protected override IContext<VariableValue> DataBuilder(ApiContextFilter filter, CommonLiteListDTO[] dependant1)
        {
            var arguments = GetArguments();
            var variableId = dependant1.Select(x => x.Id).ToArray();
            var context = arguments.apiEndpoint.Container.List(filter, variableId, arguments.specificator);
            return context;
        }
        /// <summary>
        /// The second dependant set is reduced to Ids and passed as scope Ids, right after the
        /// variable Ids from the first set.
        /// </summary>
        protected override IContext<VariableValue> DataBuilder(ApiContextFilter filter, CommonLiteListDTO[] dependant1, CommonLiteListDTO[] dependant2)
        {
            var arguments = GetArguments();
            var variableId = dependant1.Select(x => x.Id).ToArray();
            var scopeIds = dependant2.Select(x => x.Id).ToArray();
            var context = arguments.apiEndpoint.Container.List(filter, variableId, scopeIds, arguments.specificator);
            return context;
        }
        /// <summary>
        /// Several schemas share one pair: Double and Decimal both use the double endpoint, and
        /// UInt64, Byte and SByte all use the integral endpoint. Binnary uses the base
        /// VariableValue type. Any other schema value throws NotSupportedException when data is
        /// loaded, not when the table is constructed.
        /// </summary>
        private (Pelbefen.Shared.EndpointLists apiEndpoint, Pelbefen.Shared.ValueTypeListVariables<Pelbefen.Web.DTO.Properties.SchemaBased.VariableValue> specificator) GetArguments()
        {
            var (apiEndpoint, specificator) = Schema switch
            {
                VariableSchemaTypes.String => (EndpointLists.StringVariableValue, ValueTypeListVariables<VariableValueString>.Value),
                VariableSchemaTypes.Double => (EndpointLists.DoubleVariableValue, ValueTypeListVariables<VariableValueDouble>.Value),
                VariableSchemaTypes.UInt64 => (EndpointLists.IntVariableValue, ValueTypeListVariables<VariableValueIntegral>.Value),
                VariableSchemaTypes.Byte => (EndpointLists.IntVariableValue, ValueTypeListVariables<VariableValueIntegral>.Value),
                VariableSchemaTypes.Decimal => (EndpointLists.DoubleVariableValue, ValueTypeListVariables<VariableValueDouble>.Value),
                VariableSchemaTypes.SByte => (EndpointLists.IntVariableValue, ValueTypeListVariables<VariableValueIntegral>.Value),
                VariableSchemaTypes.Async => (EndpointLists.AsyncVariableValue, ValueTypeListVariables<VariableValueAsync>.Value),
                VariableSchemaTypes.Bool => (EndpointLists.BoolVariableValue, ValueTypeListVariables<VariableValueBool>.Value),
                VariableSchemaTypes.Binnary => (EndpointLists.BinnaryVariableValue, ValueTypeListVariables<VariableValue>.Value),
                _ => throw new NotSupportedException()
            };
            return ((apiEndpoint, specificator));
        }
    }
}
