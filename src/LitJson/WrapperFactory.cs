/*
 * Callback that produces a new IJsonWrapper node, so callers choose the node type.
 */
namespace LitJson
{
    public delegate IJsonWrapper WrapperFactory();
}
