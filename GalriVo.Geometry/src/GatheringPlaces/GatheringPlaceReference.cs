using GalriVo.Base.Context;
using GalriVo.Base.Editables;
using GalriVo.Base.RW.Serializers;
using GalriVo.Base.Types;
using GalriVo.Geometry.Scenes;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GalriVo.Geometry.GatheringPlaces
{
    /// <summary>
    /// Класс описывает ссылку на место сбора.
    /// </summary>
    [DataContract]
    [KnownType("GetKnownType")]
    public sealed class GatheringPlaceReference
        : BaseSceneObjectReference<IGatheringPlace>
        , IGatheringPlaceReference
        , IEquatable<GatheringPlaceReference>
    {
        /// <summary>
        /// Идентификатор.
        /// </summary>
        private static readonly Guid TypeIdentifier = new Guid(
            "1F3AA1E3-F2C2-449C-BF9B-A69542F5A80F");

        /// <summary>
        /// Место сбора.
        /// </summary>
        public IGatheringPlace GatheringPlace
        {
            get
            {
                // This returns the base Target directly, so it is null whenever the reference has
                // no target.
                return this.Target;
            }
        }

        /// <summary>
        /// Конструктор.
        /// </summary>
        public GatheringPlaceReference()
            : base()
        { }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="inSceneObject">Место сбора.</param>
        public GatheringPlaceReference(IGatheringPlace inSceneObject)
            : base(inSceneObject)
        { }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="inReader">Ридер.</param>
        private GatheringPlaceReference(IReader inReader)
            : base(inReader)
        { }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="inGatheringPlaceReference">Ссылка на место сбора.</param>
        public GatheringPlaceReference(GatheringPlaceReference inGatheringPlaceReference)
            : base(inGatheringPlaceReference)
        { }

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="inGatheringPlaceReference">Ссылка на место сбора.</param>
        /// <param name="inInfos">Информация о копировании.</param>
        public GatheringPlaceReference(GatheringPlaceReference inGatheringPlaceReference, CopyingInfos inInfos)
            : base(inGatheringPlaceReference, inInfos)
        { }

        /// <summary>
        /// Определяет равно ли объект переданному значению.
        /// </summary>
        /// <param name="obj">Объект.</param>
        /// <returns>Истину, если они равны, ложь в противном случае.</returns>
        public override bool Equals(object obj)
        {
            // A non-reference or null argument becomes null and returns false in the typed
            // overload.
            return Equals(obj as GatheringPlaceReference);
        }

        /// <summary>
        /// Возвращает код хэширования для объекта.
        /// </summary> 
        /// <returns>Код хэширования.</returns>
        public override int GetHashCode()
        {
            // The hash comes from the base, matching the base comparison Equals defers to.
            return base.GetHashCode();
        }

        /// <summary>
        /// Определяет, является ли объект подобным переданному значению.
        /// </summary>
        /// <param name="inOther">Объект.</param>
        /// <returns>Истина, если они подобны, ложь в противном случае.</returns>
        public override bool IsSimilar(object inOther)
        {
            // Similarity is checked only against another GatheringPlaceReference. Any other
            // reference type, even one to the same place, reports as not similar.
            GatheringPlaceReference other = inOther as GatheringPlaceReference;
            if (other is null)
            {
                return false;
            }
            // The base does the actual comparison once the type check has passed.
            return base.IsSimilar(other);
        }

        /// <summary>
        /// Определяет, равен ли объект переданному значению.
        /// </summary>
        /// <param name="other">Объект.</param>
        /// <returns>Истина, если они равны, ложь в противном случае.</returns>
        public bool Equals(GatheringPlaceReference other)
        {
            // A null argument returns false before the base comparison is reached.
            if (other is null)
            {
                return false;
            }
            // Equality is decided by the base reference comparison.
            return base.Equals(other);
        }

        /// <summary>
        /// Выравнивает объекты.
        /// </summary>
        /// <param name="inOther">Объект.</param>
        /// <returns>Истина, если успешно, ложь в противном случае.</returns>
        public override bool Equalise(object inOther)
        {
            // Equalising needs another GatheringPlaceReference. For any other type, or null,
            // nothing happens and the method returns false.
            GatheringPlaceReference other = inOther as GatheringPlaceReference;
            if (other is null)
            {
                return false;
            }
            // The original argument is passed on here. It is the same object as the cast value,
            // already known to be a GatheringPlaceReference.
            return base.Equalise(inOther);
        }

        /// <summary>
        /// Возвращает массив известных типов.
        /// </summary>
        /// <returns>Массив известных типов.</returns>
        [GalriVo.Base.Attributes.Preserve]
        private static IEnumerable<Type> GetKnownType()
        {
            // The data contract serializer calls this through the KnownType attribute. It needs
            // ApplicationContext.Current to be set and returns every registered type.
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
            // This identifier marks the reference type in saved data, so changing it breaks
            // reading existing projects.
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
                // This creates an empty reference whose target stays null until it is read or
                // assigned.
                return new GatheringPlaceReference();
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
                // The private reader constructor is reachable only through this delegate.
                return new GatheringPlaceReference(reader);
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
            // Only this type is listed, while GetKnownType returns every registered type.
            return new[ ] { typeof(GatheringPlaceReference) };
        }

        /// <summary>
        /// Копирует ссылку.
        /// </summary>
        /// <returns>Копия ссылки.</returns>
        public override object Clone()
        {
            // The one-argument copy constructor calls the base without copying information, unlike
            // the two-argument overload.
            return new GatheringPlaceReference(this);
        }

        /// <summary>
        /// Копирует ссылку.
        /// </summary>
        /// <param name="inInfos">Информация о копировании.</param>
        /// <returns>Копия ссылки.</returns>
        public override object Copy(CopyingInfos inInfos)
        {
            // The copying information lets the base remap the target during a group copy.
            return new GatheringPlaceReference(this, inInfos);
        }

        /// <summary>
        /// Заменяет объект.
        /// </summary>
        /// <param name="inOther">Новый элемент.</param>
        /// <param name="inInfos">Информация о замене.</param>
        /// <returns>Истину, если успешно, ложь в противном случае.</returns>
        public override bool Replace(object inOther, ReplacingInfos inInfos)
        {
            // Replacing is possible only with another GatheringPlaceReference. Any other type, or
            // null, leaves this reference unchanged and returns false.
            GatheringPlaceReference other = inOther as GatheringPlaceReference;
            if (other is null)
            {
                return false;
            }
            // The base carries out the replacement using the replacing information.
            return base.Replace(other, inInfos);
        }
    }
}
