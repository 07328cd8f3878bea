/*
 * LitJson conversion delegates: an untyped and a typed importer, and a factory that returns an
 * IJsonWrapper.
 */
namespace LitJson
{
    internal delegate object ImporterFunc (object input);
    public delegate TValue ImporterFunc<TJson, TValue> (TJson input);

    public delegate IJsonWrapper WrapperFactory ();
}
