/// <summary>
/// State shared between scripts: the name of the object under the gaze.
/// </summary>
public class StaticClass
{
    public static string CurrentRayName;
}
