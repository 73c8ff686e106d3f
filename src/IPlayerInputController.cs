/*
 * An input source that raises one event when a movement starts and another when it ends.
 */
using System;

public interface IPlayerInputController {
	event Action<PlayerMovementType> OnStartMovement;
	event Action<PlayerMovementType> OnEndMovement;
}
