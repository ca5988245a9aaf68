/*
 * Applies a configuration's material assignments to a scene, then clears materials from each
 * changeable scene shape that no successful assignment covered. SetTo does nothing when the
 * ApplyFilter includes Material. Otherwise it starts from a set of all scene shapes and lets each
 * MaterialShapeSetState apply itself. It drops the shapes of every state that reports success and
 * sets a null material on the remaining shapes that allow a change. Filter mirrors the same flag
 * test, and comparison and copying defer to StateList.
 */
namespace GalriVo.Geometry.Configurations.States
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    using GalriVo.Base.Attributes;
    using GalriVo.Base.Context;
    using GalriVo.Base.Editables;
    using GalriVo.Base.RW.Serializers;
    using GalriVo.Base.Types;
    using GalriVo.Geometry.Documents;
    using GalriVo.Geometry.Scenes;
    using GalriVo.Geometry.Shapes;

    [System.Runtime.Serialization.DataContract]
    [System.Runtime.Serialization.KnownType("GetKnownType")]
    [System.Diagnostics.DebuggerDisplay("MaterialShapeSetStateList")]
    public class MaterialShapeSetStateList : StateList<MaterialShapeSetState>, IEquatable<MaterialShapeSetStateList>
    {
        private static readonly Guid TypeIdentifier = new Guid("8F2D81B7-610B-40ED-9198-BB41ECAA1084");

        public MaterialShapeSetStateList() : base()
        {
        }

        public MaterialShapeSetStateList(List<MaterialShapeSetState> inStateList) : base(inStateList)
        {
        }

        protected MaterialShapeSetStateList(IReader inReader) : base(inReader)
        {
        }

        public MaterialShapeSetStateList(MaterialShapeSetStateList inMaterialShapeSetStateList) : this(inMaterialShapeSetStateList, null)
        {
        }

        public MaterialShapeSetStateList(MaterialShapeSetStateList inMaterialShapeSetStateList, CopyingInfos inInfos) : base(inMaterialShapeSetStateList, inInfos)
        {
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as MaterialShapeSetStateList);
        }

        public override int GetHashCode()
        {
            // Identity hash, unrelated to the contained material states.
            return RuntimeHelpers.GetHashCode(this);
        }

        public override bool SetTo(ISceneDocument inSceneDocument, IScene inScene, Configuration inConfiguration, bool inManageUndoRedo)
        {
            // Returns false with no material touched; Filter returns true in the same case.
            if (inConfiguration.ApplyFilter.Contains(ApplyConfigurationStatesFilters.Material))
            {
                return false;
            }

            // A separate HashSet, so removals below leave the scene's ShapeList untouched and a
            // repeated shape counts once.
            var remainingShapes = new HashSet<IShape>(inScene.ShapeList);

            for (int i = 0; i < States.Count; i++)
            {
                MaterialShapeSetState state = States[i];
                // The returned flag decides whether this state's shapes are spared from the reset
                // below.
                bool changeMaterial = state.SetTo(inSceneDocument, inScene, inConfiguration, inManageUndoRedo);
                if (changeMaterial)
                {
                    // Example: scene shapes A, B and C; a state over A succeeds and a state over B
                    // returns false, so only A leaves the set, and B and C are reset.
                    remainingShapes.ExceptWith(state.SceneObjectSet);
                }
            }

            foreach (IShape shape in remainingShapes)
            {
                // Shapes that do not allow a material change keep their current material even when
                // no state covered them.
                if (shape.CanChangeMaterial)
                {
                    // The caller's undo choice is passed through, so the reset follows the same
                    // undo handling as the states.
                    shape.SetMaterial(null, inManageUndoRedo);
                }
            }

            // True even when no state succeeded and every changeable shape was reset.
            return true;
        }

        public override bool Filter(ApplyConfigurationStatesFilters inFilter)
        {
            return inFilter.Contains(ApplyConfigurationStatesFilters.Material);
        }

        public override bool IsSimilar(object inOther)
        {
            var other = inOther as MaterialShapeSetStateList;

            if (other is null)
            {
                return false;
            }

            return base.IsSimilar(other);
        }

        public bool Equals(MaterialShapeSetStateList other)
        {
            if (other is null)
            {
                return false;
            }

            return base.Equals(other);
        }

        public override bool Equalise(object inOther)
        {
            var other = inOther as MaterialShapeSetStateList;

            if (other is null)
            {
                return false;
            }

            return base.Equalise(inOther);
        }

        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return new InstanciateKnownObjectDelegate(() => { return new MaterialShapeSetStateList(); });
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return new InstanciateWithReaderKnownObjectDelegate((reader) => { return new MaterialShapeSetStateList(reader); });
        }

        public override System.Type[] GetKnownTypes()
        {
            return new Type[] { typeof(MaterialShapeSetStateList) };
        }

        public override object Clone()
        {
            return new MaterialShapeSetStateList(this);
        }

        public override object Copy(CopyingInfos inInfos)
        {
            return new MaterialShapeSetStateList(this, inInfos);
        }
    }
}
