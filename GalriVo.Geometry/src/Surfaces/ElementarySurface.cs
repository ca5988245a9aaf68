/*
 * Base for surfaces placed by a frame, holding a FrameRef that derived surfaces read their
 * position and axes from. The frame can be set with undo and notification, set raw, resolved from
 * a serialized id, or read from a stream by address. Copies either duplicate it through
 * CopyingInfos or share it. Equality needs the same frame reference, while similarity compares the
 * frames by content. Unreferencing and reference replacement reach the frame through the same
 * undo-aware setter.
 */
namespace GalriVo.Geometry.Surfaces
{
    using System;
    using System.Collections.Generic;
    using GalriVo.Base.Context;
    using GalriVo.Base.Editables;

    [System.Runtime.Serialization.DataContract]
    [System.Runtime.Serialization.KnownTypeAttribute("GetKnownType")]
    public abstract class ElementarySurface : Surface, IEquatable<ElementarySurface>
    {
        /// <summary>
        /// May be null after Unreference; TryGetFrame and GetItemDefinedTransformationFrame then
        /// fall back to OXYZ.
        /// </summary>
        private FrameRef frame;
        [GalriVo.Base.Attributes.IgnoreEntityFrameworkAttribute]
        [System.Runtime.Serialization.IgnoreDataMember]
        public FrameRef Frame
        {
            get { return this.frame; }
            set { this.SetFrame(value, true); }
        }


        /// <summary>
        /// The lambda passed to SetAddress is what stores the new reference and raises the "Frame"
        /// notification.
        /// </summary>
        public void SetFrame(FrameRef inValue, bool inManageUndoRedo)
        {
            this.SetAddress(this.frame, inValue, v => { this.frame = v; this.OnPropertyChanged("Frame", GalriVo.Base.Editables.PropertyModifications.Value); }, "Frame", inManageUndoRedo);
        }

        public void SetFrameRaw(FrameRef inValue)
        {
            this.frame = inValue;
        }

        /// <summary>
        /// Data contracts carry the frame as its reference id, with -1 for no frame. On read,
        /// ResolveAddress turns the id back into the reference through the callback.
        /// </summary>
        [System.Runtime.Serialization.DataMember()]
        public int FrameId
        {
            get { return this.frame != null ? this.frame.RefId : -1; }
            set { this.ResolveAddress(value, this.frame, r => { this.frame = (FrameRef)r; }, "Frame"); }
        }

        protected ElementarySurface()
        {
            // Each default surface gets its own BasicFrameRef on the OXYZ frame.
            this.frame = new BasicFrameRef(GalriVo.Base.Geometry.Frame.OXYZ);
        }

        protected ElementarySurface(bool inIsReverse, FrameRef inFrame)
            : base(inIsReverse)
        {
            this.frame = inFrame;
        }

        protected ElementarySurface(GalriVo.Base.RW.Serializers.IReader inReader)
            : base(inReader)
        {
            // The frame field is filled only when the reader invokes the callback for the "Frame"
            // address.
            inReader.ReadAddress("Frame", this, new Action<FrameRef>(r => { this.frame = r; }));
        }

        protected ElementarySurface(ElementarySurface inElementarySurface, GalriVo.Base.Editables.CopyingInfos inInfos)
            : base(inElementarySurface, inInfos)
        {
            // With CopyingInfos and a frame, the frame is copied through them; otherwise the copy
            // shares the original reference, or null.
            this.frame = inInfos != null && inElementarySurface.frame != null ? inInfos.Copy(inElementarySurface.frame) : inElementarySurface.frame;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as ElementarySurface);
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        /// <summary>
        /// The frame is dropped through the undo-aware setter before the base unreferences its own
        /// items.
        /// </summary>
        public override void Unreference(bool inManageUndoRedo)
        {
            this.SetFrame(null, inManageUndoRedo);
            base.Unreference(inManageUndoRedo);
        }

        public override bool TryGetFrame(out GalriVo.Base.Geometry.Frame outFrame)
        {
            // With no frame, OXYZ is returned as a fallback and the method returns false.
            outFrame = this.Frame != null ? this.Frame.Fr : GalriVo.Base.Geometry.Frame.OXYZ;
            return this.Frame != null;
        }

        protected override IEnumerable<GalriVo.Base.Editables.IEditable> GetReferencedItems()
        {
            // Yields the base items first, then the frame only when it is set.
            foreach (var item in base.GetReferencedItems())
            {
                yield return item;
            }
            if (this.frame != null)
            {
                yield return this.frame;
            }
        }


        [GalriVo.Base.Attributes.PreserveAttribute]
        private static System.Collections.Generic.IEnumerable<System.Type> GetKnownType()
        {
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Obtenir le frame.
        /// </summary>
        /// <returns>Le repère.</returns>
        public override GalriVo.Base.Geometry.Frame GetItemDefinedTransformationFrame()
        {
            // Unlike TryGetFrame, this gives no sign of the fallback; a null frame simply yields
            // OXYZ.
            if (this.Frame == null)
            {
                return GalriVo.Base.Geometry.Frame.OXYZ;
            }
            return this.Frame.Fr;
        }

        public override bool IsSimilar(object inOther)
        {
            ElementarySurface other = inOther as ElementarySurface;
            if (other == null)
            {
                return false;
            }
            // AreSimilar compares the two frames as editables, so distinct frame objects with
            // similar content still match here, unlike in Equals.
            if (!GalriVo.Base.Editables.Editable.AreSimilar(this.frame, other.frame))
            {
                return false;
            }
            return base.IsSimilar(other);
        }

        public bool Equals(ElementarySurface other)
        {
            if (other == null)
            {
                return false;
            }
            if (frame != other.frame)  // references. Les autres membres font parties de referenceable
            {
                return false;
            }
            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            ElementarySurface other = inOther as ElementarySurface;
            if (other == null)
            {
                return false;
            }
            bool modify = false;
            // Compares references, then adopts the other surface's frame through the undo-aware
            // property. The | still runs base.Equalise.
            if (this.frame != other.frame)
            {
                this.Frame = other.frame;
                modify = true;
            }
            return modify | base.Equalise(inOther);
        }

        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            ElementarySurface other = inOther as ElementarySurface;
            if (other == null)
            {
                return false;
            }
            return base.Replace(other, inInfos);
        }

        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // inInfos.Replace swaps the frame only when it matches inOld, using SetFrame for undo.
            // The | ensures the base still replaces its own references.
            bool modify = inInfos.Replace(this, this.frame, inOld, inNew, (v, b) => this.SetFrame(v, b));
            return modify | base.ReplaceReference(inOld, inNew, inInfos);
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(ElementarySurface) };
        }

        protected override long WriteRaw(GalriVo.Base.RW.Serializers.IWriter inWriter)
        {
            long written = base.WriteRaw(inWriter);
            // The frame is written as an address after the base data, and ReadRaw reads it back in
            // the same order.
            written += inWriter.WriteAddress("Frame", this.frame);
            return written;
        }

        protected override void ReadRaw(GalriVo.Base.RW.Serializers.IReader inReader)
        {
            base.ReadRaw(inReader);
            inReader.ReadAddress("Frame", this, new Action<FrameRef>(r => { this.frame = r; }));
        }
    }
}
