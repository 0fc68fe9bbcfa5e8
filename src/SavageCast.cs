/*
 * Runs one ranged attack on a victim, as a behaviour state. Starting it triggers the attack
 * animation, hides the eyes, plays a war cry and starts a coroutine. The coroutine waits, fires a
 * projectile from the launcher, notifies the victim, then waits again and switches to
 * castCompletedBehaviour. While active, Update eases the caster onto its tile and turns it toward
 * the victim.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class SavageCast : CommonBehaviour
{
	public Animator animator;

	public GameObject eyes;
	public GameObject projectile;
	public Transform launcher;

	public bool projectileLocked;
	public float preloadSeconds = 0.3f;
	public float cooldownSeconds = 0.7f;

	public CommonBehaviour castCompletedBehaviour;
	public LayerMask penetrableLayermask;
	public string animatorTrigger = "AttackTrigger";
	public AudioClip[] warCry;
	public AudioClip[] attackAudio;

	private int triggerId;
	private GameObject victim;
	private Coroutine attack;
	private DynamicCollision dynamic;
	
	private void Awake()
	{
		dynamic = GetComponent<DynamicCollision>();
		triggerId = Animator.StringToHash(animatorTrigger);
	}
	
	public override void OnBehaviourStart(object arg0)
	{
		// The attack field is non-null during a cast, so a start request in that time is ignored.
		if(attack == null)
		{
			victim = arg0 as GameObject;
			animator.SetTrigger(triggerId);
			eyes.SetActive(false);
			PlayRandomSound(warCry);
			attack = StartCoroutine(AttackCoroutine());
		}
	}
	
	public override void OnBehaviourStop ()
	{
		eyes.SetActive(true);
	}
	
	private void Update()
	{
		// Each frame covers a third of the remaining gap, so position and facing ease in rather
		// than snap.
		transform.position = Vector3.Lerp(transform.position, dynamic.tilePosition, 0.33f);
		transform.forward  = Vector3.Lerp(transform.forward,  Direction(victim),    0.33f);
	}
	
	private IEnumerator AttackCoroutine()
	{
		yield return new WaitForSeconds(preloadSeconds);
		PlayRandomSound(attackAudio);
		var projectileObject = Clone(projectile, launcher);
		projectileObject.transform.forward = victim.transform.position - projectileObject.transform.position;
		var separatedForward = projectileObject.transform.forward;
		// Clearing the vertical component keeps the projectile level even when the victim stands
		// higher or lower than the launcher.
		separatedForward.y = 0f;
		projectileObject.transform.forward = separatedForward;
		if(projectileLocked) projectileObject.transform.parent = launcher;
		// The victim waits for the projectile, to answer it with an item or fall to it.
		victim.SendMessage("attack", gameObject, SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(cooldownSeconds);
		// The field is cleared before the behaviour change so that a later start can cast again.
		attack = null;
		Debug.Log(Time.frameCount+". "+name+": cast completed "+typeName+" > "+castCompletedBehaviour.typeName);
		ChangeBehaviour(castCompletedBehaviour);
	}
}
