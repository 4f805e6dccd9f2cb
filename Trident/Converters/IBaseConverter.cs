namespace Trident.Converters
{
    /// <summary>
    /// A converter takes a source of one type and converts it to another.
    /// </summary>
    public interface IBaseConverter<in INPUT, out OUTPUT> : IBaseConverterInput<INPUT>, IBaseConverterOutput<OUTPUT>
    {
    }
}
