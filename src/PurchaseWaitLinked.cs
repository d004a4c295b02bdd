/// <summary>
/// Abstract base that fixes LinkedWait to PurchaseState with itself as the linked type, adding no
/// members.
/// </summary>
public abstract class PurchaseWaitLinked : LinkedWait<PurchaseState, PurchaseWaitLinked>  {
}
