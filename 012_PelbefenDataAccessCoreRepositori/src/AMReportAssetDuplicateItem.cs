/*
 * Pairs an optional property name with an optional value of any type.
 */
using Pelbefen.Shared;

namespace Pelbefen.DataAccess.Core.Repositories;

public class AMReportAssetDuplicateItem
{
    public string? Property { get; set; }
    public object? Value { get; set; }
}
