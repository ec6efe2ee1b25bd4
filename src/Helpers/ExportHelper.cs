/*
 * Writes holidays to two UTF-8 text files in a folder, one with local names and one with English
 * names, in the same layout. Each file starts with a creation-time header, then has one [holiday]
 * block per entry in list order.
 */
using OMSIHolidayGenerator.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using Windows.Storage;

namespace OMSIHolidayGenerator.Helpers;

public static class ExportHelper
{
    public static async Task ExportAsync(string folderPath, List<Holiday> holidays)
    {
        var filePath = Path.Combine(folderPath, "Holidays.txt");
        var filePath_ENG = Path.Combine(folderPath, "Holidays_ENG.txt");

        // With append set to false, any existing files of these names are overwritten.
        using (StreamWriter localWriter = new(filePath, false, Encoding.UTF8))
        using (StreamWriter engWriter = new(filePath_ENG, false, Encoding.UTF8))
        {
            // The embedded newline plus WriteLineAsync leaves a blank line after the header.
            await localWriter.WriteLineAsync($"File created on {DateTime.Now} with OMSI Holiday Generator by velrino.\n");
            await engWriter.WriteLineAsync($"File created on {DateTime.Now} with OMSI Holiday Generator by velrino.\n");
            foreach (var holiday in holidays)
            {
                // For example, 25 December 2024 becomes 20241225. Each block is the tag, this
                // date, the name and a blank line.
                string formattedDate = holiday.Date.ToString("yyyyMMdd");
                await localWriter.WriteLineAsync("[holiday]");
                await localWriter.WriteLineAsync(formattedDate);
                await localWriter.WriteLineAsync(holiday.LocalName);
                await localWriter.WriteLineAsync();
                await engWriter.WriteLineAsync("[holiday]");
                await engWriter.WriteLineAsync(formattedDate);
                await engWriter.WriteLineAsync(holiday.Name);
                await engWriter.WriteLineAsync();
            }
        }
    }
}
