namespace GalriVo.RW.Catia3dXml.v30
{
	using System;
	using System.CodeDom.Compiler;
	using System.Xml.Serialization;

	/// <remarks/>
	[GeneratedCodeAttribute("xsd", "4.8.3928.0")]
	[SerializableAttribute()]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public enum FilteringType {
		
		/// <remarks/>
		NONE,
		
		/// <remarks/>
		LINEAR,
		
		/// <remarks/>
		TRILINEAR,
		
		/// <remarks/>
		ANISOTROPIC,
	}

	/// <remarks/>
	[GeneratedCodeAttribute("xsd", "4.8.3928.0")]
	[SerializableAttribute()]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public enum FontFormatTypeType {
		
		/// <remarks/>
		Type1,
		
		/// <remarks/>
		Type2,
		
		/// <remarks/>
		Type3,
		
		/// <remarks/>
		Type42,
		
		/// <remarks/>
		CIDFontType0,
		
		/// <remarks/>
		CIDFontType1,
		
		/// <remarks/>
		MMFontType1,
		
		/// <remarks/>
		OpenType,
		
		/// <remarks/>
		CATIAStroke,
	}

	/// <remarks/>
	[GeneratedCodeAttribute("xsd", "4.8.3928.0")]
	[SerializableAttribute()]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public enum LineTypeType {
		
		/// <remarks/>
		SOLID,
		
		/// <remarks/>
		DOTTED,
		
		/// <remarks/>
		DASHED,
		
		/// <remarks/>
		[XmlEnumAttribute("DOT-DASHED")]
		DOTDASHED,
		
		/// <remarks/>
		PHANTOM,
		
		/// <remarks/>
		[XmlEnumAttribute("SMALL-DOTTED")]
		SMALLDOTTED,
		
		/// <remarks/>
		[XmlEnumAttribute("JIS-AXIS")]
		JISAXIS,
	}

	/// <remarks/>
	[GeneratedCodeAttribute("xsd", "4.8.3928.0")]
	[SerializableAttribute()]
	[XmlType(Namespace = "http://www.3ds.com/xsd/3DXML")]
	public enum ColorFormatType {
		
		/// <remarks/>
		RGB,
		
		/// <remarks/>
		RGBA,
	}
}
