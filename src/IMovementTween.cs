/*
 * Exposes a movementTween object marked duck-typed, so it is late-bound.
 */
using UnityEngine;

public interface IMovementTween
{
	object movementTween { [Boo.Lang.DuckTyped()] get; }
}
