/*
 * Classifies bitness as 32-bit, 64-bit, or Others when neither applies.
 */
namespace PEOfficeAddIn.Util
{
    internal enum OsBits
    {
        X86,
        X64,
        Others,
    }
}
