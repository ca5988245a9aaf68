namespace GalriVo.RW.E57
{
    /// <summary>
    /// The point fields an E57 "points" prototype may hold (ASTM E2807, Table 21), by meaning.
    /// </summary>
    internal enum PointPropertySemantics
    {
        CartesianX,
        CartesianY,
        CartesianZ,
        CartesianInvalidState,
        SphericalRange,
        SphericalAzimuth,
        SphericalElevation,
        SphericalInvalidState,
        RowIndex,
        ColumnIndex,
        ReturnIndex,
        ReturnCount,
        TimeStamp,
        IsTimeStampInvalid,
        Intensity,
        IsIntensityInvalid,
        ColorRed,
        ColorGreen,
        ColorBlue,
        IsColorInvalid,
        NormalX,
        NormalY,
        NormalZ
    }
}
