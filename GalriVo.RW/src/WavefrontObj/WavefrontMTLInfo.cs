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

        /// <summary>Kd</summary>
        public float[] diffuse = { 0.8f, 0.8f, 0.8f };

        /// <summary>Ns</summary>
        public float shininess;
    }
}
