using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.IO.Compression;
using System.Xml.Serialization;

namespace GalriVo.RW.Catia3dXml.v42
{
  /// <remarks/>
  [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [SerializableAttribute()]
  [DebuggerStepThroughAttribute()]
  [DesignerCategoryAttribute("code")]
  [XmlTypeAttribute(Namespace="http://www.3ds.com/xsd/3DXML")]
  public class InstancesPathType
  {

    private string[] idField;

    /// <remarks/>
    /// <returns>True if the last ID could be read, false otherwise.</returns>
    public bool TryGetLastId(out uint outId)
    {
      outId = 0;
      if (id == null) { return false; }
      if (id.Length == 0) { return false; }

      var lastId = this.id[this.id.Length - 1].AsSpan();

      int last;

      for (last = lastId.Length - 1; last >= 0; last--)
      {
        if (lastId[last] == '#')
        {
          last++;
          break;
        }
      }

      if (last < 0) { last = 0; }

      outId = (uint)Parse.ParseInt(lastId.Slice(last));
      return true;
    }

    /// <remarks/>
    [XmlElementAttribute("id", DataType = "anyURI")]
    public string[] id
    {
      get
      {
        return this.idField;
      }
      set
      {
        this.idField = value;
      }
    }
  }

  /// <remarks/>
  [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [SerializableAttribute()]
  [DebuggerStepThroughAttribute()]
  [DesignerCategoryAttribute("code")]
  [XmlTypeAttribute(AnonymousType = true, Namespace="http://www.3ds.com/xsd/3DXML")]
  [XmlRootAttribute(Namespace="http://www.3ds.com/xsd/3DXML", IsNullable=false)]
  public class Model_3dxml {
    
    private HeaderType headerField;
    
    private ProductStructureType productStructureField;
    
    private PROCESSType pROCESSField;
    
    private DefaultViewType defaultViewField;
    
    private DELFmiFunctionalModelImplementCnxType dELFmiFunctionalModelImplementCnxField;
    
    private CATMaterialRefType cATMaterialRefField;
    
    private CATRepImageType cATRepImageField;
    
    private CATMaterialType cATMaterialField;
    
    private DELPPRContextModelProcessCnxType dELPPRContextModelProcessCnxField;

    private DELRmiResourceModelImplCnxType dELRmiResourceModelImplCnxField;

    /// <remarks/>
    public HeaderType Header {
      get {
        return this.headerField;
      }
      set {
        this.headerField = value;
      }
    }

    /// <remarks/>
    public ProductStructureType ProductStructure {
      get {
        return this.productStructureField;
      }
      set {
        this.productStructureField = value;
      }
    }
    
    /// <remarks/>
    public PROCESSType PROCESS {
      get {
        return this.pROCESSField;
      }
      set {
        this.pROCESSField = value;
      }
    }
    
    /// <remarks/>
    public DefaultViewType DefaultView {
      get {
        return this.defaultViewField;
      }
      set {
        this.defaultViewField = value;
      }
    }
    
    /// <remarks/>
    public DELFmiFunctionalModelImplementCnxType DELFmiFunctionalModelImplementCnx {
      get {
        return this.dELFmiFunctionalModelImplementCnxField;
      }
      set {
        this.dELFmiFunctionalModelImplementCnxField = value;
      }
    }
    
    /// <remarks/>
    public CATMaterialRefType CATMaterialRef {
      get {
        return this.cATMaterialRefField;
      }
      set {
        this.cATMaterialRefField = value;
      }
    }
    
    /// <remarks/>
    public CATRepImageType CATRepImage {
      get {
        return this.cATRepImageField;
      }
      set {
        this.cATRepImageField = value;
      }
    }
    
    /// <remarks/>
    public CATMaterialType CATMaterial {
      get {
        return this.cATMaterialField;
      }
      set {
        this.cATMaterialField = value;
      }
    }
    
    /// <remarks/>
    public DELPPRContextModelProcessCnxType DELPPRContextModelProcessCnx {
      get {
        return this.dELPPRContextModelProcessCnxField;
      }
      set {
        this.dELPPRContextModelProcessCnxField = value;
      }
    }
    
    /// <remarks/>
    public DELRmiResourceModelImplCnxType DELRmiResourceModelImplCnx {
      get {
        return this.dELRmiResourceModelImplCnxField;
      }
      set {
        this.dELRmiResourceModelImplCnxField = value;
      }
    }
  }

  /// <remarks/>
  [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [SerializableAttribute()]
  [DebuggerStepThroughAttribute()]
  [DesignerCategoryAttribute("code")]
  [XmlTypeAttribute(Namespace="http://www.3ds.com/xsd/3DXML")]
  public class HeaderType {
    
    private decimal schemaVersionField;
    
    private string titleField;
    
    private string descriptionField;
    
    private string subjectField;
    
    private string sourceField;
    
    private string authorField;
    
    private string contributorField;
    
    private string generatorField;
    
    private string rightsField;
    
    private System.DateTime createdField;
    
    private bool createdFieldSpecified;
    
    private System.DateTime modifiedField;
    
    private bool modifiedFieldSpecified;
    
    private System.DateTime issuedField;
    
    private bool issuedFieldSpecified;
    
    private string identifierField;
    
    private string languageField;

    /// <remarks/>
    public HeaderType()
    {
      this.schemaVersionField = 4.2M;
    }

    /// <remarks/>
    public decimal SchemaVersion {
      get {
        return this.schemaVersionField;
      }
      set {
        this.schemaVersionField = value;
      }
    }

    /// <remarks/>
    public string Title {
      get {
        return this.titleField;
      }
      set {
        this.titleField = value;
      }
    }

    /// <remarks/>
    public string Description {
      get {
        return this.descriptionField;
      }
      set {
        this.descriptionField = value;
      }
    }

    /// <remarks/>
    public string Subject {
      get {
        return this.subjectField;
      }
      set {
        this.subjectField = value;
      }
    }

    /// <remarks/>
    public string Source {
      get {
        return this.sourceField;
      }
      set {
        this.sourceField = value;
      }
    }

    /// <remarks/>
    public string Author {
      get {
        return this.authorField;
      }
      set {
        this.authorField = value;
      }
    }

    /// <remarks/>
    public string Contributor {
      get {
        return this.contributorField;
      }
      set {
        this.contributorField = value;
      }
    }

    /// <remarks/>
    public string Generator {
      get {
        return this.generatorField;
      }
      set {
        this.generatorField = value;
      }
    }

    /// <remarks/>
    public string Rights {
      get {
        return this.rightsField;
      }
      set {
        this.rightsField = value;
      }
    }

    /// <remarks/>
    [XmlElementAttribute(DataType="date")]
    public System.DateTime Created {
      get {
        return this.createdField;
      }
      set {
        this.createdField = value;
      }
    }

    /// <remarks/>
    [XmlIgnoreAttribute()]
    public bool CreatedSpecified {
      get {
        return this.createdFieldSpecified;
      }
      set {
        this.createdFieldSpecified = value;
      }
    }

    /// <remarks/>
    [XmlElementAttribute(DataType="date")]
    public System.DateTime Modified {
      get {
        return this.modifiedField;
      }
      set {
        this.modifiedField = value;
      }
    }

    /// <remarks/>
    [XmlIgnoreAttribute()]
    public bool ModifiedSpecified {
      get {
        return this.modifiedFieldSpecified;
      }
      set {
        this.modifiedFieldSpecified = value;
      }
    }

    /// <remarks/>
    [XmlElementAttribute(DataType="date")]
    public System.DateTime Issued {
      get {
        return this.issuedField;
      }
      set {
        this.issuedField = value;
      }
    }

    /// <remarks/>
    [XmlIgnoreAttribute()]
    public bool IssuedSpecified {
      get {
        return this.issuedFieldSpecified;
      }
      set {
        this.issuedFieldSpecified = value;
      }
    }

    /// <remarks/>
    public string Identifier {
      get {
        return this.identifierField;
      }
      set {
        this.identifierField = value;
      }
    }

    /// <remarks/>
    [XmlElementAttribute(DataType="language")]
    public string Language {
      get {
        return this.languageField;
      }
      set {
        this.languageField = value;
      }
    }
  }

  /// <remarks/>
  [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [SerializableAttribute()]
  [DebuggerStepThroughAttribute()]
  [DesignerCategoryAttribute("code")]
  [XmlTypeAttribute(Namespace="http://www.3ds.com/xsd/3DXML")]
  public class DELRmiResourceModelImplCnxType {
    
    private PLMConnectionType[] pLMDELImplCnxField;
    
    private uint rootField;
    
    private bool rootFieldSpecified;

    /// <remarks/>
    [XmlElementAttribute("PLMDELImplCnx")]
    public PLMConnectionType[] PLMDELImplCnx
    {
      get { return pLMDELImplCnxField; }
      set { pLMDELImplCnxField = value; }
    }

    /// <remarks/>
    [XmlAttributeAttribute()]
    public uint root
    {
      get { return rootField; }
      set { rootField = value; }
    }

    /// <remarks/>
    [XmlIgnoreAttribute()]
    public bool rootSpecified
    {
      get { return rootFieldSpecified; }
      set { rootFieldSpecified = value; }
    }
  }

  /// <remarks/>
  [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [SerializableAttribute()]
  [DebuggerStepThroughAttribute()]
  [DesignerCategoryAttribute("code")]
  [XmlIncludeAttribute(typeof(CATMatConnectionType))]
  [XmlTypeAttribute(Namespace="http://www.3ds.com/xsd/3DXML")]
  public class PLMConnectionType : EntityType {
    
    private string isAggregatedByField;
    
    private PLMRelationType[] pLMRelationField;

    /// <remarks/>
    [XmlElementAttribute(DataType="anyURI")]
    public string IsAggregatedBy {
      get {
        return this.isAggregatedByField;
      }
      set {
        this.isAggregatedByField = value;
      }
    }

    /// <remarks/>
    [XmlElementAttribute("PLMRelation")]
    public PLMRelationType[] PLMRelation {
      get {
        return this.pLMRelationField;
      }
      set {
        this.pLMRelationField = value;
      }
    }
  }

  /// <remarks/>
  [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [SerializableAttribute()]
  [DebuggerStepThroughAttribute()]
  [DesignerCategoryAttribute("code")]
  [XmlTypeAttribute(Namespace="http://www.3ds.com/xsd/3DXML")]
  public class PLMRelationType {
    
    private string c_SemanticsField;
    
    private string c_RoleField;
    
    private InstancesPathType idsField;

    /// <remarks/>
    public string C_Semantics {
      get {
        return this.c_SemanticsField;
      }
      set {
        this.c_SemanticsField = value;
      }
    }

    /// <remarks/>
    public string C_Role {
      get {
        return this.c_RoleField;
      }
      set {
        this.c_RoleField = value;
      }
    }

    /// <remarks/>
    public InstancesPathType Ids {
      get {
        return this.idsField;
      }
      set {
        this.idsField = value;
      }
    }
  }

  /// <remarks/>
  [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [SerializableAttribute()]
  [DebuggerStepThroughAttribute()]
  [DesignerCategoryAttribute("code")]
  [XmlIncludeAttribute(typeof(PLMConnectionType))]
  [XmlIncludeAttribute(typeof(CATMatConnectionType))]
  [XmlIncludeAttribute(typeof(InstanceType))]
  [XmlIncludeAttribute(typeof(MaterialDomainInstanceType))]
  [XmlIncludeAttribute(typeof(InstanceRepType))]
  [XmlIncludeAttribute(typeof(Instance3DType))]
  [XmlIncludeAttribute(typeof(ReferenceType))]
  [XmlIncludeAttribute(typeof(PLMCoreRepReferenceType))]
  [XmlIncludeAttribute(typeof(MaterialDomainType))]
  [XmlIncludeAttribute(typeof(ReferenceRepType))]
  [XmlIncludeAttribute(typeof(CATRepresentationImageType))]
  [XmlIncludeAttribute(typeof(PLMCoreReferenceType))]
  [XmlIncludeAttribute(typeof(CATMatReferenceType))]
  [XmlIncludeAttribute(typeof(DELFmiFunctionReferenceType))]
  [XmlIncludeAttribute(typeof(Reference3DType))]
  [XmlTypeAttribute(Namespace="http://www.3ds.com/xsd/3DXML")]
  public abstract class EntityType
  {
    private string c_createdField;

    private string c_modifiedField;

    private string pLM_ExternalIDField;

    private string v_descriptionField;

    private string v_disciplineField;

    private string v_usageField;

    private string v_NameField;

    private V_natureEnum v_natureField;

    private bool v_natureFieldSpecified;

    private uint idField;

    private string nameField;

    private byte[] wsiField;

    /// <remarks/>
    public string C_created {
      get {
        return this.c_createdField;
      }
      set {
        this.c_createdField = value;
      }
    }

    /// <remarks/>
    public string C_modified {
      get {
        return this.c_modifiedField;
      }
      set {
        this.c_modifiedField = value;
      }
    }

    /// <remarks/>
    public string PLM_ExternalID {
      get {
        return this.pLM_ExternalIDField;
      }
      set {
        this.pLM_ExternalIDField = value;
      }
    }

    /// <remarks/>
    public string V_description {
      get {
        return this.v_descriptionField;
      }
      set {
        this.v_descriptionField = value;
      }
    }

    /// <remarks/>
    public string V_discipline {
      get {
        return this.v_disciplineField;
      }
      set {
        this.v_disciplineField = value;
      }
    }

    /// <remarks/>
    public string V_usage {
      get {
        return this.v_usageField;
      }
      set {
        this.v_usageField = value;
      }
    }

    /// <remarks/>
    public string V_Name {
      get {
        return this.v_NameField;
      }
      set {
        this.v_NameField = value;
      }
    }

    /// <remarks/>
    public V_natureEnum V_nature {
      get {
        return this.v_natureField;
      }
      set {
        this.v_natureField = value;
      }
    }

    /// <remarks/>
    [XmlIgnoreAttribute()]
    public bool V_natureSpecified {
      get {
        return this.v_natureFieldSpecified;
      }
      set {
        this.v_natureFieldSpecified = value;
      }
    }

    /// <remarks/>
    [XmlAttributeAttribute()]
    public uint id {
      get {
        return this.idField;
      }
      set {
        this.idField = value;
      }
    }

    /// <remarks/>
    [XmlAttributeAttribute()]
    public string name {
      get {
        return this.nameField;
      }
      set {
        this.nameField = value;
      }
    }

    /// <remarks/>
    [XmlAttributeAttribute(DataType="base64Binary")]
    public byte[] wsi {
      get {
        return this.wsiField;
      }
      set {
        this.wsiField = value;
      }
    }
  }
  
  /// <remarks/>
  [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [SerializableAttribute()]
  [XmlIncludeAttribute(typeof(MaterialDomainInstanceType))]
  [XmlIncludeAttribute(typeof(InstanceRepType))]
  [XmlIncludeAttribute(typeof(Instance3DType))]
  [DebuggerStepThroughAttribute()]
  [DesignerCategoryAttribute("code")]
  [XmlTypeAttribute(Namespace="http://www.3ds.com/xsd/3DXML")]
  public class InstanceType : EntityType {
    
    private string isAggregatedByField;
    
    private string isInstanceOfField;

    /// <remarks/>
    [XmlElementAttribute(DataType="anyURI")]
    public string IsAggregatedBy {
      get {
        return this.isAggregatedByField;
      }
      set {
        this.isAggregatedByField = value;
      }
    }

    /// <remarks/>
    [XmlElementAttribute(DataType="anyURI")]
    public string IsInstanceOf {
      get {
        return this.isInstanceOfField;
      }
      set {
        this.isInstanceOfField = value;
      }
    }
  }
  
  /// <remarks/>
  [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [SerializableAttribute()]
  [DebuggerStepThroughAttribute()]
  [DesignerCategoryAttribute("code")]
  [XmlTypeAttribute(Namespace="http://www.3ds.com/xsd/3DXML")]
  public class InstanceRepType : InstanceType {
    
    private InstanceRepExtensionType[] extensionField;

    /// <remarks/>
    [XmlElementAttribute("Extension")]
    public InstanceRepExtensionType[] Extension {
      get {
        return this.extensionField;
      }
      set {
        this.extensionField = value;
      }
    }
  }
  
  /// <remarks/>
  [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [SerializableAttribute()]
  [XmlIncludeAttribute(typeof(InstanceRepExtensionType))]
  [XmlIncludeAttribute(typeof(ReferenceRepExtensionType))]
  [XmlIncludeAttribute(typeof(Instance3DExtensionType))]
  [XmlIncludeAttribute(typeof(PCSResourceExtensionType))]
  [XmlIncludeAttribute(typeof(PCSContextExtensionType))]
  [XmlIncludeAttribute(typeof(PCSProductExtensionType))]
  [XmlIncludeAttribute(typeof(PLMDELPPRResourceExtensionType))]
  [XmlIncludeAttribute(typeof(Reference3DExtensionType))]
  [XmlIncludeAttribute(typeof(PCSEnvironmentExtensionType))]
  [XmlIncludeAttribute(typeof(PLMResourceManikinRefExtensionType))]
  [XmlIncludeAttribute(typeof(PLMDELPPRContextExtensionType))]
  [XmlIncludeAttribute(typeof(PLMDELResTypingExtensionType))]
  [DebuggerStepThroughAttribute()]
  [DesignerCategoryAttribute("code")]
  [XmlTypeAttribute(Namespace="http://www.3ds.com/xsd/3DXML")]
  public abstract class ExtensionType {
  }
  
  /// <remarks/>
  [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [SerializableAttribute()]
  [XmlIncludeAttribute(typeof(PCSResourceExtensionType))]
  [XmlIncludeAttribute(typeof(PCSContextExtensionType))]
  [XmlIncludeAttribute(typeof(PCSProductExtensionType))]
  [XmlIncludeAttribute(typeof(PLMDELPPRResourceExtensionType))]
  [DebuggerStepThroughAttribute()]
  [DesignerCategoryAttribute("code")]
  [XmlTypeAttribute(Namespace="http://www.3ds.com/xsd/3DXML")]
  public abstract class Instance3DExtensionType : ExtensionType {
  }
  
  /// <remarks/>
  [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [SerializableAttribute()]
  [XmlIncludeAttribute(typeof(PCSContextExtensionType))]
  [XmlIncludeAttribute(typeof(PCSProductExtensionType))]
  [DebuggerStepThroughAttribute()]
  [DesignerCategoryAttribute("code")]
  [XmlTypeAttribute(Namespace="http://www.3ds.com/xsd/3DXML")]
  public abstract class PCSResourceExtensionType : Instance3DExtensionType {
    
    private uint idField;
    
    private string nameField;
    
    private string descriptionField;
    
    private bool defaultField;

    /// <remarks/>
    public PCSResourceExtensionType()
    {
      this.defaultField = true;
    }

    /// <remarks/>
    [XmlAttributeAttribute()]
    public uint id {
      get {
        return this.idField;
      }
      set {
        this.idField = value;
      }
    }

    /// <remarks/>
    [XmlAttributeAttribute()]
    public string name {
      get {
        return this.nameField;
      }
      set {
        this.nameField = value;
      }
    }

    /// <remarks/>
    [XmlAttributeAttribute()]
    public string description {
      get {
        return this.descriptionField;
      }
      set 
      {
        this.descriptionField = value;
      }
    }

    /// <remarks/>
    [XmlAttributeAttribute()]
    [DefaultValueAttribute(true)]
    public bool @default {
      get {
        return this.defaultField;
      }
      set {
        this.defaultField = value;
      }
    }
  }
  
  /// <remarks/>
  [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [SerializableAttribute()]
  [XmlIncludeAttribute(typeof(PCSEnvironmentExtensionType))]
  [XmlIncludeAttribute(typeof(PLMResourceManikinRefExtensionType))]
  [XmlIncludeAttribute(typeof(PLMDELPPRContextExtensionType))]
  [XmlIncludeAttribute(typeof(PLMDELResTypingExtensionType))]
  [DebuggerStepThroughAttribute()]
  [DesignerCategoryAttribute("code")]
  [XmlTypeAttribute(Namespace="http://www.3ds.com/xsd/3DXML")]
  public abstract class Reference3DExtensionType : ExtensionType {
  }
  
  /// <remarks/>
  [GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [SerializableAttribute()]
  [DebuggerStepThroughAttribute()]
  [DesignerCategoryAttribute("code")]
  [XmlTypeAttribute(Namespace="http://www.3ds.com/xsd/3DXML")]
  public class PLMResourceManikinRefExtensionType : Reference3DExtensionType {
    
    private string v_PopulationField;
    
    private V_Gender_Enum v_GenderField;
    
    private bool v_GenderFieldSpecified;
    
    private double v_WeightField;
    
    private bool v_WeightFieldSpecified;
    
    private double v_StatureField;
    
    private bool v_StatureFieldSpecified;

    /// <remarks/>
    public string V_Population {
      get {
        return this.v_PopulationField;
      }
      set {
        this.v_PopulationField = value;
      }
    }

    /// <remarks/>
    public V_Gender_Enum V_Gender {
      get {
        return this.v_GenderField;
      }
      set {
        this.v_GenderField = value;
      }
    }

    /// <remarks/>
    [XmlIgnoreAttribute()]
    public bool V_GenderSpecified {
      get {
        return this.v_GenderFieldSpecified;
      }
      set {
        this.v_GenderFieldSpecified = value;
      }
    }

    /// <remarks/>
    public double V_Weight {
      get {
        return this.v_WeightField;
      }
      set {
        this.v_WeightField = value;
      }
    }

    /// <remarks/>
    [XmlIgnoreAttribute()]
    public bool V_WeightSpecified {
      get {
        return this.v_WeightFieldSpecified;
      }
      set {
        this.v_WeightFieldSpecified = value;
      }
    }

    /// <remarks/>
    public double V_Stature {
      get {
        return this.v_StatureField;
      }
      set {
        this.v_StatureField = value;
      }
    }

    /// <remarks/>
    [XmlIgnoreAttribute()]
    public bool V_StatureSpecified {
      get {
        return this.v_StatureFieldSpecified;
      }
      set {
        this.v_StatureFieldSpecified = value;
      }
    }
  }
}
