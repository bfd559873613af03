/*
 * Declares the attributes that mark a class as delimited or fixed-width and mark properties as
 * ignored, sized, padded or formatted. The writer finds them by type name and reads their
 * constructor arguments by position, not through these properties.
 */
using System;
namespace ValraLin.CsvHelper
{
    [AttributeUsage(AttributeTargets.Class)]
    public class CsvDelimiterAttribute : Attribute
    {
        public CsvDelimiterAttribute(string delimiter)
        {
            Delimiter = delimiter;
        }
        public string Delimiter { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CsvFixedWidth : Attribute
    {
        public CsvFixedWidth()
        { }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class CsvIgnoreAttribute : Attribute
    {
        public CsvIgnoreAttribute()
        { }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class CsvLengthAttribute : Attribute
    {
        /// <summary>
        /// With only a length, Filler stays '\0' and the writer sees no fill character, so
        /// delimited output is not padded, while fixed-width output pads with spaces.
        /// </summary>
        public CsvLengthAttribute(int length)
        {
            Length = length;
        }
        public CsvLengthAttribute(int length, char filler)
        {
            Length = length;
            Filler = filler;
        }
        /// <summary>
        /// The writer reads arguments by position: length first, then filler, then leftfill.
        /// </summary>
        public CsvLengthAttribute(int length, char filler, bool leftfill)
        {
            Length = length;
            Filler = filler;
            LeftFill = leftfill;
        }

        public int Length { get; }
        public char Filler { get; }
        public bool LeftFill { get; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class CsvFormatAttribute : Attribute
    {
        /// <summary>
        /// The text goes inside "{0:...}", so "0.00" turns 3.5 into "3.50" under a culture with a
        /// dot separator.
        /// </summary>
        public CsvFormatAttribute(string format)
        {
            Format = format;
        }
        public string Format { get; }
    }
}
