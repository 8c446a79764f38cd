/// <summary>
/// Colour state of a samurai player; ISamurai never recolours one that is Out.
/// </summary>
public enum ColorState {
	Normal,
	Pressed,
	Out
}
