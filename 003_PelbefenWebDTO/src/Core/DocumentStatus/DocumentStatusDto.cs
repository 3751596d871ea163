namespace Pelbefen.Web.DTO.Core.DocumentStatus
{
    /// <summary>
    /// Read model of a document status; Color holds its display colour as a string.
    /// </summary>
    public class DocumentStatusDto : DTO.Common.BaseDto
    {
        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        /// <value>
        /// The unique identifier.
        /// </value>
        public Guid Id { get; set; }
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string? Name { get; set; }
        /// <summary>
        /// Gets or sets the system status code.
        /// </summary>
        /// <value>
        /// The system status code.
        /// </value>
        public Guid? SystemStatusCode { get; set; }
        /// <summary>
        /// Gets or sets the color.
        /// </summary>
        /// <value>
        /// The color.
        /// </value>
        public string? Color { get; set; }
    }
}
