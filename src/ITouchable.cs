public interface ITouchable
{
	// Returns true when the touchable claims the touch: it then receives the moves and the end of it
	bool OnTouchBegan(TouchEvent evt);
	void OnTouchMoved(TouchEvent evt);
	void OnTouchEnded(TouchEvent evt);
}
