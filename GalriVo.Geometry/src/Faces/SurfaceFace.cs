/*
 * A face whose geometry comes from a referenced Surface, adding to the base Face an orientation
 * flag and an IsAdvanced flag. The surface and orientation reach Face through the GetSurface and
 * GetIsReversed overrides. Each field follows the same three-way setter pattern: a property that
 * always requests undo-redo, a Set method taking the undo-redo choice, and a Raw setter that only
 * assigns. The surface is held as an address, so data-contract serialization stores SurfaceId
 * while the IReader/IWriter path uses ReadAddress and WriteAddress. Equality, similarity,
 * equalising, copying and reference replacement each handle this class's fields first and then
 * defer to Face.
 */
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Geometry;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Faces;
using GalriVo.Geometry.Properties;
using GalriVo.Geometry.Surfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.Faces
{
    /// <summary>
    /// a face constructed from a surface
    /// </summary>
    [DebuggerDisplay("({surface.GetTopology()} IsReversed={IsReversed})")]
    [DataContract]
    [KnownType(nameof(GetKnownType))]
    public class SurfaceFace : Face, IEquatable<SurfaceFace>
    {
        /// <summary>
        /// known type determination function
        /// </summary>
        [PreserveAttribute]
        static private IEnumerable<Type> GetKnownType()
        {
            // Named by the KnownType attribute, so the data-contract serializer is given every
            // type the known-object factory returns.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Type identifier
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("21D5F6DF-7AF4-4C1D-B57C-96D6C12AB4E0");

        /// <summary>
        /// surface property modifications
        /// </summary>
        private const PropertyModifications SurfacePM = PropertyModifications.Value01;
        /// <summary>
        /// is reversed property modifications
        /// </summary>
        private const PropertyModifications IsReversedPM = PropertyModifications.Value01;
        /// <summary>
        /// is advanced property modifications
        /// </summary>
        private const PropertyModifications IsAdvancedPM = PropertyModifications.Value01;

        /// <summary>
        /// surface
        /// </summary>
        private Surface surface;
        /// <summary>
        /// is reversed flag
        /// </summary>
        private bool isReversed;
        /// <summary>
        /// is advanced flag
        /// </summary>
        private bool isAdvanced;

        /// <summary>
        /// surface
        /// </summary>
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public Surface Surface
        {
            get { return surface; }
            // Assigning through the property always requests undo-redo management.
            set { SetSurface(value, true); }
        }
        /// <summary>
        /// set the surface
        /// </summary>
        public void SetSurface(Surface inValue, bool inManageUndoRedo)
        {
            // The surface is stored only inside the callback handed to SetAddress, which also
            // raises OnPropertyChanged with SurfacePM; the undo-redo choice is forwarded as given.
            SetAddress(this.surface, inValue,
                v => { surface = v; OnPropertyChanged(nameof(Surface), SurfacePM); },
                nameof(Surface), inManageUndoRedo);
        }
        /// <summary>
        /// set the surface, no undo redo management, internal use
        /// </summary>
        public void SetSurfaceRaw(Surface inValue)
        {
            // Assigns directly, with no SetAddress call and no property change notification.
            surface = inValue;
        }

        /// <summary>
        /// surface's <see cref="Editables.IReferenceable.RefId"/>
        /// </summary>
        [DataMember]
        public int SurfaceId
        {
            // Serialized in place of Surface, which is IgnoreDataMember: -1 means no surface,
            // otherwise the value is the surface's RefId.
            get { return (surface == null ? -1 : surface.RefId); }
            // The resolved object is cast to Surface inside the callback, so a resolved object of
            // any other type throws InvalidCastException.
            set { ResolveAddress(value, surface, r => surface = (Surface)r, nameof(Surface)); }
        }

        /// <summary>
        /// is reversed flag
        /// </summary>
        [BooleanParameterType(ResourceType = typeof(Resources), Name = nameof(Resources.SurfaceFace_IsReversed))]
        [DataMember(EmitDefaultValue = false)]
        public bool IsReversed
        {
            get { return isReversed; }
            set { SetIsReversed(value, true); }
        }
        /// <summary>
        /// set the is reversed flag
        /// </summary>
        public void SetIsReversed(bool inValue, bool inManageUndoRedo)
        {
            // Orientation is a value, so it goes through SetValue; the callback assigns the field
            // and raises OnPropertyChanged with IsReversedPM.
            SetValue(isReversed, inValue,
                v => { isReversed = v; OnPropertyChanged(nameof(IsReversed), IsReversedPM); },
                nameof(IsReversed), inManageUndoRedo);
        }
        /// <summary>
        /// set the is reversed flag, no undo redo management, internal use
        /// </summary>
        public void SetIsReversedRaw(bool inValue)
        {
            // Direct assignment that skips SetValue and the change notification.
            isReversed = inValue;
        }

        /// <summary>
        /// is advanced flag
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public bool IsAdvanced
        {
            get { return isAdvanced; }
            set { SetIsAdvanced(value, true); }
        }
        /// <summary>
        /// set the is advanced flag
        /// </summary>
        public void SetIsAdvanced(bool inValue, bool inManageUndoRedo)
        {
            // IsAdvanced carries only a DataMember attribute, with no BooleanParameterType as
            // IsReversed has; this class only compares, copies and serializes it.
            SetValue(isAdvanced, inValue,
                v => { isAdvanced = v; OnPropertyChanged(nameof(IsAdvanced), IsAdvancedPM); },
                nameof(IsAdvanced), inManageUndoRedo);
        }
        /// <summary>
        /// set the is advanced flag, no undo redo management, internal use
        /// </summary>
        public void SetIsAdvancedRaw(bool inValue)
        {
            // Direct assignment that skips SetValue and the change notification.
            isAdvanced = inValue;
        }

        /// <inheritdoc/>
        public SurfaceFace()
        {
            // Starts with no surface and both flags false, so GetSurface returns null until a
            // surface is set.
            surface = null;
            isReversed = false;
            isAdvanced = false;
        }
        /// <inheritdoc/>
        public SurfaceFace(Surface inSurface)
        {
            // Only the surface is given; the base Face is built with its parameterless
            // constructor.
            surface = inSurface;
            isReversed = false;
            isAdvanced = false;
        }
        /// <inheritdoc/>
        public SurfaceFace(Color inColor, List<FaceBound> inBoundList, Surface inSurface, bool inIsReversed)
            : base(inColor, inBoundList)
        {
            // Colour and bound list go to the base Face; IsAdvanced starts false here, as in every
            // constructor except the reader and copy ones.
            surface = inSurface;
            isReversed = inIsReversed;
            isAdvanced = false;
        }
        /// <inheritdoc/>
        protected SurfaceFace(IReader inReader)
            : base(inReader)
        {
            // The base constructor reads Face's entries first, then the surface address,
            // orientation and advanced flag follow under the names WriteRaw uses.
            inReader.ReadAddress<Surface>(nameof(Surface), this, r => surface = r);
            isReversed = inReader.ReadBool(nameof(IsReversed));
            isAdvanced = inReader.ReadBool(nameof(IsAdvanced));
        }
        /// <inheritdoc/>
        public SurfaceFace(SurfaceFace inSurfaceFace)
            : this(inSurfaceFace, null)
        { }
        /// <inheritdoc/>
        public SurfaceFace(SurfaceFace inSurfaceFace, CopyingInfos inInfos)
            : base(inSurfaceFace, inInfos)
        {
            // With infos and a surface present, the surface is replaced by inInfos.Copy(surface);
            // with null infos, as Clone passes, or a null surface, the copy refers to the same
            // Surface object.
            surface = (inInfos != null && inSurfaceFace.surface != null ? inInfos.Copy(inSurfaceFace.surface) : inSurfaceFace.surface);
            isReversed = inSurfaceFace.isReversed;
            isAdvanced = inSurfaceFace.isAdvanced;
        }
        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            // A null or non-SurfaceFace argument becomes null through the as cast and compares
            // unequal.
            return (Equals(obj as SurfaceFace));
        }
        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Identity hash from RuntimeHelpers, independent of the fields, so it stays fixed
            // while the setters change them.
            return RuntimeHelpers.GetHashCode(this);
        }

        /// <inheritdoc/>
        public override void Unreference(bool inManageUndoRedo)
        {
            // Drops the surface reference with the caller's undo-redo choice before Face
            // unreferences its own items.
            SetSurface(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }
        /// <inheritdoc/>
        public override Surface GetSurface()
        {
            // Returns the stored surface, which is null when none has been set.
            return surface;
        }
        /// <inheritdoc/>
        public override bool GetIsReversed()
        {
            // Returns the stored orientation flag unchanged.
            return isReversed;
        }

        /// <inheritdoc/>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // Face's referenced items come first, then the surface when one is set.
            foreach (IEditable lItem in base.GetReferencedItems())
            {
                yield return lItem;
            }
            if (surface != null)
            {
                yield return surface;
            }
        }

        /// <inheritdoc/>
        public override bool IsSimilar(object inOther)
        {
            SurfaceFace lOther = inOther as SurfaceFace;
            if (lOther == null) { return false; }
            // The surfaces are compared with Editable.AreSimilar, the two flags must match
            // exactly, and the base face is checked last.
            if (!Editable.AreSimilar(this.surface, lOther.surface)) { return false; }
            if (this.isReversed != lOther.isReversed) { return false; }
            if (this.isAdvanced != lOther.isAdvanced) { return false; }
            return base.IsSimilar(lOther);
        }
        /// <inheritdoc/>
        public bool Equals(SurfaceFace other)
        {
            if (other == null) { return (false); }
            // Here the surfaces are compared with the != operator rather than AreSimilar.
            if (this.surface != other.surface) { return false; }
            if (this.isReversed != other.isReversed) { return false; }
            if (this.isAdvanced != other.isAdvanced) { return false; }
            return (base.Equals(other));
        }
        /// <inheritdoc/>
        public override bool Equalise(object inOther)
        {
            SurfaceFace lOther = inOther as SurfaceFace;
            if (lOther == null) { return (false); }
            bool lChanged = false;
            // Each differing field is copied through its public property, so undo-redo is
            // requested for every change.
            if (this.surface != lOther.surface) { Surface = lOther.surface; lChanged = true; }
            if (this.isReversed != lOther.isReversed) { IsReversed = lOther.isReversed; lChanged = true; }
            if (this.isAdvanced != lOther.isAdvanced) { IsAdvanced = lOther.isAdvanced; lChanged = true; }
            // The | operator, not ||, makes base.Equalise always run.
            return (lChanged | base.Equalise(inOther));
        }

        /// <inheritdoc/>
        public override Guid GetTypeIdentifier()
        {
            return (TypeIdentifier);
        }
        /// <inheritdoc/>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Parameterless factory for the known-object system; the next one builds from a reader
            // through the protected constructor.
            return (() => { return (new SurfaceFace()); });
        }
        /// <inheritdoc/>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader => { return (new SurfaceFace(reader)); });
        }
        /// <inheritdoc/>
        public override Type[] GetKnownTypes()
        {
            // Only the class itself is listed, since it declares no nested types.
            return new Type[] { typeof(SurfaceFace) };
        }
        /// <inheritdoc/>
        public override object Clone()
        {
            // Passes null infos, so the clone shares the surface.
            return (new SurfaceFace(this));
        }
        /// <inheritdoc/>
        public override object Copy(CopyingInfos inInfos)
        {
            return (new SurfaceFace(this, inInfos));
        }
        /// <inheritdoc/>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            SurfaceFace lOther = inOther as SurfaceFace;
            if (lOther == null) { return (false); }
            // Only the type is checked; the work is left to base.Replace.
            return (base.Replace(lOther, inInfos));
        }
        /// <inheritdoc/>
        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // inInfos.Replace gets the current surface plus the old and new references, and any
            // change goes through SetSurface with the flag it supplies; the | keeps
            // base.ReplaceReference running either way.
            bool lChanged = inInfos.Replace(this, surface, inOld, inNew, (v, b) => { SetSurface(v, b); });
            return (lChanged | base.ReplaceReference(inOld, inNew, inInfos));
        }
        /// <inheritdoc/>
        protected override long WriteRaw(IWriter inWriter)
        {
            // Face's entries are written first, then the surface address and the two flags; the
            // long result adds up what each write returns.
            long lResult = base.WriteRaw(inWriter);
            lResult += inWriter.WriteAddress<Surface>(nameof(Surface), surface);
            lResult += inWriter.WriteBool(nameof(IsReversed), isReversed);
            lResult += inWriter.WriteBool(nameof(IsAdvanced), isAdvanced);
            return lResult;
        }
        /// <inheritdoc/>
        protected override void ReadRaw(IReader inReader)
        {
            // Same order as WriteRaw: base, surface, IsReversed, IsAdvanced.
            base.ReadRaw(inReader);
            inReader.ReadAddress<Surface>(nameof(Surface), this, r => surface = r);
            isReversed = inReader.ReadBool(nameof(IsReversed));
            isAdvanced = inReader.ReadBool(nameof(IsAdvanced));
        }
    }
}
