/*
 * Reads an embedded resource of the executing assembly as text, looked up by manifest resource
 * name, and returns an empty string when no resource has that name.
 */
using System.IO;
using System.Reflection;

namespace OMSIHolidayGenerator.Helpers;

public static class ResourceHelper
{
    public static string GetResourceTextFile(string filePath)
    {
        string value;
        using (Stream? stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(filePath))
        {
            if (stream == null)
            {
                return string.Empty;
            }
            using (StreamReader reader = new StreamReader(stream))
                value = reader.ReadToEnd();
        }
        return value;
    }
}
