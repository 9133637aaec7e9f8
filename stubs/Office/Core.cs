// Stand-in for the Office core interop types (Microsoft.Office.Core) that the add-in uses; Office is not on this machine.
namespace Microsoft.Office.Core
{
    /// <summary>
    /// A ribbon control as Office hands it to a callback.
    /// </summary>
    public interface IRibbonControl
    {
        string Id { get; }
    }

    /// <summary>
    /// Implemented by an add-in that supplies its own ribbon XML.
    /// </summary>
    public interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }

    public enum MsoTriState
    {
        msoFalse = 0,
    }
}
