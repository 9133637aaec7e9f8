/*
 * Attribute that carries a single string id, set through its constructor or property.
 */
using System;

namespace PEOfficeAddIn.Util.Install
{
    public class MultiLangsAttribute:Attribute
    {
        private string id;
        public string Id { get => id; set => id = value; }
       
        public MultiLangsAttribute(string id) {
            this.Id = id;
        }
    }
}
