using System;
using UnityEngine;
using Game;

/// <summary>
/// Base input component that holds the current movement direction and reports each change as an end
/// event and a start event. Subclasses set the state in Update.
/// </summary>
public abstract class PlayerInputController : MonoBehaviour, IPlayerInputController {
    
    public event Action<PlayerMovementType> OnStartMovement, OnEndMovement;

    public PlayerMovementType currentMovementType {
        get { return _currentMovementType; }
        protected set {
            // Going from LEFT to RIGHT raises OnEndMovement(LEFT) and then OnStartMovement(RIGHT).
            // Setting the same value raises nothing, and NONE is never passed to either event.
            if(_currentMovementType != value) {
                if(_currentMovementType != PlayerMovementType.NONE) OnEndMovement?.Invoke(_currentMovementType);
                _currentMovementType = value;
                if(_currentMovementType != PlayerMovementType.NONE) OnStartMovement?.Invoke(_currentMovementType);
            }
        }
    }

    private PlayerMovementType _currentMovementType;

    protected abstract void Update();
}
