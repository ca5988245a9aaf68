/*
 * Holds one target object by reference and keeps it in step with undo/redo, back references,
 * persistence and copying. Assigning Target goes through SetTarget, which hands the old and new
 * values to the inherited SetByReference with a callback that stores the field and raises
 * "Target". SetTargetRaw and the constructors assign directly, and WriteRaw and ReadRaw persist
 * the target under the same key "Target". ByReference pairs an editable, a property name and a
 * notification kind, compared by identity and ordinal name, and OccurrencingInfos is a settable
 * holder.
 */
using GalriVo.Core;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GalriVo.Base.Actions;
using GalriVo.Base.Attributes;
using System.Runtime.CompilerServices;
using GalriVo.Base.RW.Serializers;

namespace GalriVo.Base.Editables
{
    /// <summary>
    /// Target carries IgnoreDataMember, so data-contract serialization skips it; the target is
    /// persisted only through WriteRaw and ReadRaw.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public abstract class BaseReferenceableReference<TReferenceable> : Reference, IEquatable<BaseReferenceableReference<TReferenceable>> where TReferenceable : class, IReferenceable
    {
        /// <summary>
        /// Compared by reference everywhere below, because the != operator on a class-constrained
        /// generic is reference comparison.
        /// </summary>
        private TReferenceable target;
        [IgnoreEntityFramework]
        [IgnoreDataMember]
        public TReferenceable Target
        {
            get { return target; }
            set 
            { 
                // The setter always asks for undo/redo management; call SetTarget with false to
                // skip it.
                SetTarget(value, true); 
            } 
        }

        public void SetTarget(TReferenceable inValue, bool inManageUndoRedo)
        {
            SetByReference<TReferenceable>(target, inValue, v =>
            {
                target = v;
                OnPropertyChanged("Target");
            }, "Target", inManageUndoRedo);
        }

        public void SetTargetRaw(TReferenceable inValue)
        {
            // The back-reference update runs before the assignment because it needs the old
            // target, which the next line overwrites. No change notification is raised here.
            ModifyBackReferencesRaw<TReferenceable>(target, inValue, "Target");
            target = inValue;
        }

        protected BaseReferenceableReference()
        {
            this.target = default(TReferenceable);
        }

        protected BaseReferenceableReference(TReferenceable inReferenceable) 
        {
            // Assigned directly, with no back-reference bookkeeping, unlike SetTargetRaw.
            target = inReferenceable;
        }

        protected BaseReferenceableReference(IReader inReader)
            : base(inReader)
        {
            // The reader sets target through the callback, receiving the inherited Editable and
            // ReferenceModifications. It reads the same "Target" key that WriteRaw writes.
            inReader.ReadByReference("Target", Editable, (TReferenceable r) => target = r, ReferenceModifications);
        }

        protected BaseReferenceableReference(BaseReferenceableReference<TReferenceable> inReferenceableReference)
            : base(inReferenceableReference) 
        {
            // The copy shares the very same target object.
            target = inReferenceableReference.target;
        }
        
        public BaseReferenceableReference(BaseReferenceableReference<TReferenceable> inReferenceableReference, CopyingInfos inInfos)
            : base(inReferenceableReference, inInfos) 
        {
            // Without copying infos, or with a null target, the target is shared. Otherwise it
            // becomes whatever inInfos.Copy returns for the source target.
            if (inInfos == null || inReferenceableReference.target == null) target = inReferenceableReference.target;
            else target = inInfos.Copy(inReferenceableReference.target);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as BaseReferenceableReference<TReferenceable>);
        }

        public override int GetHashCode()
        {
            // Hashing is by the target's identity, as Equals compares the target by reference.
            return RuntimeHelpers.GetHashCode(target);
        }

        protected override string GetReferenceDescription()
        {
            return null;
        }

        public override IReferenceable GetTarget()
        {
            return target;
        }

        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // Base items come first. The target follows only when set, so an empty reference adds
            // nothing of its own.
            foreach (IEditable b in base.GetReferencedItems())
            {
                yield return b;
            }

