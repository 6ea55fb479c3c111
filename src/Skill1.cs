/*
 * Once, on spawn, deals 80 damage with mode 1 to every enemy within 1.2 units.
 */
using UnityEngine;

public class Skill1 : MonoBehaviour
{
	private float distance;

	private void Start()
	{
		FindTarget();
	}

	private void FindTarget()
	{
		for (int i = 0; i < GameManager.AllEnemy.Count; i++)
		{
			distance = Vector3.Distance(base.transform.position, GameManager.AllEnemy[i].transform.position);
			if (distance < 1.2f)
			{
				GameManager.AllEnemy[i].GetComponent<EnemyController>().get_hitUnit(80, 1);
			}
		}
	}
}
