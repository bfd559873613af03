/*
 * These xUnit tests pin down the output of CsvWriter for delimited and fixed-width types. Small
 * attributed classes supply each layout. Each test instance gets its own temp folder, which is
 * removed on Dispose. The tests compare whole file contents or the strings from SingleRecord
 * against exact expected text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Xunit;

namespace ValraLin.CsvHelper.Tests
{
    [CsvDelimiter(",")]
    public class Person
    {
        [CsvName("Full Name")]
        public string Name { get; set; }
        public int Age { get; set; }
        [CsvFormat("0.00")]
        public decimal Score { get; set; }
        [CsvIgnore]
        public string Secret { get; set; }
        /// <summary>
        /// Tags and Maybe are absent from the expected header "Full Name,Age,Score", so list and
        /// nullable properties produce no columns here.
        /// </summary>
        public List<int> Tags { get; set; }
        public int? Maybe { get; set; }
    }

    [CsvFixedWidth]
    public class Line
    {
        [CsvLength(4)]
        public string Code { get; set; }
        [CsvLength(5, '0', true)]
        public int Qty { get; set; }
        [CsvLength(6, '.')]
        public string Item { get; set; }
    }

    [CsvDelimiter("||")]
    public class Pair
    {
        public string A { get; set; }
        public int B { get; set; }
    }

    [CsvDelimiter(";")]
    public class Padded
    {
        [CsvLength(6, '_')]
        public string Filled { get; set; }
        [CsvLength(2)]
        public string NoFiller { get; set; }
    }

    public class NoDelimiter
    {
        public string A { get; set; }
    }

    [CsvFixedWidth]
    public class NoLength
    {
        [CsvLength(3)]
        public string A { get; set; }
        public string B { get; set; }
    }

    [CsvDelimiter(",")]
    public class BlankName
    {
        [CsvName(" ")]
        public string A { get; set; }
    }

    public class CsvWriterTests : IDisposable
    {
        /// <summary>
        /// A new Guid per instance keeps parallel or repeated runs from sharing files.
        /// </summary>
        private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "csvtests-" + Guid.NewGuid());
        private static readonly string NL = Environment.NewLine;

        public CsvWriterTests()
        {
            Directory.CreateDirectory(m_Folder);
            // Formats such as "0.00" use the current culture, so the invariant culture pins the
            // separator to '.'.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        public void Dispose() => Directory.Delete(m_Folder, true);

        private string PathOf(string name) => Path.Combine(m_Folder, name);

        [Fact]
        public void Write_Delimited_WritesHeaderAndQuotedRows_ReplacingOldFile()
        {
            var path = PathOf("people.csv");
            // The old content here must be gone afterwards, which proves Write replaces the file
            // rather than appending to it.
            File.WriteAllText(path, "old content" + NL);
            var list = new List<Person>
            {
                new Person { Name = "Smith, Jo", Age = 40, Score = 3.5m, Secret = "x", Tags = new List<int> { 1 }, Maybe = 2 },
                new Person { Name = "say \"hi\"", Age = 7, Score = 10m },
                new Person { Name = " pad", Age = 1, Score = 0.125m },
            };

            CsvWriter<Person>.Write(list, path);

            Assert.Equal(
                "Full Name,Age,Score" + NL +
                "\"Smith, Jo\",40,3.50" + NL +
                "\"say \"\"hi\"\"\",7,10.00" + NL +
                "\" pad\",1,0.13" + NL,
                File.ReadAllText(path));
        }

        [Fact]
        public void Write_FixedWidth_CutsAndPadsEachColumn()
        {
            var path = PathOf("lines.txt");
            var list = new List<Line>
            {
                new Line { Code = "ABCDEF", Qty = 42, Item = "pen" },
                new Line { Code = "X", Qty = 1234567, Item = "notebook" },
            };

            CsvWriter<Line>.Write(list, path);

            Assert.Equal(
                "CodeQty  Item  " + NL +
                "ABCD00042pen..." + NL +
                "X   12345notebo" + NL,
                File.ReadAllText(path));
        }

        [Fact]
        public void SingleRecord_UsesMultiCharacterDelimiter()
        {
            Assert.Equal("x||7", CsvWriter<Pair>.SingleRecord(new Pair { A = "x", B = 7 }));
            // A value containing the two-character delimiter is quoted. The unset B writes as 0.
            Assert.Equal("\"a||b\"||0", CsvWriter<Pair>.SingleRecord(new Pair { A = "a||b" }));
        }

        [Fact]
        public void StepByStep_WritesRawHeaderOnceRowsAndFooter()
        {
            var path = PathOf("steps.csv");
            var csv = new CsvWriter<Pair>(path);
            csv.WriteRaw("start");
            csv.WriteHeader("H1");
            // Only the first header call writes anything, so "H2" never appears.
            csv.WriteHeader("H2");
            csv.Write(new Pair { A = "a", B = 1 });
            csv.Write(new List<Pair> { new Pair { A = "b", B = 2 }, new Pair { A = "c", B = 3 } });
            csv.WriteFooter("end");

            Assert.Equal("start" + NL + "H1" + NL + "a||1" + NL + "b||2" + NL + "c||3" + NL + "end" + NL, File.ReadAllText(path));

            // A second writer on the same path starts the file over. With WriteHeader off, only
            // the data row is written.
            var noHeader = new CsvWriter<Pair>(path);
            noHeader.Definition.WriteHeader = false;
            noHeader.Write(new Pair { A = "d", B = 4 });

            Assert.Equal("d||4" + NL, File.ReadAllText(path));
        }

        [Fact]
        public void HeaderText_BuiltFromFields_BlankFallsBack_SetTextKept()
        {
            var csv = new CsvWriter<Pair>();
            Assert.Equal("A||B", csv.HeaderText);
            // A blank or whitespace value does not stick, and the text built from the fields comes
            // back.
            csv.HeaderText = "  ";
            Assert.Equal("A||B", csv.HeaderText);
            csv.HeaderText = "Custom";
            Assert.Equal("Custom", csv.HeaderText);
        }

        [Fact]
        public void BadDefinition_Throws()
        {
            // The three cases are: a type with no delimiter or fixed-width attribute, a
            // fixed-width property without CsvLength, and a whitespace-only CsvName.
            Assert.Throws<CustomAttributeFormatException>(() => CsvWriter<NoDelimiter>.SingleRecord(new NoDelimiter()));
            Assert.Throws<CustomAttributeFormatException>(() => CsvWriter<NoLength>.SingleRecord(new NoLength()));
            Assert.Throws<CustomAttributeFormatException>(() => CsvWriter<BlankName>.SingleRecord(new BlankName()));
        }

        [Fact]
        public void Delimited_LengthPadsWithFillerAfterQuoting_OnlyWhenFillerGiven()
        {
            // Quoting comes first and then padding: "a;b" becomes the five-character "\"a;b\"",
            // and one '_' fills it to 6. NoFiller has no filler, so "abc" stays longer than its
            // length of 2.
            Assert.Equal("\"a;b\"_;abc", CsvWriter<Padded>.SingleRecord(new Padded { Filled = "a;b", NoFiller = "abc" }));
            // With a filler, the value is cut to 6. The unset NoFiller gives an empty field.
            Assert.Equal("abcdef;", CsvWriter<Padded>.SingleRecord(new Padded { Filled = "abcdefgh" }));
        }

        [Fact]
        public void Write_EmptyList_WritesNoHeaderAndNoFile()
        {
            var path = PathOf("empty.csv");
            // An empty list writes nothing at all, not even a header, and so no file is created.
            CsvWriter<Pair>.Write(new List<Pair>(), path);
            Assert.False(File.Exists(path));
        }
    }
}
