/// <summary>
/// Abstract base closing LinkedToggleWidget over itself; PurchaseWait calls its static ChangeStates
/// with the ownership flag.
/// </summary>
public abstract class PurchaseWidget : LinkedToggleWidget<PurchaseWidget> {
}
