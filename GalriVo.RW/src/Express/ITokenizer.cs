namespace GalriVo.RW.Express
{
    /// <summary>
    /// Turns an express text stream into a chain of tokens starting at a RootToken.
    /// </summary>
    public interface ITokenizer
    {
    }
}
