/// <summary>
/// Declares one method, QuitTutorial, that implementing classes must provide.
/// </summary>
public interface ISkipper {
	void QuitTutorial();
}
