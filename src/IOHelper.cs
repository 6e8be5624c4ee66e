using System.IO;
using Newtonsoft.Json;

/// <summary>
/// Save files: an object written as JSON and read back as the given type.
/// </summary>
public class IOHelper
{
    public static void CreateDirectory(string aPath)
    {
        Directory.CreateDirectory(aPath);
    }

    public static bool IsFileExists(string aFileName)
    {
        return File.Exists(aFileName);
    }

    public static void SetData(string aFileName, object aObj)
    {
        File.WriteAllText(aFileName, JsonConvert.SerializeObject(aObj));
    }

    public static object GetData(string aFileName, System.Type aType)
    {
        return JsonConvert.DeserializeObject(File.ReadAllText(aFileName), aType);
    }
}
