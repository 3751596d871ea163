namespace Pelbefen.Web.DTO.Core.DocumentFormDefinition
{
    /// <summary>
    /// Link between one document type and one form definition.
    /// </summary>
    public class DocumentFormDefinitionDto : DTO.Common.BaseDto
    {
        /// <summary>
        /// Gets the unique identifier.
        /// </summary>
        /// <value>
        /// The unique identifier.
        /// </value>
        public Guid Id { get; set; }
        /// <summary>
        /// Gets the type of the document.
        /// </summary>
        /// <value>
        /// The type of the document.
        /// </value>
        public Guid DocumentTypeId { get; set; }
        /// <summary>
        /// Gets the form definition identifier.
        /// </summary>
        /// <value>
        /// The form definition identifier.
        /// </value>
        public Guid FormDefinitionId { get; set; }
    }
}
