/*
 * Records a chain of named include paths taken from member-access lambdas and turns it into a
 * tree. Each Include or ThenInclude call creates a new node whose Parent is the previous node, so
 * the last node of a fluent chain leads back to the root. GetIncludeStructure walks from the root
 * to the last node. It attaches each non-nested node to the root and each nested node to the most
 * recently attached node, skipping names already present at that level, and returns the root.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Pelbefen.Utilities.Others.Includeables;

/// <summary>
/// The type parameters exist only to type the fluent Include and ThenInclude overloads; all state
/// lives in the base class.
/// </summary>
public class Includeable<TBase, T> : Includeable
{
    public Includeable(string? name = null, bool nested = false)
        : base()
    {
        Name = name;
        Nested = nested;
    }
}

public class Includeable
{

    public Includeable? Parent { get; set; }

    public string? Name { get; protected set; }

    public bool Nested { get; protected set; }

    public List<Includeable> Childs { get; } = new();

    /// <summary>
    /// Adds the child unless a child with the same Name already exists, and reports whether it was
    /// added; two null names count as duplicates.
    /// </summary>
    public bool AddInclude(Includeable includable)
    {
        if (!Childs.Any(inc => inc.Name == includable.Name))
        {
            Childs.Add(includable);
            return true;
        }

        return false;

    }


    /// <summary>
    /// Yields this node and then each Parent up to the root, so the reversed sequence starts at the
    /// root.
    /// </summary>
    private IEnumerable<Includeable> GetFlatList()
    {
        Includeable inc = this;
        while (inc != null)
        {
            yield return inc;
            inc = inc.Parent;
        }
    }

    private IEnumerable<Includeable> GetFlatListReversed()
    {
        return GetFlatList().Reverse();
    }

    public Includeable GetIncludeStructure()
    {
        // The root of the chain is the node with no Parent; it becomes the tree and keeps any
        // children it already had.
        var completeIncludes = GetFlatListReversed().First();

        var incs = GetFlatListReversed().Skip(1).ToList();
        Includeable addTo = null;
        foreach (var inc in incs)
        {
            if (!inc.Nested)
            {
                if (completeIncludes.AddInclude(inc))
                {
                    addTo = inc;
                }
            }
            else
            {
                // addTo is the node most recently attached; when a name is a duplicate, addTo
                // stays unchanged.
                if (addTo.AddInclude(inc))
                {
                    addTo = inc;
                }
            }
        }

        return completeIncludes;
    }



    /// <summary>
    /// Starts a chain for T with object as the current type, so the first Include takes lambdas on
    /// T.
    /// </summary>
    public static Includeable<T, object> Empty<T>()
    {
        return new Includeable<T, object>();
    }


};

public static class IncludeableExtensions
{
    public static Includeable<TBase, TProperty> Include<TBase, T, TProperty>(
        this Includeable<TBase, T> @this,
        Expression<Func<TBase, List<TProperty>>> selector)
        where TBase : class
        where T : class
        where TProperty : class
    {
        // Include takes selectors rooted at TBase and marks the node as not nested, so it attaches
        // to the root; the List overload carries the element type forward.
        return new Includeable<TBase, TProperty>(GetMemberName(selector))
        {
            Parent = @this
        };
    }

    public static Includeable<TBase, TProperty> Include<TBase, T, TProperty>(
        this Includeable<TBase, T> @this,
        Expression<Func<TBase, TProperty>> selector)
        where TBase : class
        where T : class
        where TProperty : class
    {
        return new Includeable<TBase, TProperty>(GetMemberName(selector))
        {
            Parent = @this
        };
    }

    public static Includeable<TBase, TProperty> ThenInclude<TBase, T, TProperty>(
        this Includeable<TBase, T> @this,
        Expression<Func<T, List<TProperty>>> selector)
        where TBase : class
        where T : class
        where TProperty : class
    {
        // ThenInclude takes selectors rooted at the current type T and marks the node as nested,
        // so it attaches under the previous include.
        return new Includeable<TBase, TProperty>(GetMemberName(selector), nested: true)
        {
            Parent = @this
        };
    }

    public static Includeable<TBase, TProperty> ThenInclude<TBase, T, TProperty>(
        this Includeable<TBase, T> @this,
        Expression<Func<T, TProperty>> selector)
        where TBase : class
        where T : class
        where TProperty : class
    {
        return new Includeable<TBase, TProperty>(GetMemberName(selector), nested: true)
        {
            Parent = @this
        };
    }

    private static string GetMemberName<T, TProperty>(
       Expression<Func<T, TProperty>> expression)
    {
        // The lambda body must be a plain member access, or the cast throws InvalidCastException;
        // only the last member is named, so x => x.A.B gives "B".
        return ((MemberExpression)expression.Body).Member.Name;
    }
}
