using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Macros;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.GatheringPlaces
{
    /// <summary>
    /// Класс описывает макродействие с местом сбора.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public class GatheringPlaceMacroAction
        : PositionableSceneObjectMacroAction<IGatheringPlace>
    {
        /// <summary>
        /// Идентификатор.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid(
            "20C8862C-C586-497C-AABC-472CD50E1727");

        /// <summary>
        /// Конструктор.
        /// </summary>
        public GatheringPlaceMacroAction()
            : base()
        { }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="inSceneObject">Место сбора.</param>
        public GatheringPlaceMacroAction(IGatheringPlace inSceneObject)
            : base(inSceneObject)
        { }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="inReader">Ридер.</param>
        public GatheringPlaceMacroAction(IReader inReader)
            : base(inReader)
        { }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="inGatheringPlaceMacroAction">Макродействие с местом сбора.</param>
        public GatheringPlaceMacroAction(GatheringPlaceMacroAction inGatheringPlaceMacroAction)
            : this(inGatheringPlaceMacroAction, null)
        { }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="inGatheringPlaceMacroAction">Макродействие с местом сбора.</param>
        /// <param name="inInfos">Информация о копировании.</param>
        public GatheringPlaceMacroAction(GatheringPlaceMacroAction inGatheringPlaceMacroAction, CopyingInfos inInfos)
            : base(inGatheringPlaceMacroAction, inInfos)
        { }

        /// <summary>
        /// Определяет равно ли объект переданному значению.
        /// </summary>
        /// <param name="obj">Объект.</param>
        /// <returns>Истину, если они равны, ложь в противном случае.</returns>
        public override bool Equals(object obj)
        {
            // Any object that is not a GatheringPlaceMacroAction, including null, turns into null
            // here and so compares unequal.
            return this.Equals(obj as GatheringPlaceMacroAction);
        }

        /// <summary>
        /// Возвращает код хэширования для объекта.
        /// </summary> 
        /// <returns>Код хэширования.</returns>
        public override int GetHashCode()
        {
            // Equals compares only the frame step, whose frames are compared within a tolerance,
            // and the base hash is per instance, so equal actions share one hash.
            return typeof(GatheringPlaceMacroAction).GetHashCode();
        }

        /// <summary>
        /// Определяет, равен ли объект переданному значению.
        /// </summary>
        /// <param name="other">Объект.</param>
        /// <returns>Истина, если они равны, ложь в противном случае.</returns>
        public bool Equals(GatheringPlaceMacroAction other)
        {
            // A null argument returns false before the base comparison is reached. This covers
            // both direct callers and the failed cast in Equals(object).
            if (other is null)
            {
                return false;
            }
            // Equality is settled entirely by the base action. This class adds no state of its own
            // to compare.
            return base.Equals(other);
        }

        /// <summary>
        /// Возвращает массив известных типов.
        /// </summary>
        /// <returns>Массив известных типов.</returns>
        [GalriVo.Base.Attributes.Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // Data contract serialization calls this through the KnownType attribute. It returns
            // every type registered with the current application context's factory, so that
            // context must exist before serialization starts.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Возвращает идентификатор типа.
        /// </summary>
        /// <returns>
        /// Уникальный идентификатор типа.
        /// </returns>
        public override Guid GetTypeIdentifier()
        {
            // This fixed identifier tags the type in saved data. Changing it would keep projects
            // already written with the old value from being matched to this class.
            return TypeIdentifier;
        }

        /// <summary>
        /// Возвращает делегат метода создания объекта.
        /// </summary>
        /// <returns>
        /// Делета метода создания объекта.
        /// </returns>
        public override InstanciateKnownObjectDelegate GetInstanciateKnownObjectDelegate()
        {
            return () =>
            {
                // The factory builds an empty action here, and its state is filled in later.
                return new GatheringPlaceMacroAction();
            };
        }

        /// <summary>
        /// Возвращает делегат метода создания объекта по ридеру.
        /// </summary>
        /// <returns>
        /// Делета метода создания объекта.
        /// </returns>
        public override InstanciateWithReaderKnownObjectDelegate GetInstanciateWithReaderKnownObjectDelegate()
        {
            return (reader) =>
            {
                // This builds the action straight from saved data by way of the reader
                // constructor.
                return new GatheringPlaceMacroAction(reader);
            };
        }

        /// <summary>
        /// Возвращает известные типы.
        /// </summary>
        /// <returns>
        /// Известные типы.
        /// </returns>
        public override Type[ ] GetKnownTypes()
        {
            // Only this type is listed, even though GetKnownType returns every registered type.
            return new[ ] { typeof(GatheringPlaceMacroAction) };
        }

        /// <summary>
        /// Копирует макродействие.
        /// </summary>
        /// <returns>Копия макродействия.</returns>

        public override object Clone()
        {
            // Clone goes through the copy constructor, which passes null copying information to
            // the base.
            return new GatheringPlaceMacroAction(this);
        }

        /// <summary>
        /// Копирует макродействие.
        /// </summary>
        /// <param name="inInfos">Информация о копировании.</param>
        /// <returns>Копия макродействия.</returns>
        public override object Copy(CopyingInfos inInfos)
        {
            return new GatheringPlaceMacroAction(this, inInfos);
        }

        /// <summary>
        /// Записывает в StreamWriter.
        /// </summary>
        /// <param name="inWriter">Writer.</param>
        protected override long WriteRaw(IWriter inWriter)
        {
            // No extra fields are written, so the saved layout is the base layout. ReadRaw must
            // keep reading in the same order as this writes.
            return base.WriteRaw(inWriter);
        }

        /// <summary>
        /// Читает из StreamReader.
        /// </summary>
        /// <param name="inReader">Reader.</param>
        protected override void ReadRaw(IReader inReader)
        {
            // Mirrors WriteRaw: only the base part is read back.
            base.ReadRaw(inReader);
        }
    }
}
