/*
 * Holds class-level CSV settings read from attributes and checks that delimited output has a
 * delimiter.
 */
using System;
using System.Reflection;

namespace ValraLin.CsvHelper
{
    public class ClassDefinition
    {
        public string Delimiter { get; set; }
        public bool FixedWidth { get; set; }
        public void FindErrors()
        {
            // Fixed-width output needs no delimiter, so only delimited mode with a null or empty
            // one fails.
            if (!FixedWidth && String.IsNullOrEmpty(Delimiter))
                throw new CustomAttributeFormatException("No delimiter defined");
        }

        public bool WriteHeader { get; set; } = true;
    }
}
