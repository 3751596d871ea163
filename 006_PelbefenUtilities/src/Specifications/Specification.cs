using System.Linq.Expressions;

namespace Pelbefen.Utilities.Specifications;

/// <summary>
/// A filter over T kept as an expression, so repositories can hand it to IQueryable.Where.
/// </summary>
public abstract class Specification<T>
{
    public abstract Expression<Func<T, bool>> ToExpression();
}
