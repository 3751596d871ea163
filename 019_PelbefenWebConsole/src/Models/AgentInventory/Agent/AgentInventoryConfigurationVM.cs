 /*
  * Translates between agent identification field names and four boolean flags.
  * SetInitialIdentificationFlags reads names into the flags, and
  * GetAgentIdentificationFieldsFromFlags turns set flags back into names, always in the order
  * NetworkName, MotherBoardSerialNumber, HddSerialNumber, ServiceTag.
  */
 using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.AgentInventory.Agent
{
    public class AgentInventoryConfigurationVM
    {
        public bool ServiceTagIdentificationFlag { get; set; }
        public bool NetworkNameIdentificationFlag { get; set; }
        public bool MotherboardSerialNumberIdentificationFlag { get; set; }
        public bool HddSerialNumberIdentificationFlag { get; set; }
        /// <summary>
        /// Each flag is true only if its name appears exactly, compared case-sensitively; unknown
        /// or repeated entries are ignored, and a null array makes Any throw.
        /// </summary>
        public void SetInitialIdentificationFlags(string[] configData)
        {
            // The name is built by dropping "IdentificationFlag" from the property name, e.g.
            // HddSerialNumberIdentificationFlag gives HddSerialNumber.
            NetworkNameIdentificationFlag = configData.Any(x => x == nameof(NetworkNameIdentificationFlag).Replace("IdentificationFlag", ""));
            // This is a literal with a capital B, because stripping the suffix from the property
            // name would give "MotherboardSerialNumber", which would not match.
            MotherboardSerialNumberIdentificationFlag = configData.Any(x => x == "MotherBoardSerialNumber");
            HddSerialNumberIdentificationFlag = configData.Any(x => x == nameof(HddSerialNumberIdentificationFlag).Replace("IdentificationFlag", ""));
            ServiceTagIdentificationFlag = configData.Any(x => x == nameof(ServiceTagIdentificationFlag).Replace("IdentificationFlag", ""));
        }
        public List<String> GetAgentIdentificationFieldsFromFlags()
        {
            List<String> indentificationFields = new List<string>();

            if (NetworkNameIdentificationFlag)
                indentificationFields.Add(nameof(NetworkNameIdentificationFlag).Replace("IdentificationFlag", ""));
            if (MotherboardSerialNumberIdentificationFlag)
                indentificationFields.Add("MotherBoardSerialNumber");
            if (HddSerialNumberIdentificationFlag)
                indentificationFields.Add(nameof(HddSerialNumberIdentificationFlag).Replace("IdentificationFlag", ""));
            if (ServiceTagIdentificationFlag)
                indentificationFields.Add(nameof(ServiceTagIdentificationFlag).Replace("IdentificationFlag", ""));
            return indentificationFields;
        }
    }
}
