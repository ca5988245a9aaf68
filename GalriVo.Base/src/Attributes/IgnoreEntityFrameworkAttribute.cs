/*
 * Data-free marker allowed only on properties; its presence alone is the signal.
 */
namespace GalriVo.Base.Attributes
{
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public class IgnoreEntityFrameworkAttribute : System.Attribute
    {
        public IgnoreEntityFrameworkAttribute()
        {
        }
    }
}
