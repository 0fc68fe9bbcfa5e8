/*
 * Each time it is enabled, plays the idle animation and, after waitSeconds, switches to the
 * SavagePatrol behaviour on the same object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SavageIdle : CommonBehaviour
{
	public Animator animator;
	public float waitSeconds = 1;
	public string triggerName = "IdleTrigger";
	
	private SavagePatrol patrol;
	private int triggerId;

	private void Awake()
	{
		patrol = GetComponent<SavagePatrol>();
		triggerId = Animator.StringToHash(triggerName);
	}
	
	private void OnEnable()
	{
		animator.SetTrigger(triggerId);
		// The wait restarts on every enable, so each idle period lasts the full waitSeconds.
		StartCoroutine(IdleCoroutine());
	}
	
	internal IEnumerator IdleCoroutine()
	{
		yield return new WaitForSeconds(waitSeconds);
		Debug.Log(Time.frameCount+". "+name+": idle period is over "+typeName+" > "+patrol.typeName);
		ChangeBehaviour(patrol);
	}
}
