/*
 * Settings for a single-select tree control: one optional selected id, key, control name and the
 * controller and action it calls.
 */
using System;

namespace Pelbefen.Web.Console.Models.Common
{
    public class SingleSelectTreeVM
    {
        public SingleSelectTreeVM() { }
        public SingleSelectTreeVM(string key)
        {
            Key = key;
        }
        public Guid? Value { get; set; }
        public string Key { get; set; }
        public string ControlName { get; set; }
        public string ControllerName { get; set; }
        public string ActionName { get; set; }

        // Disable or ennable tree view for editing
        public bool Enabled { get; set; } 
    }
}
