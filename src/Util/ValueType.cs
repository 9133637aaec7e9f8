/*
 * Tags a stored option value as a boolean or sheet choice.
 */
namespace PEOfficeAddIn.Util
{
    internal enum ValueType
    {
        TypeBool,
        TypeSheet,
    }
}
