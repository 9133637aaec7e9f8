/*
 * Lists three message kinds: no document, blank document, unsaved document.
 */
namespace PEOfficeAddIn.UI
{
    internal enum MessageType
    {
        noDoc,
        blankDoc,
        notSave,
    }
}
