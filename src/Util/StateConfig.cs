using System;
using System.IO;
using System.Reflection;
using System.Xml;
using PEOfficeAddIn.Util.Converter;

namespace PEOfficeAddIn.Util
{
    /// <summary>
    /// The export options of Word, Excel and PowerPoint, kept in an XML file in the user's
    /// application data: one element per program, in it one element per option.
    /// </summary>
    internal class StateConfig
    {
        private class StateConfigFactory
        {
            public static readonly StateConfig Instance = new StateConfig();
        }
        public static StateConfig Instance { get { return StateConfigFactory.Instance; } }

        public StateCollection Word { get; set; } = new StateCollection();

        public StateCollection Excel { get; set; } = new StateCollection();

        public StateCollection Ppt { get; set; } = new StateCollection();

        private static string FilePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "PEOfficeAddIn", "StateConfig.xml"); }
        }

        #region Func

        /// <summary>
        /// Loads the options file; a missing file or entry leaves the option at its default.
        /// </summary>
        public void Init()
        {
            XmlElement root = null;
            if (File.Exists(FilePath))
            {
                var xDoc = new XmlDocument();
                xDoc.Load(FilePath);
                root = xDoc.DocumentElement;
            }
            Word = Read(root, AppType.Word);
            Excel = Read(root, AppType.Excel);
            Ppt = Read(root, AppType.Ppt);
        }

        /// <summary>
        /// Writes the options of the three programs to the options file.
        /// </summary>
        public void Save()
        {
            var xDoc = new XmlDocument();
            var root = xDoc.AppendChild(xDoc.CreateElement("StateConfig"));
            Write(root, AppType.Word, Word);
            Write(root, AppType.Excel, Excel);
            Write(root, AppType.Ppt, Ppt);
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            xDoc.Save(FilePath);
        }

        private static StateCollection Read(XmlElement root, AppType appType)
        {
            var state = new StateCollection();
            var node = root == null ? null : root[appType.ToString()];
            if (node == null)
            {
                return state;
            }
            foreach (ControlEnum control in Enum.GetValues(typeof(ControlEnum)))
            {
                var property = Property(control);
                var item = node.SelectSingleNode(TypeOf(property) + "[@" + AttrTitle.Control + "='" + control + "']") as XmlElement;
                if (item != null)
                {
                    var valueType = property.PropertyType == typeof(SheetType) ? ValueType.TypeSheet : ValueType.TypeBool;
                    property.SetValue(state, StateConv.ParseValue(valueType, item.GetAttribute(AttrTitle.Value.ToString())), null);
                }
            }
            return state;
        }

        private static void Write(XmlNode root, AppType appType, StateCollection state)
        {
            var node = root.AppendChild(root.OwnerDocument.CreateElement(appType.ToString()));
            foreach (ControlEnum control in Enum.GetValues(typeof(ControlEnum)))
            {
                var property = Property(control);
                var item = (XmlElement)node.AppendChild(root.OwnerDocument.CreateElement(TypeOf(property).ToString()));
                item.SetAttribute(AttrTitle.Control.ToString(), control.ToString());
                item.SetAttribute(AttrTitle.Value.ToString(), property.GetValue(state, null).ToString());
            }
        }

        /// <summary>
        /// The StateCollection property named as the option.
        /// </summary>
        private static PropertyInfo Property(ControlEnum control)
        {
            return typeof(StateCollection).GetProperty(control.ToString());
        }

        /// <summary>
        /// A sheet choice is a radio button, every other option a check box.
        /// </summary>
        private static ControlType TypeOf(PropertyInfo property)
        {
            return property.PropertyType == typeof(SheetType) ? ControlType.RadioButton : ControlType.CheckBox;
        }

        #endregion
    }
}
