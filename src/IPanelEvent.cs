/// <summary>
/// Contract for panels that react to being opened and closed.
/// </summary>
public interface IPanelEvent {
	
	void OnOpen();

	void OnClose();
}
