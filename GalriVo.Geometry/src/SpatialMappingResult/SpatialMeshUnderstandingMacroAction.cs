/*
 * A macro action carries a list of bounded plane shapes produced by spatial mesh understanding.
 * The list is stored and serialized by reference: WriteRaw writes it after the base data, and both
 * the reader constructor and ReadRaw read it back through ReadByReferences. That call can replace
 * the whole list or patch single entries as references are resolved. The same shapes are reported
 * to the editing framework as referenced items and as ByReference entries, so copying and
 * reference tracking see them. Copying either goes through CopyingInfos or shares the shape
 * objects in a new list.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.SpatialMappingResult
{
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class SpatialMeshUnderstandingMacroAction : MacroAction, IEquatable<SpatialMeshUnderstandingMacroAction>
    {
        #region Constructor

        public SpatialMeshUnderstandingMacroAction()
        {
            // Null, not empty: every member that walks the list checks for null first.
            boundedPlaneShapes = null;
        }

        public SpatialMeshUnderstandingMacroAction(IEnumerable<BoundedPlaneShape> inBoundedPlaneShapes)
        {
            // The sequence is copied into a new list, so later changes to the caller's collection
            // do not affect this action; a null argument makes the List constructor throw.
            boundedPlaneShapes = new List<BoundedPlaneShape>(inBoundedPlaneShapes);
        }

        private SpatialMeshUnderstandingMacroAction(IReader inReader) : base(inReader)
        {
            // The first callback sets the whole list and the second fills slot i once its
            // reference is resolved, so reading must follow the same order WriteRaw uses.
            inReader.ReadByReferences<BoundedPlaneShape>(nameof(BoundedPlaneShapes), this, v => boundedPlaneShapes = v, (i, r) => boundedPlaneShapes[i] = r, PropertyModifications.All);
        }
        #endregion

        #region Public properties

        private List<BoundedPlaneShape> boundedPlaneShapes;

        public List<BoundedPlaneShape> BoundedPlaneShapes
        {
            get
            {
                return boundedPlaneShapes;
            }
            set
            {
                // Assigning a list with the same references is a no-op.
                if (boundedPlaneShapes.ListReferenceEquals(value))
                    return;
                boundedPlaneShapes = value;
            }
        }
        #endregion

        #region Copy from to clone and copy

        public SpatialMeshUnderstandingMacroAction(SpatialMeshUnderstandingMacroAction inSpatialMeshUnderstandingMacroAction) : this(inSpatialMeshUnderstandingMacroAction, null)
        {
        }

        public SpatialMeshUnderstandingMacroAction(SpatialMeshUnderstandingMacroAction inSpatialMeshUnderstandingMacroAction, CopyingInfos inInfos) : base(inSpatialMeshUnderstandingMacroAction, inInfos)
        {
            if (inInfos != null)
            {
                // With copying infos, the list is copied through them, so the shapes can be
                // duplicated or remapped along with the rest of the copy.
                boundedPlaneShapes = inSpatialMeshUnderstandingMacroAction.boundedPlaneShapes != null ? inInfos.Copy(inSpatialMeshUnderstandingMacroAction.boundedPlaneShapes) : null;
            }
            else
            {
                // Without infos (Clone), the new list holds the same shape instances as the
                // source.
                boundedPlaneShapes = inSpatialMeshUnderstandingMacroAction.boundedPlaneShapes != null ? new List<BoundedPlaneShape>(inSpatialMeshUnderstandingMacroAction.boundedPlaneShapes) : null;
            }
        }
        #endregion

        #region base overrides and implementations

        public override string ToString()
        {
            return "SpatialMeshUnderstandingMacroAction";
        }

        public override bool Equals(object obj)
        {
            // Non-matching types become null, which the typed Equals rejects.
            return Equals(obj as SpatialMeshUnderstandingMacroAction);
        }

        public override int GetHashCode()
        {
            // Identity hash, even though Equals compares content.
            return RuntimeHelpers.GetHashCode(this);
        }

        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            foreach (IEditable referencedItem in base.GetReferencedItems())
                yield return referencedItem;
            // Each shape is reported after the base items, in list order.
            if (boundedPlaneShapes != null)
            {
                for (int i = 0; i < boundedPlaneShapes.Count; i++)
                    yield return boundedPlaneShapes[i];
            }
        }

        protected override IEnumerable<ByReference> GetByReferenceItems()
        {
            foreach (ByReference referencedItem in base.GetByReferenceItems())
                yield return referencedItem;
            // Every shape becomes a ByReference tagged with the property name and
            // PropertyModifications.All, the same name and flag the reader uses.
            if (boundedPlaneShapes != null)
            {
                for (int i = 0; i < boundedPlaneShapes.Count; i++)
                    yield return new ByReference(boundedPlaneShapes[i], nameof(BoundedPlaneShapes), PropertyModifications.All);
            }
        }
        #endregion

        /// <summary>
        /// Fixed identifier returned by GetTypeIdentifier for this action type.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid("AC4C3C4C-EF2B-43A9-BD6E-DEF61E3BB809");

        /// <summary>
        /// Named by the KnownType attribute, this lets DataContract serialization accept any type
        /// known to the application factory.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        #region Equality

        public bool Equals(SpatialMeshUnderstandingMacroAction other)
        {
            // Check whether the compared object is null. 
            if (ReferenceEquals(other, null))
                return false;
            // Lists are compared with ListReferenceEquals before the base state.
            if (!boundedPlaneShapes.ListReferenceEquals(other.boundedPlaneShapes))
                return false;
            return base.Equals(other);
        }
        #endregion

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Produces an instance with a null list, filled in later by ReadRaw.
            return delegate { return new SpatialMeshUnderstandingMacroAction(); };
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            // Reader-based construction reads the base data and then the shape references.
            return reader => new SpatialMeshUnderstandingMacroAction(reader);
        }

        public override Type[] GetKnownTypes()
        {
            return new[] { typeof(SpatialMeshUnderstandingMacroAction) };
        }

        public override object Clone()
        {
            // Clone shares the shape objects; Copy with infos may duplicate them.
            return new SpatialMeshUnderstandingMacroAction(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new SpatialMeshUnderstandingMacroAction(this, inInfos);
        }

        protected override long WriteRaw(IWriter inWriter)
        {
            // Base data is written first and its size accumulates with the list's, so the returned
            // value is the total bytes written.
            long ulSize = base.WriteRaw(inWriter);
            ulSize += inWriter.WriteByReferences(nameof(BoundedPlaneShapes), boundedPlaneShapes);
            return ulSize;
        }

        protected override void ReadRaw(IReader inReader)
        {
            // Reads in the same order as WriteRaw: base first, then the shape references.
            base.ReadRaw(inReader);
            inReader.ReadByReferences<BoundedPlaneShape>(nameof(BoundedPlaneShapes), this, v => boundedPlaneShapes = v, (i, r) => boundedPlaneShapes[i] = r, PropertyModifications.All);
        }
    }
}
