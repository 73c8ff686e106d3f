/*
 * A panel that shows and hides and calls OnFinished when done.
 */
using System;

public interface IShowHideable {
	bool showing { get; }
	void Show(bool animate = false, Action OnFinished = null);
	void Hide(bool animate = false, Action OnFinished = null);
}
