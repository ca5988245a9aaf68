namespace GalriVo.RW.Catia3dXml.v30
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(DirectionalLightSourceType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(PointLightSourceType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SpotLightSourceType))]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(NeonLightSourceType))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.3ds.com/xsd/3DXML")]
    public abstract class LightSourceType {

        private ColorType ambientField;

        private ColorType diffuseField;

        private ColorType specularField;

        private uint idField;

        private bool idFieldSpecified;

        private string nameField;

        private bool activeField;

        private float ambientIntensityField;

        private bool ambientIntensityFieldSpecified;

        private float diffuseIntensityField;

        private bool diffuseIntensityFieldSpecified;

        private float specularIntensityField;

        private bool specularIntensityFieldSpecified;

        public LightSourceType() {
            this.activeField = true;
        }

        /// <remarks/>
        public ColorType Ambient {
            get {
                return this.ambientField;
            }
            set {
                this.ambientField = value;
            }
        }

        /// <remarks/>
        public ColorType Diffuse {
            get {
                return this.diffuseField;
            }
            set {
                this.diffuseField = value;
            }
        }

        /// <remarks/>
        public ColorType Specular {
            get {
                return this.specularField;
            }
            set {
                this.specularField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public uint id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool idSpecified {
            get {
                return this.idFieldSpecified;
            }
            set {
                this.idFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        [System.ComponentModel.DefaultValueAttribute(true)]
        public bool active {
            get {
                return this.activeField;
            }
            set {
                this.activeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float ambientIntensity {
            get {
                return this.ambientIntensityField;
            }
            set {
                this.ambientIntensityField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ambientIntensitySpecified {
            get {
                return this.ambientIntensityFieldSpecified;
            }
            set {
                this.ambientIntensityFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float diffuseIntensity {
            get {
                return this.diffuseIntensityField;
            }
            set {
                this.diffuseIntensityField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool diffuseIntensitySpecified {
            get {
                return this.diffuseIntensityFieldSpecified;
            }
            set {
                this.diffuseIntensityFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float specularIntensity {
            get {
                return this.specularIntensityField;
            }
            set {
                this.specularIntensityField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool specularIntensitySpecified {
            get {
                return this.specularIntensityFieldSpecified;
            }
            set {
                this.specularIntensityFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.3ds.com/xsd/3DXML")]
    public class DirectionalLightSourceType : LightSourceType {

        private string directionField;

        /// <remarks/>
        public string Direction {
            get {
                return this.directionField;
            }
            set {
                this.directionField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(SpotLightSourceType))]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.3ds.com/xsd/3DXML")]
    public class PointLightSourceType : LightSourceType {

        private string positionField;

        private float constantAttenuationField;

        private bool constantAttenuationFieldSpecified;

        private float linearAttenuationField;

        private bool linearAttenuationFieldSpecified;

        private float quadraticAttenuationField;

        private bool quadraticAttenuationFieldSpecified;

        /// <remarks/>
        public string Position {
            get {
                return this.positionField;
            }
            set {
                this.positionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float constantAttenuation {
            get {
                return this.constantAttenuationField;
            }
            set {
                this.constantAttenuationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool constantAttenuationSpecified {
            get {
                return this.constantAttenuationFieldSpecified;
            }
            set {
                this.constantAttenuationFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float linearAttenuation {
            get {
                return this.linearAttenuationField;
            }
            set {
                this.linearAttenuationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool linearAttenuationSpecified {
            get {
                return this.linearAttenuationFieldSpecified;
            }
            set {
                this.linearAttenuationFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float quadraticAttenuation {
            get {
                return this.quadraticAttenuationField;
            }
            set {
                this.quadraticAttenuationField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool quadraticAttenuationSpecified {
            get {
                return this.quadraticAttenuationFieldSpecified;
            }
            set {
                this.quadraticAttenuationFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.3ds.com/xsd/3DXML")]
    public class SpotLightSourceType : PointLightSourceType {

        private string directionField;

        private float innerAngleField;

        private bool innerAngleFieldSpecified;

        private float outerAngleField;

        private bool outerAngleFieldSpecified;

        /// <remarks/>
        public string Direction {
            get {
                return this.directionField;
            }
            set {
                this.directionField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float innerAngle {
            get {
                return this.innerAngleField;
            }
            set {
                this.innerAngleField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool innerAngleSpecified {
            get {
                return this.innerAngleFieldSpecified;
            }
            set {
                this.innerAngleFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public float outerAngle {
            get {
                return this.outerAngleField;
            }
            set {
                this.outerAngleField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool outerAngleSpecified {
            get {
                return this.outerAngleFieldSpecified;
            }
            set {
                this.outerAngleFieldSpecified = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.3ds.com/xsd/3DXML")]
    public class NeonLightSourceType : LightSourceType {
    }
}
