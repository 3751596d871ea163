/*
 * Untyped view of a data-access result: its status, the data as objects, and paging values keyed
 * by name.
 */
using System.Collections.Generic;
using Pelbefen.Utilities;

namespace Pelbefen.DataAccess.Core.Helpers
{
    public interface IDataAccessResult
    {
        ResultStatus Status { get; }
        IEnumerable<object> GetData();
        Dictionary<string, int> Paging { get; }
    }
}
