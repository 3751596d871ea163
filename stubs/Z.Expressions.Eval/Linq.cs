// Stands in for the LINQ dynamic methods of Z.Expressions.Eval (OrderByDynamic, OrderByDescendingDynamic,
// which it puts in System.Linq): the key selector returns expression text over "x" (e.g. "x.Name"),
// evaluated for each item, handed on to DynamicExpresso.
using DynamicExpresso;

namespace System.Linq;

public static class EvalLinqExtensions
{
    public static IOrderedEnumerable<T> OrderByDynamic<T>(this IEnumerable<T> source, Func<T, string> keySelector)
    {
        return source.OrderBy(item => EvaluateKey(item, keySelector), Comparer<object?>.Default);
    }

    public static IOrderedEnumerable<T> OrderByDescendingDynamic<T>(this IEnumerable<T> source, Func<T, string> keySelector)
    {
        return source.OrderByDescending(item => EvaluateKey(item, keySelector), Comparer<object?>.Default);
    }

    private static object? EvaluateKey<T>(T item, Func<T, string> keySelector)
    {
        var interpreter = new Interpreter();
        // The item's own type, so its members resolve even when T is object.
        interpreter.SetVariable("x", item, item?.GetType() ?? typeof(T));
        return interpreter.Eval(keySelector(item));
    }
}
