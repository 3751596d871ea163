/*
 * Backs the modal for managing a protocol definition's languages. It holds the selected language,
 * the available and current languages, and the lists of languages to add and to remove.
 */
using Pelbefen.Shared;
using System;
using System.Collections.Generic;

namespace Pelbefen.Web.Console.Models.AssetManagement.Protocol
{
    public class SelectLanguageVM : ModalContentVM
    {
        public Guid? ProtocolDefinitionId { get; set; }

        public LanguageCode LanguageCode { get; set; }

        /// <summary>
        /// Each list starts empty, so binding and views get an empty list instead of null.
        /// </summary>
        public List<LanguageCode> AvailableLanguages { get; set; } = new();

        public List<LanguageCode> ProtocolLanguages { get; set; } = new();

        public List<LanguageCode> ProtocolLanguagesToAdd { get; set; } = new();

        public List<LanguageCode> ProtocolLanguagesToRemove { get; set; } = new();

        public SelectLanguageVM() : base("ProtocolDefinitions/SelectLanguageView")
        {
        }
    }
}
