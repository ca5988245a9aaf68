namespace GalriVo.RW.WavefrontObj
{
    /// <summary>
    /// One material of an MTL library ("newmtl" and the statements after it). Colours are RGB
    /// in 0..1.
    /// </summary>
    public class WavefrontMTLInfo
    {
        /// <summary>newmtl</summary>
        public string name;

        /// <summary>Ka</summary>
        public float[] ambient = { 0.2f, 0.2f, 0.2f };

        /// <summary>Kd</summary>
        public float[] diffuse = { 0.8f, 0.8f, 0.8f };

        /// <summary>Ks</summary>
        public float[] specular = { 1f, 1f, 1f };

        /// <summary>Ns</summary>
        public float shininess;

        /// <summary>d (or 1 - Tr)</summary>
        public float alpha = 1f;

        /// <summary>illum</summary>
        public int illumination;

        /// <summary>map_Kd</summary>
        public string diffuseMap;
    }
}
