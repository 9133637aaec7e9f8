namespace PEOfficeAddIn.Util
{
    /// <summary>
    /// Office版本
    /// </summary>
    internal enum OfficeVersion
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknow = 0,

        /// <summary>
        /// Office95
        /// </summary>
        Office95 = 7,

        /// <summary>
        /// Office97
        /// </summary>
        Office97 = 8,

        /// <summary>
        /// Office2000
        /// </summary>
        Office2000 = 9,

        /// <summary>
        /// Office2002
        /// </summary>
        Office2002 = 10,

        /// <summary>
        /// Office2003
        /// </summary>
        Office2003 = 11,

        /// <summary>
        /// Office2007
        /// </summary>
        Office2007 = 12,

        /// <summary>
        /// Office2010
        /// </summary>
        Office2010 = 14,

        /// <summary>
        /// Office2013
        /// </summary>
        Office2013 = 15,

        /// <summary>
        /// Office2016
        /// </summary>
        Office2016 = 16
    }
}
