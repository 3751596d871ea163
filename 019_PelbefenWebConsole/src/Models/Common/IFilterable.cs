/*
 * Marks a filterable item by its optional Guid Id, settable by callers.
 */
using System;

namespace Pelbefen.Web.Console.Models.Common
{
    public interface IFilterable
    {
        Guid? Id { get; set; }
    }
}
