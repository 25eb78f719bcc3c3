/*
 * Lists Windows versions as implicit integers from zero, so Unknown is the enum's default value.
 */
namespace AltaZa.Util
{
    public enum WinOSVersion
    {
        Unknown,
        Win3Pt1,
        Win95,
        Win98,
        WinME,
        WinNT3Pt51,
        Win4Pt0,
        Win2000,
        WinXP,
        Win2003,
        WinVistaOrWin2008Server,
        Win7OrWin2008ServerR2,
        Win8OrWin2012Server
    }
}
