/*
 * A falling skill bomb that lives 1.2 seconds; when it touches a Platform it spawns its impact
 * effect and vanishes, and only the first landing after GameManager.SoundSkill is cleared plays
 * the bomb sound.
 */
using UnityEngine;

public class SkillGamePlay : MonoBehaviour
{
	public GameObject effOFskill1;

	private float distance;

	private void Start()
	{
		Object.Destroy(base.gameObject, 1.2f);
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject.tag == "Platform")
		{
			if (!GameManager.SoundSkill)
			{
				AudioController.Instance.SoundAttackBombSkill();
				GameManager.SoundSkill = true;
			}
			Object.Instantiate(effOFskill1, base.transform.position, Quaternion.identity);
			Object.Destroy(base.gameObject);
		}
	}
}
