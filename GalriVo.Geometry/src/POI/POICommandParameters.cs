/*
 * Carries the point of interest that a POI command acts on. CreateParameters builds it empty, and
 * FillParameter or the POI setter supplies the target before Invoke reads POI.
 */
using System;
using GalriVo.Base.Commands;
using GalriVo.Base.Services;

using GalriVo.Geometry.Properties;

namespace GalriVo.Geometry.POI
{
    public class POICommandParameters : CommandParameters
    {
        private IPOI poi;

        public POICommandParameters()
        {
            poi = null;
        }
        public POICommandParameters(IPOI inPOI) : base(inPOI)
        {
            poi = inPOI;
        }

        public override bool FillParameter(Object inParameter)
        {
            // The as-cast leaves poi null for any argument that is not an IPOI, but the base still
            // receives the raw argument.
            poi = inParameter as IPOI;
            return base.FillParameter(inParameter);
        }

        #region properties
        public IPOI POI
        {
            get { return poi; }
            set { SetPOI(value); }
        }
        #endregion

        #region set properties functions
        protected virtual void SetPOI(IPOI inPOI)
        {
            poi = inPOI;
        }
        #endregion

    }
}
