using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalriVo.Geometry.Macros;
using GalriVo.Base.Types;
using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;

namespace GalriVo.Geometry.GatheringPlaces
{
    /// <summary>
    /// Класс описывает макродействие удаления места сбора.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class RemoveGatheringPlaceMacroAction
        : SceneObjectIdentifierMacroAction<IGatheringPlace>
        , IEquatable<RemoveGatheringPlaceMacroAction>
    {
        /// <summary>
        /// Идентификатор.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid(
            "F28DAD3B-B9E8-4086-AFBD-AE9D31BADEF4");

        /// <summary>
        /// Конструктор.
        /// </summary>
        public RemoveGatheringPlaceMacroAction()
            : base()
        { }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="inGatheringPlace">Место сбора.</param>
        public RemoveGatheringPlaceMacroAction(IGatheringPlace inGatheringPlace)
            : base(inGatheringPlace)
        { }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="inReader">Ридер.</param>
        private RemoveGatheringPlaceMacroAction(IReader inReader)
            : base(inReader)
        { }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="inRemoveGatheringPlaceMacroAction">Макродействие удаления места сбора.</param>
        public RemoveGatheringPlaceMacroAction(RemoveGatheringPlaceMacroAction inRemoveGatheringPlaceMacroAction)
            : this(inRemoveGatheringPlaceMacroAction, null)
        { }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="inRemoveGatheringPlaceMacroAction">Макродействие удаления места сбора.</param>
        /// <param name="inInfos">Информация о копировании.</param>
        public RemoveGatheringPlaceMacroAction(RemoveGatheringPlaceMacroAction inRemoveGatheringPlaceMacroAction, CopyingInfos inInfos)
            : base(inRemoveGatheringPlaceMacroAction, inInfos)
        { }

        /// <summary>
        /// Строковое представление объекта.
        /// </summary>
        /// <returns>Строка.</returns>
        public override string ToString()
        {
            // The text is fixed and carries no details of the place being removed.
            return "RemoveGatheringPlaceMacroAction";
        }

        /// <summary>
        /// Определяет равно ли объект переданному значению.
        /// </summary>
        /// <param name="obj">Объект.</param>
        /// <returns>Истину, если они равны, ложь в противном случае.</returns>
        public override bool Equals(object obj)
        {
            // Anything other than a RemoveGatheringPlaceMacroAction, including null, fails the
            // cast and compares unequal.
            return this.Equals(obj as RemoveGatheringPlaceMacroAction);
        }

        /// <summary>
        /// Возвращает код хэширования для объекта.
        /// </summary> 
        /// <returns>Код хэширования.</returns>
        public override int GetHashCode()
        {
            // The hash comes from the base identifier action, so it follows Equals.
            return base.GetHashCode();
        }

        /// <summary>
        /// Возвращает перечень зависимых объектов.
        /// </summary>
        /// <returns>
        /// Перечень зависимых объектов.
        /// </returns>
        protected override IEnumerable<IEditable> GetReferencedItems()
        {
            // This passes on exactly what the base reports, and adds or filters no referenced
            // items.
            foreach (IEditable item in base.GetReferencedItems())
            {
                yield return item;
            }
        }

        /// <summary>
        /// Возвращает массив известных типов.
        /// </summary>
        /// <returns>Массив известных типов.</returns>
        [GalriVo.Base.Attributes.Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // This is called by the data contract serializer via the KnownType attribute. It
            // depends on ApplicationContext.Current being set and returns every type the factory
            // has registered.
            return ApplicationContext.Current.KnownObjectFactory.GetAll();
        }

        /// <summary>
        /// Определяет, равен ли объект переданному значению.
        /// </summary>
        /// <param name="other">Объект.</param>
        /// <returns>Истина, если они равны, ложь в противном случае.</returns>
        public bool Equals(RemoveGatheringPlaceMacroAction other)
        {
            // A null argument returns false before delegating, so the base comparison never
            // receives null.
            if (other is null)
            {
                return false;
            }
            // Equality is defined only by the base identifier action.
            return base.Equals(other);
        }

        /// <summary>
        /// Возвращает идентификатор типа.
        /// </summary>
        /// <returns>
        /// Уникальный идентификатор типа.
        /// </returns>
        public override Guid GetTypeIdentifier()
        {
            // This identifier marks removal actions in saved projects. It must stay unique among
            // known types and must not change once projects have been saved.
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
                // The parameterless factory produces an empty removal action with no gathering
                // place.
                return new RemoveGatheringPlaceMacroAction();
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
                // The lambda can reach the private reader constructor because it is defined inside
                // the class.
                return new RemoveGatheringPlaceMacroAction(reader);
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
            return new[ ] { typeof(RemoveGatheringPlaceMacroAction) };
        }

        /// <summary>
        /// Копирует макродействие.
        /// </summary>
        /// <returns>Копия макродействия.</returns>
        public override object Clone()
        {
            // This is the same as Copy with null copying information.
            return new RemoveGatheringPlaceMacroAction(this);
        }

        /// <summary>
        /// Копирует макродействие.
        /// </summary>
        /// <param name="inInfos">Информация о копировании.</param>
        /// <returns>Копия макродействия.</returns>
        public override object Copy(CopyingInfos inInfos)
        {
            // The copying information is passed to the base so it can remap references while
            // copying.
            return new RemoveGatheringPlaceMacroAction(this, inInfos);
        }
    }
}
