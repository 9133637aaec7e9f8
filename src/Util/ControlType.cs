/*
 * Distinguishes the two option control kinds: check box and radio button.
 */
namespace PEOfficeAddIn.Util
{
    internal enum ControlType
    {
        CheckBox,
        RadioButton,
    }
}
