/*
 * Holds only nested delegate types, with no state.
 */
using MiniJson;

// Common callback types.
public class FunDelegate
{
    public delegate void VoidDelegate();
    public delegate void BoolDelegate(bool b);
    public delegate void JsonDelegate(JsonValue json);
}
