using GalriVo.Base.Comparers;
using GalriVo.Core.Geometry;
using GalriVo.Core.RW;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace GalriVo.RW.WavefrontObj;

/// <summary>
/// A multi-item file with no root. Items is a concurrent bag so it can be filled from several
/// threads.
/// </summary>
public sealed class WavefrontObjFile : IFile
{
    #region Constructeur

    public WavefrontObjFile()
    {
        isCorrupt = false;
        // ConcurrentBag does not keep insertion order, so GetItems may return items in any order.
        Items=new ConcurrentBag<object>();
    }
    #endregion

    #region IFile members

    private bool isCorrupt;

    #region Méthodes

    /// <summary>
    /// Indique si le fichier est corrompu.
    /// </summary>
    public bool IsCorrupt
    {
        get => isCorrupt;

        set
        {
            isCorrupt = value;
        }
    }

    /// <summary>
    /// Indique s'il est possible de définir un système de coordonnées
    /// pour le résultat de la lecture de ce fichier.
    /// </summary>
    /// <param name="outCoordinateSystem">Système de coordonnées extrait du fichier.</param>
    public bool TryGetCoordinateSystem(out CoordinateSystem outCoordinateSystem)
    {
        outCoordinateSystem = CoordinateSystem.XY_Z;
        return false;
    }

    /// <summary>
    /// False here, so callers must use GetItems rather than GetRootItem.
    /// </summary>
    public bool HasRootItem => false;

    public object? GetRootItem()
    {
        return null;
    }


    /// <summary>
    /// Retourne tous les objets de nature géométrique stockés dans le fichier.
    /// </summary>
    /// <returns>Tous les objets géométriques.</returns>
    public IEnumerable<object> GetItems()
    {
        // This is the live bag, not a copy. Adding to it while enumerating gives a snapshot view.
        return Items;
    }

    /// <summary>
    /// Retourne tous les objets de nature géométrique stockés dans le fichier.
    /// </summary>
    /// <returns>Tous les objets géométriques.</returns>
    public IEnumerable<object> GetItems(System.Type inType)
    {
        foreach (object item in Items)
        {
            // An exact type match is required, so subclasses of inType are skipped, unlike the
            // generic overloads.
            if (item.GetType() == inType)
                yield return item;
        }
    }

    /// <summary>
    /// Retourne tous les objets de nature géométrique stockés dans le fichier.
    /// </summary>
    /// <returns>Tous les objets géométriques.</returns>
    public IEnumerable<TItem> GetItems<TItem>() where TItem : class
    {
        foreach (object item in Items)
        {
            if (item is TItem titem)
                yield return titem;
        }
    }

    /// <summary>
    /// Retourne tous les objets de nature géométrique stockés dans le fichier.
    /// </summary>
    /// <returns>Tous les objets géométriques.</returns>

    public void GetItems<TItem1>(out HashSet<TItem1> outItems1)
        where TItem1 : class
    {
        // Reference equality keeps distinct objects apart even when they override Equals to
        // compare equal.
        outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());

        foreach (object item in Items)
        {
            if (item is TItem1 item1)
                outItems1.Add(item1);
        }
    }

    /// <summary>
    /// Retourne tous les objets de nature géométrique stockés dans le fichier.
    /// </summary>
    /// <returns>Tous les objets géométriques.</returns>

    public void GetItems<TItem1, TItem2>(out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2)
        where TItem1 : class
        where TItem2 : class
    {
        outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
        outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());

        // All sets are filled in one pass. An item matching several types goes into each of those
        // sets.
        foreach (object item in Items)
        {
            if (item is TItem1 item1)
                outItems1.Add(item1);

            if (item is TItem2 item2)
                outItems2.Add(item2);
        }
    }

    /// <summary>
    /// Retourne tous les objets de nature géométrique stockés dans le fichier.
    /// </summary>
    /// <returns>Tous les objets géométriques.</returns>

    public void GetItems<TItem1, TItem2, TItem3>(out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2,
        out HashSet<TItem3> outItems3)
        where TItem1 : class
        where TItem2 : class
        where TItem3 : class
    {
        outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
        outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());
        outItems3 = new HashSet<TItem3>(new ReferenceEqualityComparer<TItem3>());

        foreach (object item in Items)
        {
            if (item is TItem1 item1)
                outItems1.Add(item1);

            if (item is TItem2 item2)
                outItems2.Add(item2);

            if (item is TItem3 item3)
                outItems3.Add(item3);
        }
    }

    /// <summary>
    /// Retourne tous les objets de nature géométrique stockés dans le fichier.
    /// </summary>
    /// <returns>Tous les objets géométriques.</returns>
    public void GetItems<TItem1, TItem2, TItem3, TItem4>(out HashSet<TItem1> outItems1, out HashSet<TItem2> outItems2,
        out HashSet<TItem3> outItems3, out HashSet<TItem4> outItems4)
        where TItem1 : class
        where TItem2 : class
        where TItem3 : class
        where TItem4 : class
    {
        outItems1 = new HashSet<TItem1>(new ReferenceEqualityComparer<TItem1>());
        outItems2 = new HashSet<TItem2>(new ReferenceEqualityComparer<TItem2>());
        outItems3 = new HashSet<TItem3>(new ReferenceEqualityComparer<TItem3>());
        outItems4 = new HashSet<TItem4>(new ReferenceEqualityComparer<TItem4>());

        foreach (object item in Items)
        {
            if (item is TItem1 item1)
                outItems1.Add(item1);

            if (item is TItem2 item2)
                outItems2.Add(item2);

            if (item is TItem3 item3)
                outItems3.Add(item3);

            if (item is TItem4 item4)
                outItems4.Add(item4);
        }
    }
    #endregion
    #region Propriétés
    /// <summary>
    /// Gets the bag of items.
    /// </summary>
    /// <value>The items.</value>
    public ConcurrentBag<object> Items { get; }

    #endregion
    #endregion
}
