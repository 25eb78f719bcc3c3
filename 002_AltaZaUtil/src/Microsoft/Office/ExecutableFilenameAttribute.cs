/*
 * Carries an executable file name that OfficeUtil reads off an OfficeComponent value.
 */
namespace AltaZa.Util.Microsoft.Office
{
    internal class ExecutableFilenameAttribute : System.Attribute
    {
        public ExecutableFilenameAttribute(string exeFilename)
        {
            ExeFilename = exeFilename;
        }

        public string ExeFilename { get; private set; }
    }
}
