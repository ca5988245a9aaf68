/*
 * Registers this assembly's service and file reader types in the current application context's
 * type list. Add runs both registrations, known objects first.
 */
using GalriVo.Security.Licenses;
using GalriVo.Base.Context;
using GalriVo.Security.Services;
using GalriVo.Security.RW.Readers;

namespace GalriVo.Security
{
    public static class Stores
    {
        public static void Add() { AddKnownObjects(); AddFileReaders(); }
        public static void AddKnownObjects()
        {
            var allTypes = ApplicationContext.Current.AllTypes;
            // Services
            allTypes.Add(typeof(MemberServiceOptions));
            allTypes.Add(typeof(LicenseManagerService));
            allTypes.Add(typeof(LicenseService));
        }
        public static void AddFileReaders()
        {
            var allTypes = ApplicationContext.Current.AllTypes;
            allTypes.Add(typeof(LicenceFileReader));
        }
    }
}
