// The GlobalOverlay's child Elements in order: back, info, visibility, settings.
public enum OverlayNum {
	Return,
	Info,
	Vis,
	Settings
}
