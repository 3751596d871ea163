/*
 * Reads the informational version and description attributes of an assembly, either one passed in
 * or the one holding the code that read the public property. Each lookup takes the first matching
 * attribute and yields null when there is none.
 */
using System.Diagnostics;
using System.Reflection;

namespace Pelbefen.Shared;

public static class AssemblyAttributes
{
    public static string? InformationalVersion => AssemblyAttributes.GetInformationalVersion(DeclaringAssembly);
    public static string? Description => AssemblyAttributes.GetDescription(DeclaringAssembly);
    /// <summary>
    /// Frame 0 is this getter, 1 is DeclaringAssembly, 2 is InformationalVersion or Description, so
    /// frame 3 is the method that read that property.
    /// </summary>
    private static Type DeclaringType => new StackTrace().GetFrame(3)!.GetMethod()!.DeclaringType!;
    private static Assembly DeclaringAssembly => DeclaringType.Assembly;

    private static string? GetInformationalVersion(Type type)
    {
        return AssemblyAttributes.GetInformationalVersion(type.Assembly);
    }

    public static string? GetInformationalVersion(Assembly assembly)
    {
        return ((AssemblyInformationalVersionAttribute?)AssemblyAttributes.GetAttributes(
            assembly, typeof(AssemblyInformationalVersionAttribute)))
            ?.InformationalVersion;
    }

    private static string? GetDescription(Type type)
    {
        return AssemblyAttributes.GetDescription(type.Assembly);
    }

    public static string? GetDescription(Assembly assembly)
    {
        return ((AssemblyDescriptionAttribute?)AssemblyAttributes.GetAttributes(
            assembly, typeof(AssemblyDescriptionAttribute)))
            ?.Description;
    }

    private static object? GetAttributes(Assembly assembly, Type assemblyAttributeType)
    {
        var attributes = assembly.GetCustomAttributes(assemblyAttributeType, true);
        // Only the first match is used, and an assembly without the attribute yields null, not an
        // error.
        return attributes.Length == 0 ? null : attributes[0];
    }
}
