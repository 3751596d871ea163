/*
 * Holds a named file storage record with a type, a configuration string that nothing here
 * interprets, and a Default flag; the three-argument constructor assigns a fresh Id and leaves
 * Default false.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Pelbefen.Domain.Entities.Resources
{
    public class FileRepository : BaseModel
    {
        public string Name { get; set; }

        public string Configuration { get; set; }

        public FileRepositoryType Type { get; set; }

        public bool Default { get; set; }

        public FileRepository() { }

        public FileRepository(string name, string configuration, FileRepositoryType type)
        {
            this.Id = Guid.NewGuid();
            this.Name = name;
            this.Configuration = configuration;
            this.Type = type;
        }
    }
}
