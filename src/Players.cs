/// <summary>
/// Player slots with values 0 to 3, so One is the default value.
/// </summary>
public enum Players {
	One,
	Two,
	Three,
	Four
}
