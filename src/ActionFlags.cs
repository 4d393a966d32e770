/// <summary>
/// What the action camera shows: nothing, or people getting in or out of the bus.
/// </summary>
public enum ActionFlags {
	None,
	GetInOrGetOut
}
