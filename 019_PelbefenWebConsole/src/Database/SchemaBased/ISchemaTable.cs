/*
 * Extends ITable with the variable schema type its values belong to.
 */
using System;

namespace Pelbefen.Web.Console.Database.SchemaBased
{
    public interface ISchemaTable : ITable
    {
        public Pelbefen.Shared.VariableSchemaTypes Schema { get; }
    }
}
