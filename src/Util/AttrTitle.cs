/*
 * Names two attribute titles, Control and Value, numbered from zero.
 */
namespace PEOfficeAddIn.Util
{
    internal enum AttrTitle
    {
        Control,
        Value,
    }
}
