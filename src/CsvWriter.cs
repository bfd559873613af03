/*
 * Turns objects of type T into delimited or fixed-width text lines and appends them to a file.
 * Attributes on T become a ClassDefinition and property attributes become a FieldDefinitionList,
 * both built lazily by reflection and checked again on every access. Record formats one item from
 * those definitions, and Write adds the header once before the first record and then appends each
 * record. WriteFooter appends optional closing text. Each write opens the file anew with
 * File.AppendAllText, so the only state kept between calls is the filename, the header text and
 * whether the header was written.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace ValraLin.CsvHelper
{
    public class CsvWriter<T>
    {
        private readonly string m_Filename;
        private bool m_HeaderWritten;
        private string m_HeaderText;

        /// <summary>
        /// An existing file is deleted so that the later appends start from an empty file.
        /// </summary>
        public CsvWriter(string filename)
        {
            m_Filename = filename;
            if (File.Exists(m_Filename))
                File.Delete(m_Filename);
        }

        /// <summary>
        /// No filename is set, so only the string-building members such as Record have a use here,
        /// as SingleRecord does.
        /// </summary>
        public CsvWriter()
        {
        }

        FieldDefinitionList m_FieldDefinitionList;

        /// <summary>
        /// Rows come first, then WriteFooter, which writes nothing here, as this new writer has no
        /// FooterText. The header is written by the first row, so an empty list gives no header.
        /// </summary>
        public static void Write(List<T> list, string filename)
        {
            var csv = new CsvWriter<T>(filename);
            csv.Write(list);
            csv.WriteFooter();
        }

        public static string SingleRecord(T item)
        {
            var csv = new CsvWriter<T>();
            return csv.Record(item);
        }

        /// <summary>
        /// FindErrors runs on every access, not only on the first build, so each header or record
        /// call checks the definitions again and may throw CustomAttributeFormatException.
        /// </summary>
        FieldDefinitionList FieldDefinitions
        {
            get
            {
                if (m_FieldDefinitionList == null)
                    m_FieldDefinitionList = GetAttributeValues();
                m_FieldDefinitionList.FindErrors(Definition);
                return m_FieldDefinitionList;
            }
        }

        ClassDefinition m_ClassDefinition;

        /// <summary>
        /// Reading this also checks the delimiter rule each time, so a type with neither attribute
        /// throws "No delimiter defined" on first use.
        /// </summary>
        public ClassDefinition Definition
        {
            get
            {
                if (m_ClassDefinition == null)
                    m_ClassDefinition = GetClassDefinition();
                m_ClassDefinition.FindErrors();
                return m_ClassDefinition;
            }
        }

        public string FooterText { get; set; }

        /// <summary>
        /// A null, empty or whitespace-only value counts as unset and is rebuilt from the field
        /// names on the next read.
        /// </summary>
        public string HeaderText
        {
            get
            {
                if (String.IsNullOrWhiteSpace(m_HeaderText))
                    m_HeaderText = GetHeaderText();
                return m_HeaderText;
            }
            set => m_HeaderText = value;
        }

        public string GetHeaderText()
        {
            var ret = new StringBuilder();
            foreach (var f in FieldDefinitions)
            {
                if (f.Ignore)
                    continue;
                if (Definition.FixedWidth)
                {
                    // Names are padded on the right with spaces or cut to the field length, so the
                    // header lines up with fixed-width records.
                    ret.Append(FixFieldWidth(f.Name, f.Length, false, " "));
                }
                else
                {
                    // Names cannot be empty after FindErrors, so a non-empty builder means one
                    // field was already written and a delimiter is due.
                    if (ret.Length > 0)
                        ret.Append(Definition.Delimiter);
                    ret.Append(FixFieldValue(f.Name));
                }
            }
            return ret.ToString();
        }

        public string Record(T item)
        {
            bool afterFirst = false;
            var ret = new StringBuilder();
            foreach (var f in FieldDefinitions)
            {
                if (f.Ignore)
                    continue;
                // The property is looked up by name on the runtime type; if it is missing the
                // value is null and becomes an empty string.
                var v = item.GetType().GetProperty(f.Property)?.GetValue(item);
                var s = General.SafeString(v);
                if (f.HasFormat())
                    s = String.Format("{0:" + f.Format + "}", v);
                if (Definition.FixedWidth)
                {
                    ret.Append(FixFieldWidth(s, f.Length, f.LeftFill, f.FillCharacter));
                }
                else
                {
                    // This flag, and not the builder length, decides on the delimiter, so an empty
                    // first value still gets a delimiter before the second field.
                    if (afterFirst)
                        ret.Append(Definition.Delimiter);
                    s = FixFieldValue(s);
                    // Padding comes after quoting, so a quoted value is padded outside its quotes,
                    // and a field with a length but no fill character is left unpadded.
                    if (f.FillCharacter != null)
                        s = FixFieldWidth(s, f.Length, f.LeftFill, f.FillCharacter);
                    ret.Append(s);
                }
                afterFirst = true;
            }

            return ret.ToString();
        }

        public void Write(T item)
        {
            // WriteHeader returns early once the header is written, so only the first row writes
            // it.
            WriteHeader();
            File.AppendAllText(m_Filename, Record(item) + Environment.NewLine);
        }
        public void Write(List<T> list)
        {
            foreach (var item in list)
            {
                Write(item);
            }
        }
        public void WriteFooter(string footer = "")
        {
            if (!String.IsNullOrEmpty(footer))
                FooterText = footer;
            if (String.IsNullOrEmpty(FooterText))
                return;
            File.AppendAllText(m_Filename, FooterText + Environment.NewLine);
        }
        public void WriteHeader(string header = "")
        {
            // The flag is set only after a header is written, so an empty header text makes every
            // row try again.
            if (m_HeaderWritten || !Definition.WriteHeader)
                return;
            if (!String.IsNullOrEmpty(header))
                HeaderText = header;
            if (String.IsNullOrEmpty(HeaderText))
                return;
            File.AppendAllText(m_Filename, HeaderText + Environment.NewLine);
            m_HeaderWritten = true;
        }

        public void WriteRaw(object obj)
        {
            File.AppendAllText(m_Filename, General.SafeString(obj) + Environment.NewLine);
        }


        /// <summary>
        /// Quotes are doubled, and the value is wrapped in quotes when it holds the delimiter or a
        /// quote or has a leading or trailing space. With delimiter ";", a"b becomes "a""b" and "
        /// x" becomes " x" in quotes.
        /// </summary>
        private string FixFieldValue(string value)
        {
            if (String.IsNullOrEmpty(value))
                return string.Empty;
            string quote = "\"";
            bool needsQuote = value.Contains(Definition.Delimiter) ||
            value.Contains(quote) ||
            value.StartsWith(" ") ||
            value.EndsWith(" ");
            
            if (value.Contains('"'))
                value = value.Replace(quote, quote + quote);
            if (needsQuote)
                value = quote + value + quote;
            return value;
        }

        /// <summary>
        /// A zero length returns the value untouched, and only the first character of the filler is
        /// used. For example, "ab" with length 5, left fill and filler "0" gives "000ab", and
        /// "abcdef" with length 3 gives "abc".
        /// </summary>
        private static string FixFieldWidth(string value, int length, bool leftfill = false, string filler = " ")
        {
            if (String.IsNullOrEmpty(value))
                value = string.Empty;
            if (length == 0)
                return value;
            if (String.IsNullOrWhiteSpace(filler))
                filler = " ";

            if (length <= value.Length)
            {
                value = value.Substring(0, length);
            }
            else
            {
                if (leftfill)
                {
                    value = new string(filler[0], length - value.Length) + value;
                }
                else
                {
                    value = value + new string(filler[0], length - value.Length);
                }
            }
            return value;
        }

        private ClassDefinition GetClassDefinition()
        {
            var ret = new ClassDefinition();
            // Attributes are matched by type name, and the first constructor argument is taken as
            // the value. With no arguments this is a default argument whose null Value becomes an
            // empty string.
            foreach (var ca in typeof(T).CustomAttributes)
            {
                var v = ca.ConstructorArguments.FirstOrDefault();
                switch (ca.AttributeType.Name)
                {
                    case nameof(CsvDelimiterAttribute):
                        ret.Delimiter = General.SafeString(v.Value);
                        break;
                    case nameof(CsvFixedWidth):
                        ret.FixedWidth = true;
                        break;
                }
            }
            return ret;
        }

        private FieldDefinitionList GetAttributeValues()
        {
            var ret = new FieldDefinitionList();
            // Properties are kept in reflection order, which sets the column order of headers and
            // records.
            foreach (var p in typeof(T).GetProperties())
            {
                var f = new FieldDefinition();
                f.Property = f.Name = p.Name;
                f.PropertyType = p.PropertyType;
                // Only primitives, enums, string, decimal and DateTime become columns, so a
                // nullable type such as int? is skipped.
                if (!f.IsSimpleType)
                {
                    Debug.Print($"- Field '{f.Property}' with type ({f.PropertyType}) is ignored");
                    continue;
                }
                foreach (var ca in p.CustomAttributes)
                {
                    var v = ca.ConstructorArguments.FirstOrDefault();
                    switch (ca.AttributeType.Name)
                    {
                        case nameof(CsvNameAttribute):
                            f.Name = General.SafeString(v.Value);
                            break;
                        case nameof(CsvFormatAttribute):
                            f.Format = General.SafeString(v.Value);
                            break;
                        case nameof(CsvLengthAttribute):
                            f.Length = General.SafeInt(v.Value);
                            // A char filler becomes a one-character string, and the bool argument
                            // turns into "True", which SafeBoolean reads as true.
                            if (ca.ConstructorArguments.Count > 1)
                                f.FillCharacter = General.SafeString(ca.ConstructorArguments[1].Value);
                            if (ca.ConstructorArguments.Count > 2)
                                f.LeftFill = General.SafeBoolean(ca.ConstructorArguments[2].Value);
                            break;
                        case nameof(CsvIgnoreAttribute):
                            f.Ignore = true;
                            break;
                    }
                    // Once a property is marked ignored, its later attributes are not read, and
                    // the property is left out of the list.
                    if (f.Ignore)
                    {
                        break;
                    }
                }
                if (f.Ignore)
                    continue;

                ret.Add(f);
            }//foreach (var p in typeof(T).GetProperties())
            return ret;
        }
    }
}
