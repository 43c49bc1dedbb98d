/*
 * Importer delegates that turn an input into an output: an untyped internal form and a public
 * TJson-to-TValue form.
 */
namespace LitJson
{
    internal delegate object ImporterFunc(object input);

    public delegate TValue ImporterFunc<TJson,TValue>(TJson input);
}
