/// <summary>
/// Shared login toggle type whose state all login panels follow.
/// </summary>
public abstract class LoginWidget : LinkedToggleWidget<LoginWidget>{}
