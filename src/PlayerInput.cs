/// <summary>
/// Three input states; Null is 0 and therefore the default value.
/// </summary>
public enum PlayerInput {
	Null,
	Pressed,
	Up
}
