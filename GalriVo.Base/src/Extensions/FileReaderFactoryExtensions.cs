/*
 * Builds a flat filter array from the registered file readers. Each reader adds its display text,
 * followed by its extensions joined with commas and stripped of dots. With inAddAllFilles, the
 * array ends with the all-files caption and "*". Entries therefore alternate between caption and
 * pattern.
 */
using System.Collections.Generic;
using GalriVo.Base.Properties;
using GalriVo.Core.RW.Readers;

namespace GalriVo.Base.Extensions
{
    public static class FileReaderFactoryExtensions
    {
        public static string[] GetFilters(this IFileReaderFactory inFileReaderFactory)
        {
            return inFileReaderFactory.GetFilters(false);
        }

        public static string[] GetFilters(this IFileReaderFactory inFileReaderFactory, bool inAddAllFilles)
        {
            var filters = new List<string>();

            foreach (var fileReader in inFileReaderFactory.GetAllFileReaders())
            {
                filters.Add(fileReader.ToString());

                var filter = string.Empty;

                foreach (var fileExt in fileReader.FileExtensions)
                {
                    if (!string.IsNullOrEmpty(filter))
                    {
                        filter += ",";
                    }

                    // Replace removes every dot, not just the leading one: ".csv" and ".txt" give
                    // "csv,txt".
                    filter += fileExt.Ext.Replace(".", "");
                }

                filters.Add(filter);
            }

            if (inAddAllFilles)
            {
                filters.Add(Resources.Global_AllFiles);
                filters.Add("*");
            }

            return filters.ToArray();
        }
    }
}
