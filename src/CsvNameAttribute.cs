/*
 * Attaches a single read-only name string to a property.
 */
using System;

namespace ValraLin.CsvHelper
{
    /// <summary>
    /// Defaults allow at most one per property.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class CsvNameAttribute : Attribute
    {
        public CsvNameAttribute(string name)
        {
            Name = name;
        }
        public string Name { get; }
    }
}
