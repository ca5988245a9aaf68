/*
 * Extends Material with four appearance values: a diffuse color and three doubles for specular
 * shininess, specular spreading and transparency. Each setter passes the old value, the new value,
 * a callback and the property name to the base SetColor or SetValue helper. The callback stores
 * the value and raises a change notification. The four values go through a fixed key order in
 * WriteRaw, ReadRaw and the reader constructor, always after the base class data. Equality,
 * similarity and equalising compare the color with Equals and the doubles with EqualsWithTol, then
 * defer to the base. A constant GUID and two factory delegates let a known-object factory identify
 * and create instances.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Materials
{
  /// <summary>
  /// Defines a user defined material in GalriVo.
  /// </summary>
  [DataContract]
  [KnownType("GetKnownType")]
  public class CustomMaterial : Material, IEquatable<CustomMaterial>
  {
      #region Private Fields
      /// <summary>
      /// Set to a non-null transparent color by the default, color and copy constructors; the copy
      /// constructor replaces a null source color with transparent.
      /// </summary>
      private Color diffuseColor;
      /// <summary>
      /// The three factors start at 0, matching their DefaultValue(0d) attributes, so
      /// EmitDefaultValue = false leaves zero values out of data contract output.
      /// </summary>
      private double specularShininess;
      private double specularSpreading;
      private double transparency;
      #endregion Private Fields

      #region Constructors
      /// <summary>
      /// Default contructor.
      /// </summary>        
      public CustomMaterial()
      {
          diffuseColor = new Color(Color.Transparent);
          specularShininess = 0;
          specularSpreading = 0;
          transparency = 0;
      }

      /// <summary>
      /// Constructor which specifies entity color.
      /// </summary>
      /// <param name="inColor"> The color. </param>
      public CustomMaterial(Color inColor) : base(inColor)
      {
          // Only the base receives inColor; the diffuse color here still starts transparent,
          // independent of the entity color.
          diffuseColor = new Color(Color.Transparent);
          specularShininess = 0;
          specularSpreading = 0;
          transparency = 0;
      }

      /// <summary>
      /// Constructor used when reading data from reader.
      /// </summary>
      /// <param name="inReader"> The reader to be used to read data. </param>
      protected CustomMaterial(IReader inReader) : base(inReader)
      {
          // Keys and order must match WriteRaw, which writes the base data first and then
          // DiffuseColor, SpecularShininess, SpecularSpreading and Transparency.
          diffuseColor = inReader.ReadReadable<Color>("DiffuseColor");
          specularShininess = inReader.ReadDouble("SpecularShininess");
          specularSpreading = inReader.ReadDouble("SpecularSpreading");
          transparency = inReader.ReadDouble("Transparency");
      }

      /// <summary>
      /// Copy constructor.
      /// </summary>
      /// <param name="inCustomMaterial"> The CustomMaterial to copy. </param>
      public CustomMaterial(CustomMaterial inCustomMaterial) : this(inCustomMaterial, null)
      {
      }

      /// <summary>
      /// Copy constructor.
      /// </summary>
      /// <param name="inCustomMaterial"> The CustomMaterial to copy. </param>
      /// <param name="inInfos"> The CopyingInfos. </param>
      public CustomMaterial(CustomMaterial inCustomMaterial, CopyingInfos inInfos) : base(inCustomMaterial, inInfos)
      {
          // A null source color becomes transparent instead of null, so the copy's diffuseColor is
          // never null after construction.
          diffuseColor = inCustomMaterial.diffuseColor != null ? new Color(inCustomMaterial.diffuseColor) : new Color(Color.Transparent);
          specularShininess = inCustomMaterial.specularShininess;
          specularSpreading = inCustomMaterial.specularSpreading;
          transparency = inCustomMaterial.transparency;
      }
      #endregion Constructors

      #region Properties
      /// <summary>
      /// Get the diffuse color.
      /// </summary>
      [ColorParameterType(Name = "Material_DiffuseColor", ResourceType = typeof(Resources))]
      [DataMember]
      public Color DiffuseColor
      {
          get
          {
              return diffuseColor;
          }
          set
          {
              // A diffuse color change is reported as PropertyModifications.All, while the three
              // factor setters report only PropertyModifications.Visual.
              SetColor(diffuseColor, value, v =>
              {
                  diffuseColor = v;
                  OnPropertyChanged(nameof(DiffuseColor), PropertyModifications.All);
              }, nameof(DiffuseColor), true);
          }
      }

      /// <summary>
      /// Get the specular shininess.
      /// </summary>
      [FactorParameterType(Name = "Material_SpecularShininess", ResourceType = typeof(Resources))]
      [DataMember(EmitDefaultValue = false)]
      [DefaultValue(0d)]
      public double SpecularShininess
      {
          get
          {
              return specularShininess;
          }
          set
          {
              // No range check happens in this setter; any double, negative or NaN included, is
              // handed to SetValue.
              SetValue(specularShininess, value, v =>
              {
                  specularShininess = v;
                  OnPropertyChanged(nameof(SpecularShininess), PropertyModifications.Visual);
              }, nameof(SpecularShininess), true);
          }
      }

      /// <summary>
      /// Get the specular spreading.
      /// </summary>
      [FactorParameterType(Name = "Material_SpecularSpreading", ResourceType = typeof(Resources))]
      [DataMember(EmitDefaultValue = false)]
      [DefaultValue(0d)]
      public double SpecularSpreading
      {
          get
          {
              return specularSpreading;
          }
          set
          {
              SetValue(specularSpreading, value, v =>
              {
                  specularSpreading = v;
                  OnPropertyChanged(nameof(SpecularSpreading), PropertyModifications.Visual);
              }, nameof(SpecularSpreading), true);
          }
      }

      /// <summary>
      /// Get the transparency.
      /// </summary>
      [FactorParameterType(Name = "Material_Transparency", ResourceType = typeof(Resources))]
      [DataMember(EmitDefaultValue = false)]
      [DefaultValue(0d)]
      public double Transparency
      {
          get
          {
              return transparency;
          }
          set
          {
              SetValue(transparency, value, v =>
              {
                  transparency = v;
                  OnPropertyChanged(nameof(Transparency), PropertyModifications.Visual);
              }, nameof(Transparency), true);
          }
      }
      #endregion Properties

      #region Public Methods
      /// <inheritdoc />
      public override bool Equals(object obj)
      {
          // A null or non-CustomMaterial obj becomes null through the as cast, which the typed
          // Equals then rejects.
          return Equals(obj as CustomMaterial);
      }
      #endregion

      #region Similarlity and Equality
      /// <inheritdoc />
      public override bool IsSimilar(object inOther)
      {
          // Checks the same four values as the typed Equals, in the same order, but finishes with
          // base.IsSimilar instead of base.Equals.
          if (!(inOther is CustomMaterial other))
              return false;
          // With two arguments this resolves to the static object.Equals, which is true when both
          // colors are null and otherwise calls the color's own Equals.
          if (!Equals(diffuseColor, other.diffuseColor))
              return false;
          if (!specularShininess.EqualsWithTol(other.specularShininess))
              return false;
          if (!specularSpreading.EqualsWithTol(other.specularSpreading))
              return false;
          if (!transparency.EqualsWithTol(other.transparency))
              return false;
          return base.IsSimilar(other);
      }

      /// <inheritdoc />
      public bool Equals(CustomMaterial other)
      {
          // The early exit keeps the field reads below from dereferencing a null other.
          if (other is null)
              return false;
          if (!Equals(diffuseColor, other.diffuseColor))
              return false;
          if (!specularShininess.EqualsWithTol(other.specularShininess))
              return false;
          if (!specularSpreading.EqualsWithTol(other.specularSpreading))
              return false;
          if (!transparency.EqualsWithTol(other.transparency))
              return false;
          // Only reached when all four local values match; inherited state decides the final
          // result.
          return base.Equals(other);
      }
      #endregion Similarlity and Equality

      #region IEqualisable
      /// <inheritdoc />
      public override bool Equalise(object inOther)
      {
          if (!(inOther is CustomMaterial other))
              return false;

          // Each differing value is copied through its public setter rather than its field, so the
          // matching change notification is raised once per changed property.
          bool modified = false;

          if (!Equals(diffuseColor, other.diffuseColor))
          {
              DiffuseColor = other.diffuseColor;
              modified = true;
          }
          
          if (!specularShininess.EqualsWithTol(other.specularShininess))
          {
              SpecularShininess = other.specularShininess;
              modified = true;
          }
          
          if (!specularSpreading.EqualsWithTol(other.specularSpreading))
          {
              SpecularSpreading = other.specularSpreading;
              modified = true;
          }
          
          if (!transparency.EqualsWithTol(other.transparency))
          {
              Transparency = other.transparency;
              modified = true;
          }

          // The non-short-circuit | makes base.Equalise run even when a local value has already
          // changed. For example, if only transparency differs, modified is true, base returns
          // false, and the result is true.
          return modified | base.Equalise(inOther);
      }
      #endregion IEqualisable

      #region Methods
      /// <summary>
      /// Found by name through the KnownType("GetKnownType") attribute on the class, so renaming it
      /// breaks that link. It returns every type that the current application context's
      /// known-object factory reports.
      /// </summary>
      [Preserve]
      private static IEnumerable<Type> GetKnownType()
      {
          return ApplicationContext.Current.KnownObjectFactory.GetAll();
      }

      /// <inheritdoc />
      public override Guid GetTypeIdentifier()
      {
          // Returns the constant declared at the end of the class, the same value for every
          // instance.
          return TypeIdentifier;
      }

      /// <inheritdoc />
      public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
      {
          // Creates a material with the default constructor's values: transparent diffuse color
          // and all factors at zero.
          return () => new CustomMaterial();
      }

      /// <inheritdoc />
      public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
      {
          // Gives factory code access to the protected reader constructor, which fills all four
          // values from the reader.
          return reader => new CustomMaterial(reader);
      }

      /// <inheritdoc />
      public override Type[] GetKnownTypes()
      {
          return new[] { typeof(CustomMaterial) };
      }

      /// <inheritdoc />
      public override object Clone()
      {
          // Goes through the copy constructor chain with null CopyingInfos.
          return new CustomMaterial(this);
      }

      /// <inheritdoc />
      public override object Copy(CopyingInfos inInfos)
      {
          return new CustomMaterial(this, inInfos);
      }

      /// <inheritdoc />
      public override bool Replace(object inOther, ReplacingInfos inInfos)
      {
          // Only the type is checked here; the four local values are left to whatever base.Replace
          // does.
          if (!(inOther is CustomMaterial other))
              return false;

          return base.Replace(other, inInfos);
      }
      #endregion Methods

      #region Serialization
      /// <inheritdoc />
      protected override long WriteRaw(IWriter inWriter)
      {
          // The base part is written first and its size starts the total; each local field adds
          // its own returned size, so the result covers the whole object.
          long size = base.WriteRaw(inWriter);

          size += inWriter.WriteWritable("DiffuseColor", diffuseColor);
          size += inWriter.WriteDouble("SpecularShininess", specularShininess);
          size += inWriter.WriteDouble("SpecularSpreading", specularSpreading);
          size += inWriter.WriteDouble("Transparency", transparency);

          return size;
      }

      /// <inheritdoc />
      protected override void ReadRaw(IReader inReader)
      {
          // Mirrors WriteRaw: the base is read first, then the same four keys in the same order,
          // overwriting the current values.
          base.ReadRaw(inReader);

          diffuseColor = inReader.ReadReadable<Color>("DiffuseColor");
          specularShininess = inReader.ReadDouble("SpecularShininess");
          specularSpreading = inReader.ReadDouble("SpecularSpreading");
          transparency = inReader.ReadDouble("Transparency");
      }
      #endregion Serialization

      #region Static Fields
      /// <summary>
      /// Constant identity returned by GetTypeIdentifier for every CustomMaterial.
      /// </summary>
      private static readonly Guid TypeIdentifier = new Guid("7B298908-E9CA-4660-A01A-D99E2965A1DD");
      #endregion Static Fields
  }
}
