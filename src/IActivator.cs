/// <summary>
/// Declares an internal contract with paired activate and deactivate callbacks.
/// </summary>
internal interface IActivator
{
	void OnActivate();

	void OnDeactivate();
}
