/*
 * Shared input model for creating and updating contacts, checked through DataAnnotations
 * attributes. Only Name is required. Every other text field is capped at 255 characters except
 * Description, which allows 2048. The {0} and {1} placeholders in the messages are filled with the
 * property name and the limit. It has no fax, web address, proxy e-mail or external key fields;
 * those appear only on ContactDto.
 */
using System.ComponentModel.DataAnnotations;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.Contact;

public class ContactForManipulationDto : BaseDto
{
    /// <summary>
    /// Rejects null, empty and whitespace-only names, because Required does not allow empty strings
    /// by default.
    /// </summary>
    [Required(ErrorMessage = "You should fill out a {0}.")]
    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string Name { get; set; }

    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string EmailAddress { get; set; }

    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string MobilePhone { get; set; }

    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string StationaryPhone { get; set; }

    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string AddressCity { get; set; }

    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string AddressStreet { get; set; }

    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string AddressZipCode { get; set; }

    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string AddressProvince { get; set; }

    [MaxLength(255, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string AddressCountry { get; set; }

    /// <summary>
    /// Uses a longer limit than the other fields: 2048 characters pass and 2049 fail.
    /// </summary>
    [MaxLength(2048, ErrorMessage = "The {0} shouldn't have more than {1} characters.")]
    public string Description { get; set; }
    /// <summary>
    /// Carries no validation attributes of its own.
    /// </summary>
    public List<AttributeValueForManipulationDto> AttributeValues { get; set; }
}
