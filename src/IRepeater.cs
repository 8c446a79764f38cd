/// <summary>
/// Implemented by anything that can play its current instruction again.
/// </summary>
public interface IRepeater {
	void RepeatInstruction();
}
