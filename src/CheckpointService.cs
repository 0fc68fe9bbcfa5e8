/*
 * Holds the current checkpoint and a queue of rollback actions; Reset runs them oldest first,
 * emptying the queue, and Set discards them when a new checkpoint is taken.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CheckpointService
{
	public Checkpoint checkpoint;
	
	private Queue<Action> changes;

	public CheckpointService()
	{
		changes = new Queue<Action>();
	}

	public virtual void Record(Action rollback)
	{
		changes.Enqueue(rollback);
	}

	public virtual void Reset()
	{
		while (changes.Count > 0) changes.Dequeue()();
	}

	public virtual void Set(Checkpoint cp)
	{
		changes.Clear();
		checkpoint = cp;
	}
}
