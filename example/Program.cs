/*
 * Builds two small lists in memory and writes them to the temp folder. The products go to a
 * comma-delimited file with a renamed header, a two-decimal price and one ignored column; the
 * stock goes to a fixed-width file. The program then prints both files and a single product
 * record.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ValraLin.CsvHelper.Example
{
    [CsvDelimiter(",")]
    public class Product
    {
        [CsvName("Product name")]
        public string Name { get; set; }
        [CsvFormat("0.00")]
        public decimal Price { get; set; }
        [CsvIgnore]
        public string Note { get; set; }
    }

    [CsvFixedWidth]
    public class Stock
    {
        [CsvLength(8)]
        public string Code { get; set; }
        /// <summary>
        /// Count is six characters wide, filled with '0'. The tests' Line class shows that the
        /// third argument puts the filler on the left, so 42 becomes 000042.
        /// </summary>
        [CsvLength(6, '0', true)]
        public int Count { get; set; }
    }

    class Program
    {
        static void Main()
        {
            var csvFile = Path.Combine(Path.GetTempPath(), "products.csv");
            var fixedFile = Path.Combine(Path.GetTempPath(), "stock.txt");
            var products = new List<Product>
            {
                new Product { Name = "Tea, green", Price = 3.5m },
                new Product { Name = "Coffee", Price = 12m, Note = "not written" },
            };
            CsvWriter<Product>.Write(products, csvFile);
            CsvWriter<Stock>.Write(new List<Stock>
            {
                new Stock { Code = "TEA-01", Count = 42 },
                new Stock { Code = "COFFEE-02", Count = 7 },
            }, fixedFile);

            Console.WriteLine(csvFile + ":");
            Console.Write(File.ReadAllText(csvFile));
            Console.WriteLine(fixedFile + ":");
            Console.Write(File.ReadAllText(fixedFile));
            Console.WriteLine("Single record: " + CsvWriter<Product>.SingleRecord(products[0]));
        }
    }
}
