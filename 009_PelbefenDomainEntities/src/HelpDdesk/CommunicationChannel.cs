using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;

namespace Pelbefen.Domain.Entities.HelpDdesk
{
    using System;

    public class CommunicationChannel : BaseModel, INameable, ICloneable
    {
        /// <summary>
        /// ¡Obsolete! Use the new JSON filed Name, with the Common components.
        /// </summary>
        [Obsolete]
        public string NameOld { get; set; }
        /// <summary>
        /// These languages should match the aliases that the user provided, in case of not provided,
        /// should be taken from the configured languages at the application level.
        /// </summary>
        public Translation Name { get; set; }
        public Guid? NameId { get; set; }
        public Guid? SystemCode { get; set; }

        public string GetName(LanguageCode languageCode)
        {
            // A missing translation object or missing text yields an empty string, never null.
            return this.Name?.GetText(languageCode) ?? "";
        }

        public object Clone()
        {
            // MemberwiseClone is shallow, so the clone shares the same Translation instance as the
            // source.
            return this.MemberwiseClone();
        }
    }
}
