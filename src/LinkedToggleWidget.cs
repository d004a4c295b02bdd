/// <summary>
/// A linked widget whose shared state is on or off, such as logged in, muted or purchased.
/// </summary>
public abstract class LinkedToggleWidget<TagType> : LinkedWidget<bool, TagType>
{
}
