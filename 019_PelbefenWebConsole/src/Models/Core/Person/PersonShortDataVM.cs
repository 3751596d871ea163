using System.Text;

namespace Pelbefen.Web.Console.Models.Core.Person
{
    /// <summary>
    /// Represents a view model for short person data, including name, contact details, and job information.
    /// </summary>
    public class PersonShortDataVM
    {
        /// <summary>
        /// Gets or sets the first name of the person.
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// Gets or sets the last name of the person.
        /// </summary>
        public string LastName { get; set; }

        /// <summary>
        /// Gets or sets the email address of the person.
        /// </summary>
        public string EmailAddress { get; set; }

        /// <summary>
        /// Gets or sets the mobile phone number of the person.
        /// </summary>
        public string MobilePhone { get; set; }

        /// <summary>
        /// Gets or sets the stationary (landline) phone number of the person.
        /// </summary>
        public string StationaryPhone { get; set; }

        /// <summary>
        /// Gets or sets the job title of the person.
        /// </summary>
        public string JobTitle { get; set; }

        /// <summary>
        /// Gets or sets the department of the person.
        /// </summary>
        public string Department { get; set; }

        /// <summary>
        /// Gets or sets the organizational structure of the person.
        /// </summary>
        public string OrganizationalStructure { get; set; }

        /// <summary>
        /// Gets or sets the location structure of the person.
        /// </summary>
        public string LocationStructure { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="PersonShortDataVM"/> class using the specified DTO.
        /// </summary>
        /// <param name="dto">The source data transfer object containing person short data.</param>
        public PersonShortDataVM(DTO.Core.Person.PersonShortDataDto dto)
        {
            // Every field is copied as is, with no trimming or null checks; a null dto throws
            // here.
            FirstName = dto.FirstName;
            LastName = dto.LastName;
            EmailAddress = dto.EmailAddress;
            MobilePhone = dto.MobilePhone;
            StationaryPhone = dto.StationaryPhone;
            JobTitle = dto.JobTitle;
            Department = dto.Department;
            OrganizationalStructure = dto.OrganizationalStructure;
            LocationStructure = dto.LocationStructure;
        }

        /// <summary>
        /// Generates a tooltip string containing the person's contact and job information.
        /// </summary>
        /// <returns>A formatted string with person details separated by new lines.</returns>
        public string ToToolTipInfo()
        {
            // Lines are joined with "\n" alone, so the tooltip uses bare line feeds on every
            // platform. Each optional part is skipped when null or empty, so no blank lines
            // appear.
            StringBuilder sb = new StringBuilder();
            // The name line is always written, even when both names are null; then it is a single
            // space.
            sb.Append($"{FirstName} {LastName}");
            if (!string.IsNullOrEmpty(EmailAddress))
            {
                sb.Append(
                    $"\n{EmailAddress}");
            }

            // Both phones share one line as "mobile / stationary"; when only one is set it gets
            // its own line, and when neither is set there is no phone line.
            if (!string.IsNullOrEmpty(MobilePhone) && !string.IsNullOrEmpty(StationaryPhone))
            {
                sb.Append(
                    $"\n{MobilePhone} / {StationaryPhone}");
            }
            else if (!string.IsNullOrEmpty(MobilePhone))
            {
                sb.Append(
                    $"\n{MobilePhone}");
            }
            else if (!string.IsNullOrEmpty(StationaryPhone))
            {
                sb.Append(
                    $"\n{StationaryPhone}");
            }

            // The remaining fields keep a fixed order of job title, department, organizational
            // structure and location structure. Moving a block changes the order of lines in the
            // tooltip.
            if (!string.IsNullOrEmpty(JobTitle))
            {
                sb.Append(
                    $"\n{JobTitle}");
            }

            if (!string.IsNullOrEmpty(Department))
            {
                sb.Append(
                    $"\n{Department}");
            }

            if (!string.IsNullOrEmpty(OrganizationalStructure))
            {
                sb.Append(
                    $"\n{OrganizationalStructure}");
            }

            if (!string.IsNullOrEmpty(LocationStructure))
            {
                sb.Append(
                    $"\n{LocationStructure}");
            }
            return sb.ToString();
        }
    }
}
