/*
 * Declares an internal class whose only member is an empty parameterless constructor.
 */
using System.Data.Common;

namespace ValraLin.CsvHelper
{
    class CsvReader
    {
        public CsvReader()
        { }
    }
}
