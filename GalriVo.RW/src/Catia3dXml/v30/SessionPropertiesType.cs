namespace GalriVo.RW.Catia3dXml.v30
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.3ds.com/xsd/3DXML")]
    public class SessionPropertiesType {

        private SessionPropertiesTypeBackgroundColor backgroundColorField;

        private SessionPropertiesTypeViewpointStyle viewpointStyleField;

        private bool viewpointStyleFieldSpecified;

        private RenderingStyleType renderingStyleField;

        private bool renderingStyleFieldSpecified;

        private string upDirectionField;

        private LightSourceType[] lightField;

        public SessionPropertiesType() {
            this.upDirectionField = "0 0 1";
        }

        /// <remarks/>
        public SessionPropertiesTypeBackgroundColor BackgroundColor {
            get {
                return this.backgroundColorField;
            }
            set {
                this.backgroundColorField = value;
            }
        }

        /// <remarks/>
        public SessionPropertiesTypeViewpointStyle ViewpointStyle {
            get {
                return this.viewpointStyleField;
            }
            set {
                this.viewpointStyleField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ViewpointStyleSpecified {
            get {
                return this.viewpointStyleFieldSpecified;
            }
            set {
                this.viewpointStyleFieldSpecified = value;
            }
        }

        /// <remarks/>
        public RenderingStyleType RenderingStyle {
            get {
                return this.renderingStyleField;
            }
            set {
                this.renderingStyleField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RenderingStyleSpecified {
            get {
                return this.renderingStyleFieldSpecified;
            }
            set {
                this.renderingStyleFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.ComponentModel.DefaultValueAttribute("0 0 1")]
        public string UpDirection {
            get {
                return this.upDirectionField;
            }
            set {
                this.upDirectionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Light")]
        public LightSourceType[] Light {
            get {
                return this.lightField;
            }
            set {
                this.lightField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.3ds.com/xsd/3DXML")]
    public class SessionPropertiesTypeBackgroundColor : RGBAColorType {

        private bool graduatedField;

        private bool graduatedFieldSpecified;

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool graduated {
            get {
                return this.graduatedField;
            }
            set {
                this.graduatedField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool graduatedSpecified {
            get {
                return this.graduatedFieldSpecified;
            }
            set {
                this.graduatedFieldSpecified = value;
            }
        }
    }
}
