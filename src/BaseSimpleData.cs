// Common base of the small records a reply hands out (rewards, equipment), so they can share one
// list.
public abstract class BaseSimpleData
{
}
