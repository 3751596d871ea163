namespace Pelbefen.Shared.DirectoryService
{
	using System.Collections.Generic;

	/// <summary>
	/// Each category starts with zeroed counters so callers can increment without null checks.
	/// </summary>
	public class DirectoryServiceSynchronizationResult
    {
        /// <summary>
        /// Messages collected during the synchronization run, in the order they are added.
        /// </summary>
        public List<string> Log { get; set; } = new List<string>();
        /// <summary>
        /// OU changes performed during synchronization
        /// </summary>
        public DirectoryServiceChange OUChanges { get; set; } = new DirectoryServiceChange();
        /// <summary>
        /// Person changes performed during synchronization
        /// </summary>
        public DirectoryServiceChange PersonChanges { get; set; } = new DirectoryServiceChange();
        /// <summary>
        /// Contact changes performed during synchronization
        /// </summary>
        public DirectoryServiceChange ContactChanges { get; set; } = new DirectoryServiceChange();
        /// <summary>
        /// User logon changes performed during synchronization
        /// </summary>
        public DirectoryServiceChange UserLoginChanges { get; set; } = new DirectoryServiceChange();
        /// <summary>
        /// User group changes performed during synchronization
        /// </summary>
        public DirectoryServiceChange UserGroupChanges { get; set; } = new DirectoryServiceChange();
        /// <summary>
        /// Workstation changes performed during synchronization
        /// </summary>
        public DirectoryServiceChange WorkstationChanges { get; set; } = new DirectoryServiceChange();
        /// <summary>
        /// OrganizationPerson changes performed during synchronization
        /// </summary>
        public DirectoryServiceChange OrganizationPersonChanges { get; set; } = new DirectoryServiceChange();
        /// <summary>
        /// ConfigurationItem changes performed during synchronization
        /// </summary>
        public DirectoryServiceChange ConfigurationItemChanges { get; set; } = new DirectoryServiceChange();
    }
}
