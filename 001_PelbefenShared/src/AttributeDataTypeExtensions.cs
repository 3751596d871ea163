using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Shared
{
    

    /// <summary>
    /// Helper extensions for AttributeDataType
    /// </summary>
    public static class AttributeDataTypeExtensions
    {
        /// <summary>
        /// Determines whether the attribute represents a form placeholder (no data)
        /// </summary>
        public static bool IsFormPlaceholder(this AttributeDataType @this) =>
            @this == AttributeDataType.FormPlaceholderCIRelationType ||
            @this == AttributeDataType.FormPlaceholderCITypeAndRelationType ||
            @this == AttributeDataType.FormPlaceholderCIAndRelationType;
    }
}
