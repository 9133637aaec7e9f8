/*
 * Identifies the Office host application, with Others for anything else.
 */
namespace PEOfficeAddIn.Util
{
    internal enum AppType
    {
        Word,
        Excel,
        Ppt,
        Others,
    }
}