            if (target != null)
            {
                yield return target;
            }
        }

        public override bool IsSimilar(object inOther)
        {
            BaseReferenceableReference<TReferenceable> other = inOther as BaseReferenceableReference<TReferenceable>;
            if (other == null) return false;

            if (this.target != other.target) return false;

            return base.IsSimilar(other);
        }

        /// <summary>
        /// Unlike IsSimilar, this ignores base-class state. Two instances whose targets are the
        /// same object are equal even if their inherited data differs.
        /// </summary>
        public bool Equals(BaseReferenceableReference<TReferenceable> other)
        {
            if (other == null) return false;

            if (this.target != other.target) return false;

            return true;
        }

        public override bool Equalise(object inOther)
        {
            BaseReferenceableReference<TReferenceable> other = inOther as BaseReferenceableReference<TReferenceable>;
            if (other == null) return false;

            bool modified = false;
            if (this.target != other.target)
            {
                // Goes through the Target property, so the change is recorded for undo/redo and
                // raises "Target".
                this.Target = other.target;
                modified = true;
            }

            // The non-short-circuit | makes base.Equalise run even when the target was already
            // changed.
            return modified | base.Equalise(inOther);
        }

        [Preserve]
        static IEnumerable<Type> GetKnownType()
        {
            // Resolved at serialization time from the current application context, so the context
            // must be set up before any data-contract serialization.
            return GalriVo.Base.Context.ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Type[] GetKnownTypes()
        {
            // Only the closed generic type itself is reported here, not the factory's full list.
            return new Type[]
            {
                typeof(BaseReferenceableReference<TReferenceable>)
            };
        }

        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            BaseReferenceableReference<TReferenceable> other = inOther as BaseReferenceableReference<TReferenceable>;
            if (other == null) return false;

            // Adds only the type check; anything that is not this generic type returns false
            // without reaching the base.
            return base.Replace(other, inInfos);
        }

        public override bool ReplaceReference(IReferenceable inOld, IReferenceable inNew, ReplacingInfos inInfos)
        {
            // inInfos.Replace receives a setter that forwards its flag to SetTarget. The | keeps
            // the base replacement running whatever this returns.
            bool rep = inInfos.Replace(this, target, inOld, inNew, (v, b) => SetTarget(v, b));

            return rep | base.ReplaceReference(inOld, inNew, inInfos);
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            long writed = base.WriteRaw(inWriter);

            // The byte or item count from the reference write is added to the base total.
            writed += inWriter.WriteByReference("Target", target);

            return writed;
        }

        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            inReader.ReadByReference("Target", Editable, (TReferenceable r) => target = r, ReferenceModifications);
        }
    }

    /// <summary>
    /// A record of which editable points here through which property and with which notification
    /// kind. Equality uses the editable's identity and an ordinal, case-sensitive property name.
    /// </summary>
    public sealed class ByReference : IEquatable<ByReference>
    {
        public readonly IEditable Editable;
        public readonly string PropertyName;
        public readonly PropertyModifications Notification;

        public ByReference(IEditable inEditable, string inPropertyName, PropertyModifications inNotification)
        {
            this.Editable = inEditable;
            this.PropertyName = inPropertyName;
            this.Notification = inNotification;
        }

        public ByReference(ByReference inByReference)
        {
            this.Editable = inByReference.Editable;
            this.PropertyName = inByReference.PropertyName;
            this.Notification = inByReference.Notification;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ByReference);
        }

        public override int GetHashCode()
        {
            // XOR of the three hashes, consistent with Equals comparing all three fields.
            return Editable.GetHashCode() ^ PropertyName.GetHashCode() ^ Notification.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0} ({1}) ; {2}={3} ; {4}={5}", Editable, Editable.GetType().FullName, "PropertyName", PropertyName, "PropertyModifications", Notification);
        }

        /// <summary>
        /// Same test as Equals, but it is made against a BackReference's property name and
        /// notification plus a separately supplied editable.
        /// </summary>
        public bool IsSame(IEditable inEditable, BackReference inBackReference)
        {
            if (this.Editable != inEditable)
                return false;

            if (Notification != inBackReference.Notification)
                return false;

            if (!String.Equals(PropertyName, inBackReference.PropertyName, StringComparison.Ordinal))
                return false;

            return true;
        }

        public bool IsProperty(string inPropertyName)
        {
            return String.Equals(inPropertyName, PropertyName, StringComparison.Ordinal);
        }

        public bool Equals(ByReference other)
        {
            if (other == null)
                return false;

            if (this.Editable != other.Editable)
                return false;

            if (Notification != other.Notification)
                return false;

            if (!String.Equals(PropertyName, other.PropertyName, StringComparison.Ordinal))
                return false;

            return true;
        }
    }

    public class OccurrencingInfos
    {
        public String UserName { get; set; }
        public int Id { get; set; }
        public int Nb { get; set; }

        public OccurrencingInfos()
        {
            UserName = null;
            Id = -1;
            Nb = -1;
        }
    }
}
