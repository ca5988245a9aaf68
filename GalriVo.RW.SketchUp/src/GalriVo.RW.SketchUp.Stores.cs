/*
 * Registers the SketchUp file reader by adding its type to the set returned by the current
 * application context's AllTypes.
 */
using System;
using System.Collections.Generic;
using GalriVo.Base.Context;

namespace GalriVo.RW.SketchUp
{
    public static class Stores
    {
        public static void Add()
        {
            AddFileReaders();
        }
        public static void AddFileReaders()
        {
            HashSet<Type> l_d = ApplicationContext.Current.AllTypes;
            // Because this is a HashSet, repeated calls leave only one entry for this type.
            l_d.Add(typeof(SketchUpFileReader));
        }
    }
}
