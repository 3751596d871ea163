/*
 * Copies attribute values from a directory-service object onto any object according to a list of
 * field mappings. MapFromDirectoryServiceObjectToObject walks the mappings in list order. It reads
 * each value through TryGetDirectoryServicePropertyValue, which calls
 * GetDirectoryServicePropertyValue and turns any exception into false, and then writes the value
 * to a public property by reflection. GetDirectoryServicePropertyValue picks the read by the
 * mapping's integer DataType and falls back to a string read for unmatched types. Mappings that
 * fail to read or write are skipped without error.
 */
using Pelbefen.Shared.DirectoryService;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Pelbefen.Shared.Domain;
using Pelbefen.Shared.Domain.Discovery;
using Pelbefen.Domain.Entities.Synchronization;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Utilities.DataQueries;
using Newtonsoft.Json;

namespace Pelbefen.BusinessLogic.Settings.Services
{
    using Domain = Pelbefen.Domain.Entities.Synchronization;

    public class AdFieldMappingService
    {
        private readonly List<Domain.DirectoryServiceFieldMapping> mappings;

        public AdFieldMappingService(List<Domain.DirectoryServiceFieldMapping> mappings)
        {
            this.mappings = mappings;
        }

        public void MapFromDirectoryServiceObjectToObject(IDomainObject domainUser, object obj)
        {
            foreach (var mapping in mappings)
            {
                object x;
                if (TryGetDirectoryServicePropertyValue(mapping, domainUser, out x))
                {
                    // Keeps only what follows the first dot of DomainField: "User.Mail" gives
                    // "Mail", "A.B.C" gives "B.C", which is looked up as one name and not as a
                    // path, and a field with no dot gives an empty name.
                    var actualField = new string(mapping.DomainField.SkipWhile(c => c != '.').Skip(1).ToArray());

                    try
                    {
                        // The null-conditional calls skip targets with no such public property or
                        // no public setter, and a value of the wrong type makes Invoke throw,
                        // which the catch discards.
                        obj.GetType().GetProperty(actualField)?.GetSetMethod()?.Invoke(obj, new object[] { x });
                    }
                    catch
                    {
                        // skip
                    }

                }
            }
        }

        public bool TryGetDirectoryServicePropertyValue(Domain.DirectoryServiceFieldMapping m, IDomainObject o, out object value)
        {
            value = null;
            try
            {
                value = GetDirectoryServicePropertyValue(m, o);
            }
            catch
            {
                return false;
            }
            return true;
        }

        public object GetDirectoryServicePropertyValue(Domain.DirectoryServiceFieldMapping m, IDomainObject o)
        {
            if (m.DataType == (int)DirectoryServiceDataType.StringArray)
            {
                // Multi-valued strings are joined with newlines, so {"a","b"} becomes "a\nb"; a
                // null array makes string.Join throw, and the Try wrapper reports that as false.
                return string.Join("\n", o.Property<string[]>(m.DirectoryServiceField));
            }
            else if (m.DataType == (int)DirectoryServiceDataType.String)
            {
                return o.Property<string>(m.DirectoryServiceField);
            }
            else if (m.DataType == (int)DirectoryServiceDataType.Integer32)
            {
                return o.Property<int>(m.DirectoryServiceField);
            }
            else if (m.DataType == (int)DirectoryServiceDataType.Integer8)
            {
                return o.Property<Integer8>(m.DirectoryServiceField).DateTimeValue;
            }
            else if (m.DataType == (int)DirectoryServiceDataType.Sid)
            {
                // A null SID becomes an empty string instead of null.
                return o.Property<System.Security.Principal.SecurityIdentifier>(m.DirectoryServiceField)?.ToString() ?? "";
            }
            else if (m.DataType == (int)DirectoryServiceDataType.Guid)
            {
                return o.Property<Guid>(m.DirectoryServiceField);
            }
            else if (m.DataType == (int)DirectoryServiceDataType.Binary)
            {
                return o.Property<byte[]>(m.DirectoryServiceField);
            }
            else
            {
                return o.Property<string>(m.DirectoryServiceField);
            }
        }

    }
}
