// Stands in for Z.Expressions.Eval (Z.Expressions.Eval): evaluates a C# expression text with
// named variables, handed on to DynamicExpresso.
using DynamicExpresso;

namespace Z.Expressions;

public static class Eval
{
    /// <summary>
    /// Evaluates code with each dictionary entry bound as a variable of that name and converts
    /// the result to T.
    /// </summary>
    public static T Execute<T>(string code, IDictionary<string, object?> parameters)
    {
        var interpreter = new Interpreter();
        if (parameters != null)
        {
            foreach (var (name, value) in parameters)
            {
                // A null value gets the object type, so member access on it is late-bound.
                interpreter.SetVariable(name, value, value?.GetType() ?? typeof(object));
            }
        }
        var result = interpreter.Eval(code);
        return result is T typed ? typed : (T)Convert.ChangeType(result, typeof(T));
    }
}
