/*
 * Holds per-property column settings and a list that checks them against the class settings. The
 * writer fills these from reflection and calls FindErrors before every use.
 */
using System;
using System.Reflection;

namespace ValraLin.CsvHelper
{
    class FieldDefinitionList : System.Collections.Generic.List<FieldDefinition>
    {
        public void FindErrors(ClassDefinition cd)
        {
            foreach (var f in this)
            {
                if (f.Ignore)
                    continue;
                // In fixed-width mode each column needs a length, because without one
                // FixFieldWidth would return the value unpadded and break the column layout.
                if (cd.FixedWidth && f.Length == 0)
                    throw new CustomAttributeFormatException("Field [" + f.Property + "] has no length defined, while FixedWidth is enabled");
                // The name starts as the property name, so this only fails when an attribute set
                // it to an empty or blank value.
                if (String.IsNullOrWhiteSpace(f.Name))
                    throw new CustomAttributeFormatException("Field [" + f.Property + "] Name is empty");
            }
        }
    }
    class FieldDefinition
    {
        internal bool Ignore { get; set; } = false;

        internal string Name { get; set; }
        internal string Property { get; set; }
        internal string Format { get; set; }
        internal int Length { get; set; }
        /// <summary>
        /// This stays null unless a length attribute has a second argument, and Record pads
        /// delimited values only when it is set.
        /// </summary>
        internal string FillCharacter { get; set; }
        internal bool LeftFill { get; set; }
        internal Type PropertyType { get; set; }

        /// <summary>
        /// Properties that fail this test get no column in the output.
        /// </summary>
        internal bool IsSimpleType { get => General.IsSimple(PropertyType); }
        internal bool HasFormat() => !String.IsNullOrEmpty(Format);
    }
}
