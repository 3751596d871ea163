/*
 * Edits a contacts profile, whose stored JSON holds a list of contact files and the
 * ReplaceAllExistingContacts flag. Files already saved are read from dto.Parameters by the dto
 * constructor, and new uploads sit in FileUpload. GetSerializedParams merges both into
 * ContactFiles before it serializes.
 */
using Newtonsoft.Json;
using Pelbefen.Web.Console.Models.Others;
using Pelbefen.Web.DTO.AgentsInventory.MobileAgents.MobileDeviceProfile;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.MobileAgentProfiles
{
    public class ContactFileToSerialized
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }

    public class ContactsProfileToSerialized
    {
        public List<ContactFileToSerialized> ContactFiles { get; set; }
        public bool ReplaceAllExistingContacts { get; set; }
    }

    public class ContactsProfileParamsVM : BaseProfileParamsVM
    {
        public List<ContactFileToSerialized> ContactFiles { get; set; }

        public SelectAttachmentsVM FileUpload { get; set; }

        [Display(Name = "Replace all existing contacts")]
        public bool ReplaceAllExistingContacts { get; set; }

        public ContactsProfileParamsVM() : base()
        {
            ContactFiles = new List<ContactFileToSerialized>();
        }

        /// <summary>
        /// Repeats the empty-list setup done by this() and adds the attachment picker, bound to the
        /// given controller and tenant.
        /// </summary>
        public ContactsProfileParamsVM(string controller, Guid tenantId) : this()
        {
            ContactFiles = new List<ContactFileToSerialized>();
            this.FileUpload = new SelectAttachmentsVM("Others/SelectAttachmentsView", controller, tenantId);
        }

        public ContactsProfileParamsVM(MobileDeviceProfileDto dto, string controller, Guid tenantId) : this(controller, tenantId)
        {
            this.Id = dto.Id;
            this.Name = dto.Name;
            var deserialized = JsonConvert.DeserializeObject<ContactsProfileToSerialized>(dto.Parameters);
            // dto.Parameters must contain a ContactFiles array, because the loop does not check it
            // for null. Each saved file is copied into a fresh ContactFileToSerialized.
            foreach (var contactFile in deserialized.ContactFiles)
            {
                this.ContactFiles.Add(new ContactFileToSerialized { Id = contactFile.Id, Name = contactFile.Name });
            }
            this.Description = dto.Description;
            this.ReplaceAllExistingContacts = deserialized.ReplaceAllExistingContacts;
        }

        public override int ProfileType
        {
            get
            {
                return (int)Pelbefen.Shared.AgentsInventory.MobileDeviceProfileType.Contacts;
            }
        }

        public string GetSerializedParams()
        {
            // The null-conditional Count makes the comparison false when FileUpload or its id list
            // is null, so nothing is added. Otherwise ids and FileResourceNames are read in
            // parallel by index, so the names list must be at least as long. New entries are
            // appended to ContactFiles itself, after the loaded files; for example, 2 saved files
            // plus 1 upload serialize as 3.
            for (var i = 0; i < FileUpload?.FileResourceIds?.Count; i++)
            {
                ContactFiles.Add(new ContactFileToSerialized
                {
                    Id = FileUpload.FileResourceIds[i],
                    Name = FileUpload.FileResourceNames[i]
                });
            }

            return JsonConvert.SerializeObject(new ContactsProfileToSerialized
            {
                ContactFiles = this.ContactFiles,
                ReplaceAllExistingContacts = this.ReplaceAllExistingContacts
            });
        }
    }
}
