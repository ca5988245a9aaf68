using System;

namespace GalriVo.Base.Editables
{
    /// <summary>
    /// Manages IReferenceable and IReference.
    /// </summary>
    public interface IReferenceableStore
    {
        /// <summary>  
        /// Get the reference identifier from the store of the specified IReferenceable
        /// </summary>
        int GetRefId<TReferenceable>(TReferenceable inReferenceable) where TReferenceable : class, IReferenceable;

        /// <summary>
        /// Add the IReferenceable to the refId entry.
        /// </summary>
        /// <param name="inRefId">The refId.</param>
        /// <param name="inReferenceable">The IReferenceable to be store in refId entry.</param>
        void Add(int inRefId, IReferenceable inReferenceable);

        /// <summary>
        /// Resolves the reference whitch is/are included in a list.
        /// </summary>
        /// <param name="inEditable">The IEditable owning the list of the reference to resolve.</param>
        /// <param name="inRefIds">The list of RefId.</param>
        /// <param name="inMethod">The method defining the target (can be null). Methode values are index (of the collection in inRefIds) and the target IReferenceable or null if the target cannot be find in the refId of the store.</param>
        /// <param name="inPropertyName">The property name of the reference target.</param>
        /// <param name="inNotifications">The notifications to send if succeeded.</param>
        /// <exception cref="GalriVo.Base.Exceptions.DeserializationException"></exception>
        void ResolveList(IEditable inEditable, int[] inRefIds, Action<int, IReferenceable> inMethod, string inPropertyName, PropertyModifications inNotifications);

        /// <summary>
        /// Resolves a list of list of the references.
        /// </summary>
        /// <param name="inEditable">The IEditable owning the list of list of the reference to resolve.</param>
        /// <param name="inRefListIds">The list of list of RefId.</param>
        /// <param name="inMethod">The method defining the target (can be null). Method values are index (of the first collection), index2 (of the second collection), and the target IReferenceable or null if the target cannot be find in the refId of the store.</param>
        /// <param name="inPropertyName">The property name of the reference target.</param>
        /// <param name="inNotifications">The notifications to send if succeeded.</param>
        /// <exception cref="GalriVo.Base.Exceptions.DeserializationException"></exception>
        void ResolveListList(IEditable inEditable, int[][] inRefListIds, Action<int, int, IReferenceable> inMethod, string inPropertyName, PropertyModifications inNotifications);

        /// <summary>
        /// Resolves a reference.
        /// </summary>
        /// <param name="inEditable">The IEditable owning the reference to resolve.</param>
        /// <param name="inRefId">The RefId.</param>
        /// <param name="inMethod">The method defining the target (can be null). Method value, target IReferenceable or null if the target cannot be find in the refId of the store.</param>
        /// <param name="inPropertyName">The property name of the reference target.</param>
        /// <param name="inNotifications">The notifications to send if succeeded.</param>
        /// <exception cref="GalriVo.Base.Exceptions.DeserializationException"></exception>
        void Resolve(IEditable inEditable, int inRefId, Action<IReferenceable> inMethod, string inPropertyName, PropertyModifications inNotifications);

        /// <summary>
        /// Resolves the target of a reference after the document is fully resolved.
        /// </summary>
        /// <param name="inEditable">The IEditable owning the reference to resolve.</param>
        /// <param name="inRefId">The RefId.</param>
        /// <param name="inMethod">The method defining the target (can be null). Method value, target IReferenceable or null if the target cannot be find in the refId of the store.</param>
        /// <param name="inPropertyName">The property name of the reference target.</param>
        /// <exception cref="DeserializationException"></exception>
        void ResolveAddress(IEditable inEditable, int inRefId, Action<IReferenceable> inMethod, string inPropertyName);

        /// <summary>
        /// Resolves the address (see DeserializationEventArgs.ResolveCallback and 
        /// DeserializationEventArgs.ResolveCallbackList) of the objects included
        /// in a list after the document is fully resolved.
        /// </summary>
        /// <param name="inEditable">The IEditable owning the list of list of the reference to resolve.</param>
        /// <param name="inRefIds">The list of RefId.</param>
        /// <param name="inMethod">The method defining the target (can be null).  Method value, target IReferenceable or null if the target cannot be find in the refId of the store.</param>
        /// <param name="inPropertyName">The property name of the reference target.</param>
        /// <exception cref="DeserializationException"></exception>
        void ResolveAddresses(IEditable inEditable, int[] inRefIds, Action<int, IReferenceable> inMethod, string inPropertyName);

        /// <summary>
        /// Resolves the address (see DeserializationEventArgs.ResolveCallback and 
        /// DeserializationEventArgs.ResolveCallbackList) of the objects included
        /// in a list of list after the document is fully resolved.
        /// </summary>
        /// <param name="inEditable">The IEditable owning the list of list of the reference to resolve.</param>
        /// <param name="inRefListIds">The list of list of RefId.</param>
        /// <param name="inMethod">The method defining the target (can be null).  Method value, values by indexes and target IReferenceable or null if the target cannot be find in the refId of the store.</param>
        /// <param name="inPropertyName">The property name of the reference target.</param>
        /// <exception cref="DeserializationException"></exception>
        void ResolveAddressesList(IEditable inEditable, int[][] inRefListIds, Action<int, int, IReferenceable> inMethod, string inPropertyName);
    }
}
