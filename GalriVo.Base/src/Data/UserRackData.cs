/*
 * Holds the editable description of one user rack: a name, a read-only flag, a translation and
 * rotation on three axes, a 3D shape name and four ARGB colour bytes. Property setters hand each
 * new value to the inherited SetValue with a callback that assigns the field and raises
 * OnPropertyChanged. Equals checks every field in turn, doubles within a tolerance, and finally
 * defers to the base class. Equalise uses the same checks to copy across only those fields that
 * differ. The type identifier, factory delegate and known-type members tie the class to
 * serialization and the known-object factory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Types;

namespace GalriVo.Base.Data
{
  /// <summary>A user rack data.</summary>
  [DataContract]
  [KnownType("GetKnownType")]
  public sealed class UserRackData : ObjectInEditable, IEquatable<UserRackData>
  {
    /// <summary>
    /// Each field backs the property of the same name; Equals and Equalise read fields directly,
    /// but Equalise assigns new values only via the properties.
    /// </summary>
    private string name;
    private bool readOnly;
    private double translationX;
    private double translationY;
    private double translationZ;
    private double rotationX;
    private double rotationY;
    private double rotationZ;
    private string shape3DName;
    /// <summary>
    /// Colour is stored as four independent channel bytes, alpha, red, green and blue, each 0 to
    /// 255, and every channel is compared and copied separately.
    /// </summary>
    private byte argbColorA;
    private byte argbColorR;
    private byte argbColorG;
    private byte argbColorB;

    /// <summary>Default constructor.</summary>
    public UserRackData()
    {
      // Leaves Shape3DName null and sets no parent; the delegate from
      // GetInstanciateKnownObjectDelegate builds instances with this constructor.
      name = null;
      readOnly = false;
      translationX = 0;
      translationY = 0;
      translationZ = 0;
      rotationX = 0;
      rotationY = 0;
      rotationZ = 0;
      shape3DName = null;
      argbColorA = 0;
      argbColorR = 0;
      argbColorG = 0;
      argbColorB = 0;
    }
    /// <summary>Constructor with parent parameter.</summary>
    /// <param name="inEditable">parent object.</param>
    public UserRackData(IEditable inEditable) : base(inEditable)
    {
      name = null;
      readOnly = false;
      translationX = 0;
      translationY = 0;
      translationZ = 0;
      rotationX = 0;
      rotationY = 0;
      rotationZ = 0;
      // Shape3DName starts as an empty string here but as null in the default constructor, and the
      // ordinal comparison in Equals treats those two as different.
      shape3DName = string.Empty;
      argbColorA = 0;
      argbColorR = 0;
      argbColorG = 0;
      argbColorB = 0;
    }
    /// <summary>Copy constructor.</summary>
    /// <param name="inUserRackData">object to copy.</param>
    public UserRackData(UserRackData inUserRackData) : base(inUserRackData)
    {
      // Fields are copied directly, not through SetValue, so no change notification fires;
      // immutable strings can safely share references, and a null source cannot be copied because
      // its fields are read straight away.
      name = inUserRackData.name;
      readOnly = inUserRackData.readOnly;
      translationX = inUserRackData.translationX;
      translationY = inUserRackData.translationY;
      translationZ = inUserRackData.translationZ;
      rotationX = inUserRackData.rotationX;
      rotationY = inUserRackData.rotationY;
      rotationZ = inUserRackData.rotationZ;
      shape3DName = inUserRackData.shape3DName;
      argbColorA = inUserRackData.argbColorA;
      argbColorR = inUserRackData.argbColorR;
      argbColorG = inUserRackData.argbColorG;
      argbColorB = inUserRackData.argbColorB;
    }

    /// <summary>Name.</summary>
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(null)]
    public string Name
    {
      get => name;
      set
      {
        // SetValue receives the old value, the new value, the property name and a callback, and
        // the field is written only inside that callback, so whether the store and
        // OnPropertyChanged happen is up to SetValue; all the setters below repeat this shape.
        SetValue(name, value, v =>
        {
          name = v;
          OnPropertyChanged(nameof(Name));
        }, nameof(Name));
      }
    }

    /// <summary>Is read only.</summary>
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(false)]
    public bool ReadOnly
    {
      get => readOnly;
      set
      {
        SetValue(readOnly, value, v =>
        {
          readOnly = v;
          OnPropertyChanged(nameof(ReadOnly));
        }, nameof(ReadOnly));
      }
    }

    /// <summary>Translation x.</summary>
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(0.0)]
    public double TranslationX
    {
      get => translationX;
      set
      {
        SetValue(translationX, value, v =>
        {
          translationX = v;
          OnPropertyChanged(nameof(TranslationX));
        }, nameof(TranslationX));
      }
    }

    /// <summary>Translation Y.</summary>
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(0.0)]
    public double TranslationY
    {
      get => translationY;
      set
      {
        SetValue(translationY, value, v =>
        {
          translationY = v;
          OnPropertyChanged(nameof(TranslationY));
        }, nameof(TranslationY));
      }
    }

    /// <summary>Translation Z.</summary>
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(0.0)]
    public double TranslationZ
    {
      get => translationZ;
      set
      {
        SetValue(translationZ, value, v =>
        {
          translationZ = v;
          OnPropertyChanged(nameof(TranslationZ));
        }, nameof(TranslationZ));
      }
    }

    /// <summary>Rotation X.</summary>
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(0.0)]
    public double RotationX
    {
      get => rotationX;
      set
      {
        SetValue(rotationX, value, v =>
        {
          rotationX = v;
          OnPropertyChanged(nameof(RotationX));
        }, nameof(RotationX));
      }
    }

    /// <summary>Rotation Y.</summary>
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(0.0)]
    public double RotationY
    {
      get => rotationY;
      set
      {
        SetValue(rotationY, value, v =>
        {
          rotationY = v;
          OnPropertyChanged(nameof(RotationY));
        }, nameof(RotationY));
      }
    }

    /// <summary>Rotation Z.</summary>
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(0.0)]
    public double RotationZ
    {
      get => rotationZ;
      set
      {
        SetValue(rotationZ, value, v =>
        {
          rotationZ = v;
          OnPropertyChanged(nameof(RotationZ));
        }, nameof(RotationZ));
      }
    }

    /// <summary>Shape name.</summary>
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(null)]
    public string Shape3DName
    {
      get => shape3DName;
      set
      {
        SetValue(shape3DName, value, v =>
        {
          shape3DName = v;
          OnPropertyChanged(nameof(Shape3DName));
        }, nameof(Shape3DName));
      }
    }

    /// <summary>Color a.</summary>
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(0)]
    public byte ArgbColorA
    {
      get => argbColorA;
      set
      {
        SetValue(argbColorA, value, v =>
        {
          argbColorA = v;
          OnPropertyChanged(nameof(ArgbColorA));
        }, nameof(ArgbColorA));
      }
    }

    /// <summary>Color r.</summary>
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(0)]
    public byte ArgbColorR
    {
      get => argbColorR;
      set
      {
        SetValue(argbColorR, value, v =>
        {
          argbColorR = v;
          OnPropertyChanged(nameof(ArgbColorR));
        }, nameof(ArgbColorR));
      }
    }

    /// <summary>Color g.</summary>
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(0)]
    public byte ArgbColorG
    {
      get => argbColorG;
      set
      {
        SetValue(argbColorG, value, v =>
        {
          argbColorG = v;
          OnPropertyChanged(nameof(ArgbColorG));
        }, nameof(ArgbColorG));
      }
    }

    /// <summary>Color b.</summary>
    [DataMember(EmitDefaultValue = false)]
    [DefaultValue(0)]
    public byte ArgbColorB
    {
      get => argbColorB;
      set
      {
        SetValue(argbColorB, value, v =>
        {
          argbColorB = v;
          OnPropertyChanged(nameof(ArgbColorB));
        }, nameof(ArgbColorB));
      }
    }

    /// <inheritdoc />
    public override string ToString()
    {
      // Gives back the name field as is, which is null when Name was never set.
      return name;
    }

    /// <inheritdoc />
    public override bool Equals(object obj)
    {
      // Anything that is not a UserRackData, null included, becomes null through the as-cast, and
      // the typed Equals returns false for it.
      return Equals(obj as UserRackData);
    }

    /// <inheritdoc />
    public override int GetHashCode()
    {
      // RuntimeHelpers yields an identity-based hash, independent of the fields Equals looks at,
      // so editing properties never changes it.
      return RuntimeHelpers.GetHashCode(this);
    }

    /// <summary>Get well known data.</summary>
    /// <returns>The well known data of this object.</returns>
    [Preserve]
    private static IEnumerable<Type> GetKnownType()
    {
      // Only the name string in the KnownType attribute leads the serializer here, so the method
      // name must stay in step with it; the types returned are whatever the known-object factory
      // holds when called.
      return ApplicationContext.Current.KnownObjectFactory.GetAll();
    }
    /// <inheritdoc />
    public bool Equals(UserRackData other)
    {
      if (other == null)
      {
        return false;
      }
      // Name uses current-culture comparison whereas Shape3DName below uses ordinal comparison, so
      // the two strings follow different equality rules.
      if (!string.Equals(name, other.name, StringComparison.CurrentCulture))
      {
        return false;
      }
      if (readOnly != other.readOnly)
      {
        return false;
      }
      // Doubles go through EqualsWithTol rather than ==, so a difference within its tolerance does
      // not break equality.
      if (!translationX.EqualsWithTol(other.translationX))
      {
        return false;
      }
      if (!translationY.EqualsWithTol(other.translationY))
      {
        return false;
      }
      if (!translationZ.EqualsWithTol(other.translationZ))
      {
        return false;
      }
      if (!rotationX.EqualsWithTol(other.rotationX))
      {
        return false;
      }
      if (!rotationY.EqualsWithTol(other.rotationY))
      {
        return false;
      }
      if (!rotationZ.EqualsWithTol(other.rotationZ))
      {
        return false;
      }
      if (!string.Equals(shape3DName, other.shape3DName, StringComparison.Ordinal))
      {
        return false;
      }
      if (argbColorA != other.argbColorA)
      {
        return false;
      }
      if (argbColorR != other.argbColorR)
      {
        return false;
      }
      if (argbColorG != other.argbColorG)
      {
        return false;
      }
      if (argbColorB != other.argbColorB)
      {
        return false;
      }
      // The base-class comparison only matters after every field of this class has matched.
      return base.Equals(other);
    }
    /// <inheritdoc />
    public override bool Equalise([SuppressMessage("ReSharper", "ParameterHidesMember"), SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2")] object inOther)
    {
      // When the argument is null or not a UserRackData the pattern match fails and the method
      // returns false, changing nothing.
      if (inOther is UserRackData other)
      {
        var result = false;
        if (!string.Equals(name, other.name, StringComparison.CurrentCulture))
        {
          // Values are assigned via the property, not the field, so each change goes through
          // SetValue and notifies; fields that already match, doubles included within tolerance,
          // stay untouched.
          Name = other.name;
          result = true;
        }
        if (readOnly != other.readOnly)
        {
          ReadOnly = other.readOnly;
          result = true;
        }
        if (!translationX.EqualsWithTol(other.translationX))
        {
          TranslationX = other.translationX;
          result = true;
        }
        if (!translationY.EqualsWithTol(other.translationY))
        {
          TranslationY = other.translationY;
          result = true;
        }
        if (!translationZ.EqualsWithTol(other.translationZ))
        {
          TranslationZ = other.translationZ;
          result = true;
        }
        if (!rotationX.EqualsWithTol(other.rotationX))
        {
          RotationX = other.rotationX;
          result = true;
        }
        if (!rotationY.EqualsWithTol(other.rotationY))
        {
          RotationY = other.rotationY;
          result = true;
        }
        if (!rotationZ.EqualsWithTol(other.rotationZ))
        {
          RotationZ = other.rotationZ;
          result = true;
        }
        if (!string.Equals(shape3DName, other.shape3DName, StringComparison.Ordinal))
        {
          Shape3DName = other.shape3DName;
          result = true;
        }
        if (argbColorA != other.argbColorA)
        {
          ArgbColorA = other.argbColorA;
          result = true;
        }
        if (argbColorR != other.argbColorR)
        {
          ArgbColorR = other.argbColorR;
          result = true;
        }
        if (argbColorG != other.argbColorG)
        {
          ArgbColorG = other.argbColorG;
          result = true;
        }
        if (argbColorB != other.argbColorB)
        {
          ArgbColorB = other.argbColorB;
          result = true;
        }
        // True if any field was copied; for example, when only Name and ArgbColorA differ, those
        // two setters run and the result is true. The base class state is not equalised here.
        return result;
      }
      return false;
    }
    /// <inheritdoc />
    public override Guid GetTypeIdentifier()
    {
      // Hands back the fixed Guid defined at the bottom of the class, distinct from the one
      // UserCellarData returns.
      return TypeIdentifier;
    }

    /// <inheritdoc />
    public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
    {
      // Every call of the delegate creates a new instance with the default constructor, hence
      // without a parent and with a null Shape3DName.
      return () =>
      {
        return new UserRackData();
      };
    }

    /// <inheritdoc />
    public override Type[] GetKnownTypes()
    {
      // Names only this class; the full known-type list comes from the static GetKnownType method.
      return new[]
      {
        typeof(UserRackData)
      };
    }
    /// <inheritdoc />
    public override object Clone()
    {
      // Builds the clone via the copy constructor, so it repeats every field value and whatever
      // the base copy constructor carries.
      return new UserRackData(this);
    }

    private static readonly Guid TypeIdentifier = new Guid("001A7485-84EA-4ACF-81BC-93863F5DF580");
  }
}
