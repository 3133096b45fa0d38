/// <summary>
/// Global static flags, all on by default; a change applies to every reader.
/// </summary>
public class ConfigItem
{
    public static bool bUseTimeWarp = true;//setting it true will use timewarp to fix pose lag on board only.
    public static bool ScreenNeverSleep = true; //this will make screen won't sleep scecond firstly touch.
    public static bool MojingSDKActive = true;//if you want close mojing sdk,just set it false.
}
