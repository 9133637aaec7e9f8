using System.Windows.Forms;

namespace PEOfficeAddIn.UI
{
    internal partial class FormExcelSheets : Form
    {
    }
}
