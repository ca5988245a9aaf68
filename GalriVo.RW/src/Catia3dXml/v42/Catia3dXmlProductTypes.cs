namespace GalriVo.RW.Catia3dXml.v42
{
	using System;
	using System.Xml.Serialization;
	using GalriVo.RW.Catia3dXml.v30;

	// The product structure part of the 3DXML schema (the Model_3dxml document): the
	// ProductStructure entities (Reference3D, Instance3D, ReferenceRep, InstanceRep and their
	// PLM relatives), their extensions, the DefaultView and the other root children. Class names
	// are the schema's type names (the xsi:type values); members are those the reader and mappers
	// use, the rest of each element is skipped on reading.

	/// <summary>The product structure: its entities and the id of the root reference.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class ProductStructureType
	{
		[XmlElement("Reference3D", typeof(Reference3DType))]
		[XmlElement("Instance3D", typeof(Instance3DType))]
		[XmlElement("ReferenceRep", typeof(ReferenceRepType))]
		[XmlElement("InstanceRep", typeof(InstanceRepType))]
		public EntityType[] Items { get; set; }

		[XmlAttribute]
		public uint root { get; set; }

		[XmlIgnore]
		public bool rootSpecified { get; set; }
	}

	/// <summary>A reference (a definition that instances instantiate).</summary>
	[Serializable]
	[XmlInclude(typeof(PLMCoreReferenceType))]
	[XmlInclude(typeof(PLMCoreRepReferenceType))]
	[XmlInclude(typeof(CATMatReferenceType))]
	[XmlInclude(typeof(DELFmiFunctionReferenceType))]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public abstract class ReferenceType : EntityType
	{
	}

	/// <summary>PLM core reference.</summary>
	[Serializable]
	[XmlInclude(typeof(Reference3DType))]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class PLMCoreReferenceType : ReferenceType
	{
	}

	/// <summary>A product or part reference.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class Reference3DType : PLMCoreReferenceType
	{
	}

	/// <summary>PLM core representation reference.</summary>
	[Serializable]
	[XmlInclude(typeof(ReferenceRepType))]
	[XmlInclude(typeof(MaterialDomainType))]
	[XmlInclude(typeof(CATRepresentationImageType))]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class PLMCoreRepReferenceType : ReferenceType
	{
	}

	/// <summary>A representation reference: its data lie in associatedFile ("urn:3DXML:Name.3DRep").</summary>
	[Serializable]
	[XmlInclude(typeof(MaterialDomainType))]
	[XmlInclude(typeof(CATRepresentationImageType))]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class ReferenceRepType : PLMCoreRepReferenceType
	{
		[XmlAttribute(DataType = "anyURI")]
		public string associatedFile { get; set; }
	}

	/// <summary>Material domain (a representation of a material).</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class MaterialDomainType : ReferenceRepType
	{
	}

	/// <summary>Representation image.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class CATRepresentationImageType : ReferenceRepType
	{
	}

	/// <summary>Material reference.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class CATMatReferenceType : ReferenceType
	{
	}

	/// <summary>Functional reference.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class DELFmiFunctionReferenceType : ReferenceType
	{
	}

	/// <summary>An instance of a Reference3D inside another, placed by RelativeMatrix (12 numbers: 3x3 rotation then translation).</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class Instance3DType : InstanceType
	{
		public string RelativeMatrix { get; set; }
	}

	/// <summary>An instance of a material domain.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class MaterialDomainInstanceType : InstanceType
	{
	}

	/// <summary>Material connection.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class CATMatConnectionType : PLMConnectionType
	{
	}

	/// <summary>Extension of an InstanceRep.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public abstract class InstanceRepExtensionType : ExtensionType
	{
	}

	/// <summary>Extension of a ReferenceRep.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public abstract class ReferenceRepExtensionType : ExtensionType
	{
	}

	/// <summary>Context extension of a resource.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class PCSContextExtensionType : PCSResourceExtensionType
	{
	}

	/// <summary>Product extension of a resource.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class PCSProductExtensionType : PCSResourceExtensionType
	{
	}

	/// <summary>Resource extension of an Instance3D.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class PLMDELPPRResourceExtensionType : Instance3DExtensionType
	{
	}

	/// <summary>Environment extension of a Reference3D.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class PCSEnvironmentExtensionType : Reference3DExtensionType
	{
	}

	/// <summary>Context extension of a Reference3D.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class PLMDELPPRContextExtensionType : Reference3DExtensionType
	{
	}

	/// <summary>Resource typing extension of a Reference3D.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class PLMDELResTypingExtensionType : Reference3DExtensionType
	{
	}

	/// <summary>Process data.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class PROCESSType
	{
	}

	/// <summary>Functional model implementation connections.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class DELFmiFunctionalModelImplementCnxType
	{
	}

	/// <summary>Material references.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class CATMaterialRefType
	{
	}

	/// <summary>Representation images.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class CATRepImageType
	{
	}

	/// <summary>Materials.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class CATMaterialType
	{
	}

	/// <summary>Context/process connections.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class DELPPRContextModelProcessCnxType
	{
	}

	/// <summary>The default view: graphic properties of occurrences, viewpoint.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class DefaultViewType
	{
		[XmlElement("DefaultViewProperty")]
		public DefaultViewPropertyType[] DefaultViewProperty { get; set; }
	}

	/// <summary>Graphic properties of one occurrence (OccurenceId: the path of instance ids).</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class DefaultViewPropertyType
	{
		public InstancesPathType OccurenceId { get; set; }

		public GraphicPropertiesType GraphicProperties { get; set; }
	}

	/// <summary>General graphic properties: shown and pickable.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public class GeneralAttributesType : GraphicAttributesType
	{
		public GeneralAttributesType()
		{
			visible = true;
			selectable = true;
		}

		[XmlAttribute]
		[System.ComponentModel.DefaultValue(true)]
		public bool visible { get; set; }

		[XmlAttribute]
		[System.ComponentModel.DefaultValue(true)]
		public bool selectable { get; set; }
	}

	/// <summary>Nature of an entity.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public enum V_natureEnum
	{
		Specification,
		Configuration,
	}

	/// <summary>Gender of a manikin.</summary>
	[Serializable]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public enum V_Gender_Enum
	{
		Man,
		Woman,
	}
}
