namespace TalraLio.Common.Devices.Configuration
{
    using System.Xml.Serialization;

    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(IsNullable=false)]
    public partial class config
    {
        private configControl[] controlsField;

        private configSelected selectedField;

        private configDevice[] devicesField;

        [System.Xml.Serialization.XmlArrayItemAttribute("control", IsNullable=false)]
        public configControl[] controls
        {
            get
            {
                return this.controlsField;
            }
            set
            {
                this.controlsField = value;
            }
        }

        public configSelected selected
        {
            get
            {
                return this.selectedField;
            }
            set
            {
                this.selectedField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("device", IsNullable=false)]
        public configDevice[] devices
        {
            get
            {
                return this.devicesField;
            }
            set
            {
                this.devicesField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class configControl
    {
        private string controlTypeField;
        private string valueField;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string controlType
        {
            get
            {
                return this.controlTypeField;
            }
            set
            {
                this.controlTypeField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value
        {
            get
            {
                return this.valueField;
            }
            set
            {
                this.valueField = value;
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public partial class configDevice
    {
        private string guidField;
        private string displayNameField;
        private ushort vendorIdField;
        private bool vendorIdFieldSpecified;
        private ushort productIdField;
        private bool productIdFieldSpecified;
        private uint outputArrayElementField;
        private bool outputArrayElementFieldSpecified;
        private uint leftButtonField;
        private bool leftButtonFieldSpecified;
        private uint middleButtonField;
        private bool middleButtonFieldSpecified;
        private uint rightButtonField;
        private bool rightButtonFieldSpecified;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid
        {
            get
            {
                return this.guidField;
            }
            set
            {
                this.guidField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string displayName
        {
            get
            {
                return this.displayNameField;
            }
            set
            {
                this.displayNameField = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort vendorId
        {
            get
            {
                return this.vendorIdField;
            }
            set
            {
                this.vendorIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vendorIdSpecified
        {
            get
            {
                return this.vendorIdFieldSpecified;
            }
            set
            {
                this.vendorIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public ushort productId
        {
            get
            {
                return this.productIdField;
            }
            set
            {
                this.productIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool productIdSpecified
        {
            get
            {
                return this.productIdFieldSpecified;
            }
            set
            {
                this.productIdFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint outputArrayElement
        {
            get
            {
                return this.outputArrayElementField;
            }
            set
            {
                this.outputArrayElementField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool outputArrayElementSpecified
        {
            get
            {
                return this.outputArrayElementFieldSpecified;
            }
            set
            {
                this.outputArrayElementFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint leftButton
        {
            get
            {
                return this.leftButtonField;
            }
            set
            {
                this.leftButtonField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool leftButtonSpecified
        {
            get
            {
                return this.leftButtonFieldSpecified;
            }
            set
            {
                this.leftButtonFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint middleButton
        {
            get
            {
                return this.middleButtonField;
            }
            set
            {
                this.middleButtonField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool middleButtonSpecified
        {
            get
            {
                return this.middleButtonFieldSpecified;
            }
            set
            {
                this.middleButtonFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint rightButton
        {
            get
            {
                return this.rightButtonField;
            }
            set
            {
                this.rightButtonField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool rightButtonSpecified
        {
            get
            {
                return this.rightButtonFieldSpecified;
            }
            set
            {
                this.rightButtonFieldSpecified = value;
            }
        }
    }
}
