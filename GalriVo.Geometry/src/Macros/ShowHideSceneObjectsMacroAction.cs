/*
 * Records which scene objects were hidden and which were shown as a serializable macro action,
 * keeping only their Guid identifiers. Built from a ShowHideSceneObjectsCommandParameter, it turns
 * each object list into a Guid array: a null list stays null, and each null entry becomes
 * Guid.Empty. Copies get fresh arrays, and Equals compares both arrays with ListStructEquals.
 * WriteRaw writes each array as a "size" count followed by that many "id" entries, with -1
 * standing for a null array. The reader constructor and ReadRaw decode that same layout, reading
 * the hide array first.
 */
using GalriVo.Base.Attributes;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.Extensions;
using GalriVo.Base.Macros;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Commands;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace GalriVo.Geometry.Macros
{
    public sealed class ShowHideSceneObjectsMacroAction : MacroAction, IEquatable<ShowHideSceneObjectsMacroAction>
    {
        #region Fields
        private static readonly Guid TypeIdentifier = new Guid("AED9DBC8-56A9-460F-BB87-E6B9A8CD063D");

        /// <summary>
        /// Null and an empty array are different states: null is written with size -1, an empty
        /// array with size 0.
        /// </summary>
        private Guid[] sceneObjectToHideIdentifiers;
        private Guid[] sceneObjectToShowIdentifiers;
        #endregion

        #region Properties
        /// <summary>
        /// The property hands out the array itself, so changing its elements changes this action's
        /// state.
        /// </summary>
        public Guid[] SceneObjectToHideIdentifiers { get => sceneObjectToHideIdentifiers; set => sceneObjectToHideIdentifiers = value; }
        public Guid[] SceneObjectToShowIdentifiers { get => sceneObjectToShowIdentifiers; set => sceneObjectToShowIdentifiers = value; }
        #endregion

        #region Constructors
        public ShowHideSceneObjectsMacroAction()
        {
            sceneObjectToHideIdentifiers = null;
            sceneObjectToShowIdentifiers = null;
        }
        /// <summary>
        /// The parameter must be non-null, because both of its lists are read without a check.
        /// </summary>
        public ShowHideSceneObjectsMacroAction(ShowHideSceneObjectsCommandParameter inShowHideSceneObjectsCommandParameter)
        {
            if (inShowHideSceneObjectsCommandParameter.SceneObjectsToHide == null)
                sceneObjectToHideIdentifiers = null;
            else
            {
                sceneObjectToHideIdentifiers = new Guid[inShowHideSceneObjectsCommandParameter.SceneObjectsToHide.Count];
                for (int i = 0; i < inShowHideSceneObjectsCommandParameter.SceneObjectsToHide.Count; i++)
                {
                    // A null object still takes a slot, so positions stay aligned: a list [objA,
                    // null] gives [objA.Identifier, Guid.Empty].
                    sceneObjectToHideIdentifiers[i] = inShowHideSceneObjectsCommandParameter.SceneObjectsToHide[i]?.Identifier ?? Guid.Empty;
                }
            }

            // The show list is converted the same way as the hide list, and independently of it.
            if (inShowHideSceneObjectsCommandParameter.SceneObjectsToShow == null)
                sceneObjectToShowIdentifiers = null;
            else
            {
                sceneObjectToShowIdentifiers = new Guid[inShowHideSceneObjectsCommandParameter.SceneObjectsToShow.Count];
                for (int i = 0; i < inShowHideSceneObjectsCommandParameter.SceneObjectsToShow.Count; i++)
                {
                    sceneObjectToShowIdentifiers[i] = inShowHideSceneObjectsCommandParameter.SceneObjectsToShow[i]?.Identifier ?? Guid.Empty;
                }
            }
        }
        public ShowHideSceneObjectsMacroAction(ShowHideSceneObjectsMacroAction inShowHideSceneObjectsMacroAction) : this(inShowHideSceneObjectsMacroAction, null)
        {
        }
        /// <summary>
        /// Each array is copied into a new array, so later changes to one action's elements do not
        /// reach the other; Guid is a value type, so the elements themselves are copied.
        /// </summary>
        public ShowHideSceneObjectsMacroAction(ShowHideSceneObjectsMacroAction inShowHideSceneObjectsMacroAction, CopyingInfos inInfos) : base(inShowHideSceneObjectsMacroAction, inInfos)
        {
            if (inShowHideSceneObjectsMacroAction.sceneObjectToHideIdentifiers == null)
                sceneObjectToHideIdentifiers = null;
            else
            {
                sceneObjectToHideIdentifiers = new Guid[inShowHideSceneObjectsMacroAction.sceneObjectToHideIdentifiers.Length];
                inShowHideSceneObjectsMacroAction.sceneObjectToHideIdentifiers.CopyTo(sceneObjectToHideIdentifiers, 0);
            }

            if (inShowHideSceneObjectsMacroAction.sceneObjectToShowIdentifiers == null)
                sceneObjectToShowIdentifiers = null;
            else
            {
                sceneObjectToShowIdentifiers = new Guid[inShowHideSceneObjectsMacroAction.sceneObjectToShowIdentifiers.Length];
                inShowHideSceneObjectsMacroAction.sceneObjectToShowIdentifiers.CopyTo(sceneObjectToShowIdentifiers, 0);
            }
        }
        /// <summary>
        /// Decodes the layout WriteRaw produces. For example, size 2, id, id, size -1 gives a hide
        /// array of two Guids and a null show array.
        /// </summary>
        public ShowHideSceneObjectsMacroAction(IReader inReader) : base(inReader)
        {
            int count = inReader.ReadInt("size");
            // Only -1 means null; 0 gives an empty array, and any other negative count makes the
            // array allocation throw OverflowException.
            if (count == -1)
                sceneObjectToHideIdentifiers = null;
            else
            {
                sceneObjectToHideIdentifiers = new Guid[count];
                for (int i = 0; i < count; i++)
                {
                    sceneObjectToHideIdentifiers[i] = inReader.ReadGuid("id");
                }
            }

            // The same variable is reused for the second count, which belongs to the show array.
            count = inReader.ReadInt("size");
            if (count == -1)
                sceneObjectToShowIdentifiers = null;
            else
            {
                sceneObjectToShowIdentifiers = new Guid[count];
                for (int i = 0; i < count; i++)
                {
                    sceneObjectToShowIdentifiers[i] = inReader.ReadGuid("id");
                }
            }
        }
        #endregion

        #region Public methods
        public override bool Equals(object obj)
        {
            return Equals(obj as ShowHideSceneObjectsMacroAction);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }
        #endregion

        #region Implementation of IEquatable    <ShowHideSceneObjectsMacroAction>
        /// <summary>
        /// Only the two arrays decide the result; nothing from the base class is compared.
        /// </summary>
        public bool Equals(ShowHideSceneObjectsMacroAction other)
        {
            if (other is null) return false;

            // Both arrays are compared with the ListStructEquals extension, hide first, then show.
            if (!sceneObjectToHideIdentifiers.ListStructEquals(other.sceneObjectToHideIdentifiers)) return false;
            if (!sceneObjectToShowIdentifiers.ListStructEquals(other.sceneObjectToShowIdentifiers)) return false;

            return true;
        }
        #endregion

        #region Implementation of IKnownObject
        public override Guid GetTypeIdentifier()
        {
            return TypeIdentifier;
        }

        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            // Produces an action whose two arrays are both null.
            return () => { return new ShowHideSceneObjectsMacroAction(); };
        }

        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (IReader reader) => { return new ShowHideSceneObjectsMacroAction(reader); };
        }

        public override Type[] GetKnownTypes()
        {
            return new Type[] { typeof(ShowHideSceneObjectsMacroAction) };
        }
        #endregion
        #region Macros
        /// <summary>
        /// Returns every type in the application's known-object factory.
        /// </summary>
        [Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }
        #endregion

        #region Implementation of ICloneable
        public override object Clone()
        {
            // Clone goes through the copy constructor with a null CopyingInfos, so the new action
            // still gets its own arrays.
            return new ShowHideSceneObjectsMacroAction(this);
        }
        #endregion

        #region Implementation of ICopyable
        public override object Copy(CopyingInfos inInfos)
        {
            return new ShowHideSceneObjectsMacroAction(this, inInfos);
        }
        #endregion

        #region Implementation of IWritable
        /// <summary>
        /// For hide = [A, B] and show = null, this writes size 2, id A, id B, then size -1. Both
        /// readers rely on this exact order.
        /// </summary>
        protected override long WriteRaw(IWriter inWriter)
        {
            long position = base.WriteRaw(inWriter);

            position += inWriter.WriteInt("size", sceneObjectToHideIdentifiers != null ? sceneObjectToHideIdentifiers.Length : -1);
            if (sceneObjectToHideIdentifiers != null)
            {
                for (int i = 0; i < sceneObjectToHideIdentifiers.Length; i++)
                {
                    // WriteGuid takes the array slot by ref rather than a copy of the element.
                    position += inWriter.WriteGuid("id", ref sceneObjectToHideIdentifiers[i]);
                }
            }

            position += inWriter.WriteInt("size", sceneObjectToShowIdentifiers != null ? sceneObjectToShowIdentifiers.Length : -1);
            if (sceneObjectToShowIdentifiers != null)
            {
                for (int i = 0; i < sceneObjectToShowIdentifiers.Length; i++)
                {
                    position += inWriter.WriteGuid("id", ref sceneObjectToShowIdentifiers[i]);
                }
            }

            return position;
        }
        #endregion

        #region Implementation of IReadable
        /// <summary>
        /// Must decode the same layout as the reader constructor, and both must stay in step with
        /// WriteRaw.
        /// </summary>
        protected override void ReadRaw(IReader inReader)
        {
            base.ReadRaw(inReader);

            int count = inReader.ReadInt("size");
            // As in the reader constructor, -1 restores null and 0 restores an empty array.
            if (count == -1)
                sceneObjectToHideIdentifiers = null;
            else
            {
                sceneObjectToHideIdentifiers = new Guid[count];
                for (int i = 0; i < count; i++)
                {
                    sceneObjectToHideIdentifiers[i] = inReader.ReadGuid("id");
                }
            }

            count = inReader.ReadInt("size");
            if (count == -1)
                sceneObjectToShowIdentifiers = null;
            else
            {
                sceneObjectToShowIdentifiers = new Guid[count];
                for (int i = 0; i < count; i++)
                {
                    sceneObjectToShowIdentifiers[i] = inReader.ReadGuid("id");
                }
            }
        }
        #endregion
    }
}
