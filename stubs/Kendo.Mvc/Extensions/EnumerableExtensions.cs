// Stands in for Kendo.Mvc.Extensions.EnumerableExtensions (Telerik UI for ASP.NET Core).
namespace Kendo.Mvc.Extensions;

public static class EnumerableExtensions
{
    /// <summary>
    /// Each item followed by all its descendants (depth first); a null child list is skipped.
    /// </summary>
    public static IEnumerable<TSource> SelectRecursive<TSource>(this IEnumerable<TSource> source, Func<TSource, IEnumerable<TSource>> recursiveSelector)
    {
        if (source == null)
        {
            yield break;
        }

        var stack = new Stack<IEnumerator<TSource>>();
        stack.Push(source.GetEnumerator());

        try
        {
            while (stack.Count > 0)
            {
                var enumerator = stack.Peek();
                if (!enumerator.MoveNext())
                {
                    stack.Pop().Dispose();
                    continue;
                }

                var item = enumerator.Current;
                yield return item;

                var children = recursiveSelector(item);
                if (children != null)
                {
                    stack.Push(children.GetEnumerator());
                }
            }
        }
        finally
        {
            while (stack.Count > 0)
            {
                stack.Pop().Dispose();
            }
        }
    }
}
