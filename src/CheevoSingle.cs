/// <summary>
/// Achievement for a one-off event; its constructor registers a CheevoGroup for its type, backed by
/// counter and using the given gate.
/// </summary>
public class CheevoSingle : Cheevo {
	public int counter;
	public CheevoSingle(int inID, CheevoType inType, int inRequired, int inGate, string inTitleKey) : base(inID, inType, inRequired, inTitleKey){
		CheevoManager.AddCheevoGroup(new CheevoGroup(inType, inGate, i => counter = i, delegate {return counter;}));
	}
}
