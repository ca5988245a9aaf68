/*
 * Abstract base for scene textures that adds a wrap mode, defaulting to Repeat, to SceneObject.
 * The wrap mode is checked in similarity, equality and equalisation before the base checks run. It
 * is serialized as a single byte after the base data, and the reader constructor and ReadRaw read
 * it back in that same order. Size queries report no size unless a derived type overrides
 * TryGetTextureSize.
 */
using GalriVo.Base;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Types;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.UndoRedo;
using GalriVo.Geometry.Providers;
using GalriVo.Geometry.Scenes;
using GalriVo.Geometry.Surfaces;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.Textures
{
  /// <summary>
  /// Provides a base implementation for textures.
  /// </summary>
  [DataContract]
  [KnownType("GetKnownType")]
  public abstract class Texture : SceneObject, ITexture, IEquatable<Texture>
  {
    #region Private fields

    private TextureWrapMode wrapMode;

    #endregion

    #region Localization

    public static string LocalizedClassName
    {
      get { return Resources.Texture_Texture; }
    }

    protected override string GetLocalizedName()
    {
      return LocalizedClassName;
    }

    protected override string GetImageResourceName()
    {
      return @"GalriVo.Geometry.Images.texture";
    }

    protected override System.Reflection.Assembly GetResourceAssembly()
    {
      return GetType().GetTypeInfo().Assembly;
    }

    #endregion

    #region Properties

    [DataMember]
    public TextureWrapMode WrapMode
    {
      get { return wrapMode; }
      set { SetWrapMode(value, true); }
    }

    public void SetWrapMode(TextureWrapMode inValue, Boolean inManageUndoRedo)
    {
      // inManageUndoRedo is forwarded to SetValue; the WrapMode setter always passes true, so only
      // direct calls can pass false.
      SetValue(wrapMode, inValue, v => { wrapMode = v; OnPropertyChanged("WrapMode", PropertyModifications.Value); }, "WrapMode", inManageUndoRedo);
    }

    #endregion

    #region Constructors

    protected Texture()
    {
      wrapMode = TextureWrapMode.Repeat;
    }

    protected Texture(IReader inReader) : base(inReader)
    {
      // The base constructor has already consumed the base data; the wrap mode follows as one byte
      // and is cast back to the enum.
      wrapMode = (TextureWrapMode)inReader.ReadEnumAsByte("WrapMode");
    }

    protected Texture(Texture inTexture) : this(inTexture, null)
    {
    }

    protected Texture(Texture inTexture, CopyingInfos inInfos) : base(inTexture, inInfos)
    {
      // Copies the wrap mode after the base copy; inInfos is used only by the base constructor.
      wrapMode = inTexture.wrapMode;
    }

    #endregion

    #region Methods

    public override Boolean Equals(Object obj)
    {
      return Equals(obj as Texture);
    }

    /// <summary>
    /// Default for textures without pixel dimensions: both sizes are zero and false is returned,
    /// while overrides can report a real size.
    /// </summary>
    public virtual Boolean TryGetTextureSize(out UInt32 outWidth, out UInt32 outHeight)
    {
      outWidth = 0;
      outHeight = 0;
      return false;
    }

    #endregion

    #region SceneObject Overrides

    public override Boolean IsSimilar(Object inOther)
    {
      Texture otherTexture = inOther as Texture;
      if (otherTexture == null)
      {
        return false;
      }

      // Null or non-Texture input is never similar; a differing wrap mode ends the check before
      // SceneObject.IsSimilar runs.
      if (wrapMode != otherTexture.wrapMode)
      {
        return false;
      }

      return base.IsSimilar(otherTexture);
    }

    public Boolean Equals(Texture other)
    {
      if (other == null)
      {
        return false;
      }

      // Equals(Object) passes null for non-Texture objects, so those compare unequal here.
      if (wrapMode != other.wrapMode)
      {
        return false;
      }

      return base.Equals(other);
    }

    public override Boolean Equalise(Object inOther)
    {
      Texture otherTexture = inOther as Texture;
      if (otherTexture == null)
      {
        return false;
      }

      Boolean isModified = false;

      if (wrapMode != otherTexture.wrapMode)
      {
        // Goes through the property, so SetValue runs with the undo/redo flag set to true and the
        // change notification fires.
        WrapMode = otherTexture.wrapMode;
        isModified = true;
      }

      // Using | rather than || keeps base.Equalise running even after the wrap mode changed, so
      // base state is synced too.
      return isModified | base.Equalise(inOther);
    }

    #endregion

    #region Serialization

    [PreserveAttribute]
    private static IEnumerable<Type> GetKnownType()
    {
      return ApplicationContext.Current.KnownObjectFactory.GetAll();
    }

    public override Type[] GetKnownTypes()
    {
      // The enum is listed alongside the class because the WrapMode data member uses it.
      return new Type[] { typeof(Texture), typeof(TextureWrapMode) };
    }

    protected override long WriteRaw(IWriter inWriter)
    {
      long writtenByteCount = base.WriteRaw(inWriter);

      // Stored as one byte after the base data; ReadRaw and the reader constructor read in the
      // same order.
      writtenByteCount += inWriter.WriteEnumAsByte<TextureWrapMode>("WrapMode", (Byte)wrapMode);

      return writtenByteCount;
    }

    protected override void ReadRaw(IReader inReader)
    {
      base.ReadRaw(inReader);

      wrapMode = (TextureWrapMode)inReader.ReadEnumAsByte("WrapMode");
    }

    #endregion
  }
}
